using System;
using System.Linq.Expressions;
using BeltaTor.Model;

namespace BeltaTor.Mvc.Models.User
{
    /// <summary>
    /// Expressions over the user record that the user views sort and filter by.
    /// </summary>
    public static class IUserExtensions
    {
        /// <summary>
        /// The first state that holds, in the order of <see cref="SortableUserStatus"/>.
        /// </summary>
        public static readonly Expression<Func<IUser, SortableUserStatus>> StatusExpr =
            user => user.Directory != null && (user.Info.UniqueDirectoryId == null || user.Info.UniqueDirectoryId == "") ? SortableUserStatus.Disconnected
                : user.Info.Disabled ? SortableUserStatus.Disabled
                : user.Info.LockoutEndDate > DateTimeOffset.Now ? SortableUserStatus.LockedOut
                : !user.Info.RegistrationConfirmed ? SortableUserStatus.Unconfirmed
                : SortableUserStatus.Enabled;
    }
}
