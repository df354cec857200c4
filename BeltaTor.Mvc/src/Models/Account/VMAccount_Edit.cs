/*
 * View model for editing a user's account name, display name, email and phone, with flags saying
 * which of them may change. RefreshFlags derives those flags from confirmation settings, any
 * directory schema field mappings and the user's policy. FromModel, SaveToModel and
 * RefreshDisplayFields each recompute the flags before touching data; SaveToModel writes only
 * editable fields into the user, and RefreshDisplayFields reloads only locked ones.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web.Mvc;
using BeltaTor.Mvc.Localization;
using Pleasant.Extensions;
using BeltaTor.DirectoryServices;
using BeltaTor.Model;

namespace BeltaTor.Mvc.Models.Account
{
    /// <summary>
    /// TViewModel is the concrete subclass, which lets the static FromModel create and return the
    /// derived type.
    /// </summary>
    public abstract class VMAccount_Edit<TUser, TViewModel>
        where TUser : class, IUser
        where TViewModel : VMAccount_Edit<TUser, TViewModel>, new()
    {
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "AccountName")]
        public string UserName { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "DisplayName")]
        public string DisplayName { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "EmailAddress")]
        public string Email { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "PhoneNumber")]
        public string Phone { get; set; }

        /// <summary>
        /// These flags are recomputed by RefreshFlags before SaveToModel reads them, so a posted
        /// value for any of them has no effect.
        /// </summary>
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

        public static TViewModel FromModel(IIdentityMvcOperationContext context, TUser model)
        {
            var vm = new TViewModel();
            vm.RefreshFlags(context, model);
            // Passing false loads all four fields, since a fresh view model holds no user input
            // yet.
            vm.LoadFromModel(model, false);
            return vm;
        }

        public virtual void SaveToModel(IIdentityMvcOperationContext context, TUser model)
        {
            this.RefreshFlags(context, model);

            // An empty posted name is ignored instead of clearing the account name.
            if (this.CanModifyUserName && !string.IsNullOrEmpty(this.UserName))
            {
                model.UserName = this.UserName;
            }

            if (this.CanModifyDisplayName) model.DisplayName = this.DisplayName;
            if (this.CanModifyEmailAddress) model.Email = this.Email;
            if (this.CanModifyPhone) model.Phone = this.Phone;
        }

        public void RefreshDisplayFields(IIdentityMvcOperationContext context, TUser model)
        {
            this.RefreshFlags(context, model);
            // Locked fields are reset from the user while editable fields keep their current
            // values.
            this.LoadFromModel(model, true);
        }

        protected virtual void LoadFromModel(TUser model, bool displayFieldsOnly)
        {
            if (!displayFieldsOnly)
            {
                this.UserName = model.UserName;
                this.DisplayName = model.DisplayName;
                this.Email = model.Email;
                this.Phone = model.Phone;
                return;
            }

            // An empty user name is refilled even when editable, matching SaveToModel, which never
            // writes an empty one.
            if (!this.CanModifyUserName || string.IsNullOrEmpty(this.UserName))
            {
                this.UserName = model.UserName;
            }

            if (!this.CanModifyDisplayName) this.DisplayName = model.DisplayName;
            if (!this.CanModifyEmailAddress) this.Email = model.Email;
            if (!this.CanModifyPhone) this.Phone = model.Phone;
        }

        protected virtual void RefreshFlags(IIdentityMvcOperationContext context, TUser model)
        {
            // Global email confirmation forces Required, overriding the MVC-level email action.
            var emailConfirmationAction = context.Config.EmailConfirmationRequired
                ? VerifyActionType.Required
                : context.MvcConfig.VerifyEmailAddressAction;
            var phoneConfirmationAction = context.MvcConfig.VerifyPhoneNumberAction;

            DirectorySchema schema = null;
            // Directory-backed users get a schema whose field mappings mark directory-owned
            // fields; local users have none, so every mapping check below passes.
            if (model.Directory != null)
            {
                schema = DependencyResolver.Current.GetService<IDirectoryConnectionFactory>()
                    .GetSchemaSerializer(model.Directory).DeserializeFrom(model.Directory);
            }
            // Example: a directory user whose schema maps Email gets CanModifyEmailAddress false
            // whatever the confirmation state.
            this.CanModifyUserName = schema == null;
            this.CanModifyDisplayName = string.IsNullOrEmpty(schema?.FieldMappings.DisplayName);
            this.CanModifyEmailAddress = (emailConfirmationAction == VerifyActionType.InformationOnly ||
                                          !model.Info.EmailConfirmed) &&
                                         string.IsNullOrEmpty(schema?.FieldMappings.Email);
            this.CanModifyPhone = (phoneConfirmationAction == VerifyActionType.InformationOnly || !model.Info.PhoneConfirmed) && string.IsNullOrEmpty(schema?.FieldMappings.Phone);
            // Without the administer-users permission, the applied policy can only narrow these
            // flags, never widen them.
            if (!context.ActingUser.HasPermission(new AdministerUsersPermission()))
            {
                var policy = model.GetAppliedPolicy<IUserPolicy>(context.Config);
                this.CanModifyDisplayName = this.CanModifyDisplayName && policy.CanModifyDisplayName;
                this.CanModifyEmailAddress = this.CanModifyEmailAddress && policy.CanModifyEmailAddress;
                this.CanModifyPhone = this.CanModifyPhone && policy.CanModifyPhone;
            }
            // Required only when editable and email is either required for confirmation or not
            // disabled.
            this.EmailIsRequired = this.CanModifyEmailAddress && (context.Config.EmailConfirmationRequired ||
                                                                  context.Config.EmailSupportStatus !=
                                                                  EmailSupportStatus.Disabled);
        }
    }
}
