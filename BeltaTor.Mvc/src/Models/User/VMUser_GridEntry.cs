/*
 * Builds a sortable user grid row. ModelMap expressions over IUser fill the scalar columns, and
 * many of them are derived, such as directory membership, enabled state and lockout. Roles is a
 * collection, so DoSpecialLoadFromModel fills it separately from the user's effective roles.
 * StatusExpr exposes the same status expression that the Status map uses.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using BeltaTor.Mvc.Localization;
using BeltaTor.Model;
using Pleasant.Web.Mvc.ViewModel;
using LinqKit;

namespace BeltaTor.Mvc.Models.User
{
    /// <summary>
    /// Read-only grid row for a user; the constructor maps each column from the user record.
    /// </summary>
    [ReadOnly(true)]
    public class VMUser_GridEntry : VMBase<VMUser_GridEntry, IUser>
    {
        private ModelMap IdMap;
        private ModelMap DisplayNameMap;
        private ModelMap UserNameMap;
        private ModelMap EmailMap;
        private ModelMap DirectoryUserMap;
        private ModelMap PolicyMap;
        private ModelMap HasStoredCredentialsMap;
        private ModelMap RequiresPasswordChangeMap;
        private ModelMap RegistrationConfirmedMap;
        private ModelMap EnabledMap;
        private ModelMap DisconnectedMap;
        private ModelMap LockoutEndDateMap;
        private ModelMap LockedOutUntilResetMap;
        private ModelMap StatusMap;

        public VMUser_GridEntry()
        {
            IdMap = ModelMap(m => m.Id);
            DisplayNameMap = ModelMap(m => m.DisplayName);
            UserNameMap = ModelMap(m => m.UserName);
            EmailMap = ModelMap(m => m.Email);
            // True exactly when the user belongs to a directory; local users have a null
            // Directory.
            DirectoryUserMap = ModelMap(m => m.Directory != null);
            // The conditional gives a user with no direct policy a null Policy, rather than
            // reading Name from a null DirectPolicy.
            PolicyMap = ModelMap(m => m.DirectPolicy != null ? m.DirectPolicy.Name : null);
            HasStoredCredentialsMap = ModelMap(m => m.HasLocalPassword());
            RequiresPasswordChangeMap = ModelMap(m => m.Info.RequiresPasswordChange);
            RegistrationConfirmedMap = ModelMap(m => m.Info.RegistrationConfirmed);
            // Inverts the stored Disabled flag, so Enabled is true unless Disabled is set.
            EnabledMap = ModelMap(m => !m.Info.Disabled);
            DisconnectedMap = ModelMap(m => m.IsDisconnected());
            LockoutEndDateMap = ModelMap(m => m.Info.LockoutEndDate);
            // Only a lockout ending at DateTimeOffset.MaxValue counts as locked until reset; a
            // finite end date, such as one a day ahead, leaves this false while LockoutEndDate
            // still shows that date.
            LockedOutUntilResetMap = ModelMap(m => m.Info.LockoutEndDate == DateTimeOffset.MaxValue);
            // LinqKit's Invoke embeds the shared IUserExtensions.StatusExpr inside this map
            // expression, so the status rule lives in one place.
            StatusMap = ModelMap(m => IUserExtensions.StatusExpr.Invoke(m));
        }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "DisplayName")]
        public string DisplayName { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "User")]
        public string UserName { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Email")]
        public string Email { get; set; }
        
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Roles")]
        public IEnumerable<VMUser_RoleInfo> Roles { get; set; }

        public bool DirectoryUser { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Policy")]
        public string Policy { get; set; }

        public bool HasStoredCredentials { get; set; }
        public bool RequiresPasswordChange { get; set; }
        public bool RegistrationConfirmed { get; set; }
        public bool Enabled { get; set; }
        public bool Disconnected { get; set; }
        public DateTimeOffset? LockoutEndDate { get; set; }
        public bool LockedOutUntilReset { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Status")]
        public SortableUserStatus Status { get; set; }

        /// <summary>
        /// Roles has no ModelMap, so it is filled here from VMUser_RoleInfo.FromModel on every
        /// load, whatever the value of displayFieldsOnly.
        /// </summary>
        protected override void DoSpecialLoadFromModel(IUser model, bool displayFieldsOnly)
        {
            Roles = VMUser_RoleInfo.FromModel(model);
        }

        /// <summary>
        /// Holds the same expression instance as IUserExtensions.StatusExpr, reachable through the
        /// view model type.
        /// </summary>
        public static readonly Expression<Func<IUser,SortableUserStatus>> StatusExpr = IUserExtensions.StatusExpr;
    }
}
