/*
 * Holds a user's remote YubiKey account settings for display and editing. It is a plain class
 * built by a static factory rather than loaded from a model. The policy configuration decides
 * whether the user may configure or disable the provider. The account configuration, when present,
 * supplies the enabled state and the key identity.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using BeltaTor.Model;
using BeltaTor.Mvc.Localization;
using BeltaTor.TwoFactor;
using BeltaTor.TwoFactor.YubiKey.Remote;
using Pleasant.Web.Mvc.ViewModel;

// ReSharper disable RedundantAssignment

namespace BeltaTor.Mvc.Models.TwoFactor.YubiKey
{
    public class VMYubiKey_Account
    {

        #region Get-Only

        [ReadOnly(true)]
        public BeltaTor.TwoFactor.YubiKey.Remote.YubiKey Provider { get; set; }

        [ReadOnly(true)]
        public bool CanConfigure { get; set; }

        [ReadOnly(true)]
        public bool CanDisable { get; set; }

        [ReadOnly(true)]
        public bool Enabled { get; set; }

        #endregion

        #region Account specific

        [Display(ResourceType = typeof(BeltaTor_TwoFactor_YubiKey_Mvc_Resources), Name = "KeyIdentity")]
        [Required]
        public string KeyIdentity { get; set; }

        #endregion

        [ReadOnly(true)]
        public bool IsConfigured { get; set; }

        /// <summary>
        /// The policy configuration must be non-null because its permissions are read. With a null
        /// account configuration, the result has IsConfigured false, Enabled false and KeyIdentity
        /// null.
        /// </summary>
        public static VMYubiKey_Account FromConfigurations(BeltaTor.TwoFactor.YubiKey.Remote.YubiKey provider, YubiKeyPolicyConfiguration policyConfiguration, 
            YubiKeyAccountConfiguration accountConfiguration)
        {
            var model = new VMYubiKey_Account
            {
                IsConfigured = accountConfiguration != null
            };

            model.RefreshReadOnlyFields(provider, policyConfiguration);

            if (accountConfiguration == null) return model;

            {
                model.Enabled = !accountConfiguration.Disabled;
                model.KeyIdentity = accountConfiguration.KeyIdentity;
            }

            return model;
        }

        /// <summary>
        /// Sets only the provider and the two policy permissions, leaving Enabled, KeyIdentity and
        /// IsConfigured unchanged. This lets it reapply them to an existing instance as well as
        /// serve the factory.
        /// </summary>
        public void RefreshReadOnlyFields(BeltaTor.TwoFactor.YubiKey.Remote.YubiKey authenticator, YubiKeyPolicyConfiguration policyConfiguration)
        {
            Provider = authenticator;
            CanConfigure = policyConfiguration.AllowAccountConfigure;
            CanDisable = policyConfiguration.AllowAccountDisable;
        }
    }
}
