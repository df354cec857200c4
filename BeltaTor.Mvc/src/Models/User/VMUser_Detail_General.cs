/*
 * Builds the read-only general section of a user's detail view from an IUser. It holds labelled
 * text fields for account name, display name, email and phone, plus status flags for confirmation,
 * lockout, password and directory membership. Each ModelMap field holds a lambda over the user.
 * The lambda either reads a stored value, often from Info, or computes one by negating, comparing
 * or calling a method on the user.
 */
using BeltaTor.Model;
using Pleasant.Web.Mvc.ViewModel;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Web;


using BeltaTor.Mvc.Localization;
namespace BeltaTor.Mvc.Models.User
{
    [ReadOnly(true)]
    /// <summary>
    /// This class is usd by a mapper. It depends on IUser interface. If you need to
    /// add a property, make sure the interface has it, both here, and in the Model, and that
    /// the map retreives that property. Remember, all mapping is done explicitly to provide
    /// versioning ability.
    /// </summary>
    public class VMUser_Detail_General : VMBase<VMUser_Detail_General, IUser>
    {
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "AccountName")]
        public string UserName { get; set; }
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "DisplayName")]
        public string DisplayName { get; set; }
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "EmailAddress")]
        public string Email { get; set; }
        /// <summary>
        /// Unlike the text fields above, this has no Display attribute, and its value comes from
        /// Info.EmailConfirmed rather than a top-level member of the user.
        /// </summary>
        public bool EmailConfirmed { get; set; }
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "PhoneNumber")]
        public string Phone { get; set; }
        public bool PhoneConfirmed { get; set; }
        public bool Enabled { get; set; }
        public bool Disconnected { get; set; }
        public bool LockedOut { get; set; }
        public DateTimeOffset? LockoutEndDate { get; set; }
        public bool LockedOutUntilReset { get; set; }
        public bool RequiresPasswordChange { get; set; }
        public bool RegistrationConfirmed { get; set; }
        public bool HasStoredCredentials { get; set; }
        public bool DirectoryUser { get; set; }

        ModelMap IdMap = ModelMap(m => m.Id);
        ModelMap UserNameMap = ModelMap(m => m.UserName);
        ModelMap DisplayNameMap = ModelMap(m => m.DisplayName);
        ModelMap EmailMap = ModelMap(m => m.Email);
        ModelMap EmailConfirmedMap = ModelMap(m => m.Info.EmailConfirmed);
        ModelMap PhoneMap = ModelMap(m => m.Phone);
        ModelMap PhoneConfirmedMap = ModelMap(m => m.Info.PhoneConfirmed);
        /// <summary>
        /// Enabled is the inverse of Info.Disabled, so a user whose Disabled is false shows as
        /// enabled.
        /// </summary>
        ModelMap EnabledMap = ModelMap(m => !m.Info.Disabled);
        /// <summary>
        /// Disconnected and LockedOut come from method calls on the user, not from stored flags.
        /// </summary>
        ModelMap DisconnectedMap = ModelMap(m => m.IsDisconnected());
        ModelMap LockedOutMap = ModelMap(m => m.IsLockedOut()); 
        ModelMap LockoutEndDateMap = ModelMap(m => m.Info.LockoutEndDate); 
        /// <summary>
        /// True only when Info.LockoutEndDate equals DateTimeOffset.MaxValue. A finite end date,
        /// such as one hour ahead, gives false here even while LockedOut may be true.
        /// </summary>
        ModelMap LockedOutUntilResetMap = ModelMap(m => m.Info.LockoutEndDate == DateTimeOffset.MaxValue); 
        ModelMap RequiresPasswordChangeMap = ModelMap(m => m.Info.RequiresPasswordChange); 
        ModelMap RegistrationConfirmedMap = ModelMap(m => m.Info.RegistrationConfirmed);
        /// <summary>
        /// This comes from HasLocalPassword() on the user.
        /// </summary>
        ModelMap HasStoredCredentialsMap = ModelMap(m => m.HasLocalPassword());
        /// <summary>
        /// True when the user has a Directory, matching the null check
        /// VMUser_Detail_Directory.FromModel makes before returning null.
        /// </summary>
        ModelMap DirectoryUserMap = ModelMap(m => m.Directory != null);

    }    
}
