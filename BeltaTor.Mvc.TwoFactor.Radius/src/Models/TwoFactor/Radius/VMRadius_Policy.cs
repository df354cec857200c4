/*
 * Binds the RADIUS two-factor settings of a user policy to an edit form, with defaults, load and
 * save, and validation. The constructor fills the form with default values and maps Id and Name
 * through the view-model base. DoSpecialLoadFromModel reads the stored configuration under the
 * "radius" key and overwrites those defaults only when that configuration is enabled.
 * DoSpecialSaveToModel turns the form back into a new configuration object. Validate checks the
 * server, port and secret fields only while the policy is enabled.
 */
using BeltaTor.Model;
using BeltaTor.Mvc.Localization;
using BeltaTor.TwoFactor;
using BeltaTor.TwoFactor.Radius;
using BeltaTor.Localization;
using Pleasant.Web.Mvc.ViewModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace BeltaTor.Mvc.Models.TwoFactor.Radius
{
    public class VMRadius_Policy : VMBase<VMRadius_Policy, IUserPolicy>, IValidatableObject
    {
        private ModelMap IdMap;
        private ModelMap PolicyNameMap;

        public VMRadius_Policy()
            : base(loadDefaults: true)
        {
            IdMap = ModelMap(m => m.Id);
            PolicyNameMap = ModelMap(m => m.Name);
            // The form starts from an empty secret and server on port 1812 with PAP, so
            // a new policy shows these defaults until a stored configuration overrides them.
            var defaultConfig = new RadiusAuthenticatorPolicyConfiguration("", "", 1812, false, false, false, RadiusAuthenticationProtocol.PAP, true);
            SharedSecret = defaultConfig.SharedSecret;
            ServerUrl = defaultConfig.ServerUrl;
            Port = defaultConfig.Port;
            Protocol = defaultConfig.Protocol;
            Enabled = true;
            ChangeSharedSecret = true;
        }

        public bool Enabled { get; set; }

        [Display(ResourceType = typeof(BeltaTor_TwoFactor_Radius_Mvc_Resources), Name = nameof(BeltaTor_TwoFactor_Radius_Mvc_Resources.UserCanEnroll))]
        public bool CanEnroll { get; set; }

        [Display(ResourceType = typeof(BeltaTor_TwoFactor_Radius_Mvc_Resources), Name = nameof(BeltaTor_TwoFactor_Radius_Mvc_Resources.SharedSecret))]
        public string SharedSecret { get; set; }

        /// <summary>
        /// When false, saving keeps the secret already stored on the policy rather than the form's
        /// SharedSecret value.
        /// </summary>
        public bool ChangeSharedSecret { get; set; }

        [ReadOnly(true)]
        public bool SharedSecretIsSet { get; set; }

        [Display(ResourceType = typeof(BeltaTor_TwoFactor_Radius_Mvc_Resources), Name = nameof(BeltaTor_TwoFactor_Radius_Mvc_Resources.ServerUrl))]
        public string ServerUrl { get; set; }

        /// <summary>
        /// The Range attribute rejects 0 on its own, and Validate reports Port == 0 again, tied to
        /// the Port field.
        /// </summary>
        [Range(1, 65535)]
        [Display(ResourceType = typeof(BeltaTor_TwoFactor_Radius_Mvc_Resources), Name = nameof(BeltaTor_TwoFactor_Radius_Mvc_Resources.Port))]
        public int Port { get; set; }

        [Display(ResourceType = typeof(BeltaTor_TwoFactor_Radius_Mvc_Resources), Name = nameof(BeltaTor_TwoFactor_Radius_Mvc_Resources.Protocol))]
        public RadiusAuthenticationProtocol Protocol { get; set; }

        [ReadOnly(true)]
        public string PolicyName { get; set; }

        [ReadOnly(true)]
        public VMTwoFactorProvider Provider { get; set; }

        protected override void DoSpecialLoadFromModel(IUserPolicy model, bool displayFieldsOnly)
        {
            Provider = VMTwoFactorProvider.FromModel(new RadiusAuthenticator());
            var defaultConfig = model.GetTwoFactorConfiguration<RadiusAuthenticatorPolicyConfiguration>("radius");
            // This is computed before the display-only return, so read-only views can still show
            // whether a secret exists without ever loading the secret itself into the form.
            SharedSecretIsSet = defaultConfig != null && !string.IsNullOrEmpty(defaultConfig.SharedSecret);
            if (displayFieldsOnly)
            {
                return;
            }

            // With no stored configuration, or a disabled one, the form keeps the constructor
            // defaults, and Enabled becomes false in the disabled case.
            if (defaultConfig != null)
            {
                Enabled = !defaultConfig.Disabled;
                if (!defaultConfig.Disabled)
                {
                    ServerUrl = defaultConfig.ServerUrl;
                    Port = defaultConfig.Port;
                    Protocol = defaultConfig.Protocol;
                    // A loaded, enabled policy starts with its secret unchanged, so an admin can
                    // edit the server or port without retyping the secret.
                    ChangeSharedSecret = false;
                    CanEnroll = defaultConfig.AllowEnrollment;
                }
            }
        }

        protected override void DoSpecialSaveToModel(IUserPolicy model)
        {
            RadiusAuthenticatorPolicyConfiguration providerConfig;
            if (Enabled)
            {
                var currentConfig = model.GetTwoFactorConfiguration<RadiusAuthenticatorPolicyConfiguration>("radius");
                // Enabled is true in this branch, so !Enabled passes false. The last argument
                // carries CanEnroll, which load reads back as AllowEnrollment.
                providerConfig = new RadiusAuthenticatorPolicyConfiguration(ChangeSharedSecret ? SharedSecret : currentConfig.SharedSecret, ServerUrl, Port, !Enabled, false, false, Protocol, CanEnroll);
            }
            else
            {
                // A disabled policy stores the same empty secret, port 1812 and PAP defaults the
                // constructor uses, with true in the slot that save otherwise fills from !Enabled.
                // The server settings typed into the form are dropped.
                providerConfig = new RadiusAuthenticatorPolicyConfiguration("", "", 1812, true, false, false, RadiusAuthenticationProtocol.PAP, true);
            }

            model.SetTwoFactorConfiguration(providerConfig);
        }

        #region Validation
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // A disabled policy may carry empty fields, so nothing is checked and an empty
            // sequence is returned.
            if (!Enabled)
            {
                return Enumerable.Empty<ValidationResult>();
            }
            // Each failing check adds its own result tied to that member's name, so several errors
            // can show at once. For example, a blank ServerUrl, Port 1812 and ChangeSharedSecret
            // with an empty secret give two results, for ServerUrl and SharedSecret.
            var result = new List<ValidationResult>();

            if (string.IsNullOrWhiteSpace(ServerUrl))
            {
                result.Add(new ValidationResult(string.Format(BeltaTor_Resources.InvalidProperty, BeltaTor_TwoFactor_Radius_Mvc_Resources.ServerUrl), new[] { nameof(ServerUrl) }));
            }
            if (Port == 0)
            {
                result.Add(new ValidationResult(string.Format(BeltaTor_Resources.InvalidProperty, BeltaTor_TwoFactor_Radius_Mvc_Resources.Port), new[] { nameof(Port) }));
            }
            // The secret is required only when it is being replaced, since otherwise save reuses
            // the stored one.
            if (ChangeSharedSecret && string.IsNullOrEmpty(SharedSecret))
            {
                result.Add(new ValidationResult(string.Format(BeltaTor_Resources.InvalidProperty, BeltaTor_TwoFactor_Radius_Mvc_Resources.SharedSecret), new[] { nameof(SharedSecret) }));
            }
            return result;
        }
        #endregion
    }
}
