using Pleasant.Authorization;
using MelveTec;
using Pleasant.Extensions;
using BeltaTor.DirectoryServices;
using BeltaTor.Model;
using BeltaTor.Mvc.Localization;
using Pleasant.Security;
using Pleasant.Web.Mvc.ViewModel;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Security.Claims;
using System.Web.Mvc;

namespace BeltaTor.Mvc.Models.Account
{
    public class VMAccount_Edit : VMBase<VMAccount_Edit, IUser>
    {
        public VMAccount_Edit()
            : base(true) { }

        private ModelMap IdMap =
            ModelMap(m => m.Id);

        private ModelMap UserNameMap =
            ModelMap(m => m.UserName);

        [Display(Name="AccountName", ResourceType = typeof(BeltaTor_Mvc_Resources))]
        public string UserName { get; set; }

        private ModelMap DisplayNameMap =
            ModelMap(m => m.DisplayName);

        [Display(Name="DisplayName", ResourceType = typeof(BeltaTor_Mvc_Resources))]
        public string DisplayName { get; set; }

        private ModelMap EmailMap =
            ModelMap(m => m.Email);

        [Display(Name="EmailAddress", ResourceType = typeof(BeltaTor_Mvc_Resources))]
        public string Email { get; set; }

        private ModelMap PhoneMap =
            ModelMap(m => m.Phone);

        [Display(Name="PhoneNumber", ResourceType = typeof(BeltaTor_Mvc_Resources))]
        public string Phone { get; set; }

        [ReadOnly(true)]
        public bool CanModifyUserName { get; set; }

        [ReadOnly(true)]
        public bool CanModifyDisplayName { get; set; }

        [ReadOnly(true)]
        public bool CanModifyEmailAddress { get; set; }

        [ReadOnly(true)]
        public bool CanModifyPhone { get; set; }

        [ReadOnly(true)]
        public bool EmailIsRequired { get; set; }

        /// <summary>
        /// Puts back server values on fields the user may not change, so posted values for locked
        /// fields are thrown away.
        /// </summary>
        protected override void DoSpecialLoadFromModel(IUser model, bool displayFieldsOnly)
        {
            // If we're not refreshing display fields, we're done here
            if (!displayFieldsOnly)
            {
                return;
            }

            // Reset the display fields

            if (!CanModifyUserName || String.IsNullOrEmpty(UserName))
            {
                // An empty posted user name is also replaced, so the name never ends up blank.
                UserName = model.UserName;
            }

            if (!CanModifyDisplayName)
            {
                DisplayName = model.DisplayName;
            }

            if (!CanModifyEmailAddress)
            {
                Email = model.Email;
            }

            if (!CanModifyPhone)
            {
                Phone = model.Phone;
            }
        }

        /// <summary>
        /// Call before showing the form again after a post, so the flags and locked fields match
        /// the stored user.
        /// </summary>
        public void RefreshDisplayFields(DataRepository repo, IIdentityConfiguration identityConfig, IIdentityMvcConfiguration identityMvcConfig)
        {
            var model = repo.Single<IUser>(Id);

            RefreshFlags(model, identityConfig, identityMvcConfig);

            // Flags must be set before loading, since the load step reads them to choose which
            // fields to overwrite.
            LoadFromModel(model, true);
        }

        protected virtual void RefreshFlags(IUser model, IIdentityConfiguration identityConfig, IIdentityMvcConfiguration identityMvcConfig)
        {
            // When the identity settings require email confirmation, that overrides the MVC verify
            // setting.
            var verifyEmail = identityConfig.EmailConfirmationRequired
                ? VerifyActionType.Required
                : identityMvcConfig.VerifyEmailAddressAction;

            var verifyPhone = identityMvcConfig.VerifyPhoneNumberAction;

            DirectorySchema schema = null;
            // A non-null schema marks a directory user; all later rules check for it.
            if (model.Directory != null)
            {
                schema = DependencyResolver.Current
                    .GetService<IDirectoryConnectionFactory>()
                    .GetSchemaSerializer(model.Directory)
                    .DeserializeFrom(model.Directory);
            }

            // If this is a directory user, you cannot modify the username
            CanModifyUserName = schema == null;

            // If this user is not a directory user, or the directory does not map the DisplayName,
            // set the flag that the user can modify the display name.

            CanModifyDisplayName =
                schema == null
                || String.IsNullOrEmpty(schema.FieldMappings.DisplayName);

            // Flags to determine if the user can modify the email/phone after verification.
            // Do not allow them to modify
            // 1. If the email/phone has been verified and verification is in use
            // 2. If the email/phone has been mapped to directory attributes, and it cannot be modified in the directory.

            CanModifyEmailAddress =
                (verifyEmail == VerifyActionType.Disabled || model.Info.EmailConfirmed == false)
                && (schema == null || String.IsNullOrEmpty(schema.FieldMappings.Email));

            // A confirmed phone stays locked while verification is on, so the user cannot swap in
            // an unverified number.
            CanModifyPhone =
                (verifyPhone == VerifyActionType.Disabled || model.Info.PhoneConfirmed == false)
                && (schema == null || String.IsNullOrEmpty(schema.FieldMappings.Phone));

	        // If the user doesn't have administative permission, check the settings of the user's policy to determine if they
	        // can modify their display name, email address, or phone number. If the flags are already set to false due to other policy
	        // status, they are not overridden.

	        if(!ClaimsPrincipal.Current.HasPermission(new AdministerUsersPermission())) {
		        // The policy can only take rights away here: a flag that is already false stays
		        // false.
		        var policy = model.GetAppliedPolicy<IUserPolicy>(identityConfig);
		        CanModifyDisplayName    = CanModifyDisplayName    && policy.CanModifyDisplayName;
		        CanModifyEmailAddress   = CanModifyEmailAddress   && policy.CanModifyEmailAddress;
		        CanModifyPhone          = CanModifyPhone          && policy.CanModifyPhone;
	        }

            // If email address is required, then it is required on this form if the user can modify it (to make it
            // reasonable to be required), or if email confirmation is required (in which case they must be able to set it to
            // trigger the confirmation email).
            EmailIsRequired =
                CanModifyEmailAddress &&
                (identityConfig.EmailConfirmationRequired || identityConfig.EmailSupportStatus != EmailSupportStatus.NotRequired);
        }

        /// <summary>
        /// Use this overload rather than the base FromModel, which leaves every flag false.
        /// </summary>
        public static VMAccount_Edit FromModel(IUser model, IIdentityConfiguration identityConfig, IIdentityMvcConfiguration identityMvcConfiguration)
        {
            var viewModel = FromModel(model);

            viewModel.RefreshFlags(model, identityConfig, identityMvcConfiguration);

            return viewModel;
        }
    }
}
