/*
 * Finds users in a DataRepository by id, name, email or external login.
 */
using System;
using MelveTec;
using BeltaTor.Model;

namespace BeltaTor
{
    /// <summary>
    /// The out modifier makes this covariant, so a locator of a derived user type can be used as a
    /// locator of IUser.
    /// </summary>
    public interface IUserLocator<out TUser> where TUser : class, IUser
    {
        /// <summary>
        /// lockUser defaults to false, so a plain lookup does not lock the record.
        /// </summary>
        TUser GetUser(DataRepository repo, Guid id, bool lockUser = false);

        /// <summary>
        /// Kept for existing callers, but marked obsolete.
        /// </summary>
        [Obsolete("Use GetUser(IPrincipal actor) extension method instead")]
        TUser GetActiveUser(DataRepository repo, bool lockUser = false);

        TUser FindByName(DataRepository repo, string userName, bool lockUser = false);
        TUser FindByEmail(DataRepository repo, string emailAddress, bool lockUser = false);
        TUser FindByExternalLogin(DataRepository repo, ExternalLoginInfo loginInfo, bool lockUser = false);
    }
}
