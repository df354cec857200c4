/*
 * Converts a user policy's "yubikey-embedded" two-factor configuration to and from an editable
 * form with two switches: whether the provider is enabled, and whether users may disable it on
 * their own account. Loading always sets the provider descriptor. It copies the switches only on a
 * full load when the policy already holds a configuration. Saving builds a new configuration from
 * the two switches and stores it on the policy. The stored configuration keeps a Disabled flag, so
 * the form's Enabled value is inverted in both directions.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using BeltaTor.Model;
using BeltaTor.Mvc.Localization;
using BeltaTor.TwoFactor;
using BeltaTor.TwoFactor.YubiKey.Embedded;
using Pleasant.Web.Mvc.ViewModel;

// ReSharper disable RedundantAssignment

namespace BeltaTor.Mvc.Models.TwoFactor.YubiKey
{
    public class VMYubiKeyEmbedded_Policy : VMBase<VMYubiKeyEmbedded_Policy, IUserPolicy>
    {
        public VMYubiKeyEmbedded_Policy()
            : base(true)
        {
        }

        #region Model Map
        private ModelMap IdMap = ModelMap(m => (object)m.Id);
        private ModelMap PolicyNameMap = ModelMap(m => m.Name);
        #endregion

        #region Get-Only

        [ReadOnly(true)]
        public string PolicyName { get; set; }

        [ReadOnly(true)]
        public VMTwoFactorProvider Provider { get; set; }

        #endregion

        #region Policy Specific

        [Display(ResourceType = typeof(BeltaTor_TwoFactor_YubiKey_Mvc_Resources), Name = "UserCanDisableProvider")]
        [Required]
        public bool CanDisable { get; set; }

        [Required]
        public bool Enabled { get; set; }
        #endregion


        /// <summary>
        /// When no configuration exists, Enabled and CanDisable keep their defaults of false. A
        /// display-only load still performs the configuration lookup, but it returns before using
        /// the result.
        /// </summary>
        protected override void DoSpecialLoadFromModel(IUserPolicy model, bool displayFieldsOnly)
        {
            Provider = VMTwoFactorProvider.FromModel(new YubiKeyEmbedded());
  
            var policyConfiguration = model.GetTwoFactorConfiguration<YubiKeyEmbeddedPolicyConfiguration>("yubikey-embedded");
            if (displayFieldsOnly) return;

            if (policyConfiguration != null)
            {
                // For example, a stored Disabled of true shows as Enabled false.
                Enabled = !policyConfiguration.Disabled;
                CanDisable = policyConfiguration.AllowAccountDisable;
            }
        }

        protected override void DoSpecialSaveToModel(IUserPolicy model)
        {
            var canDisable = CanDisable;

            // The first argument is the disabled flag, so Enabled is inverted back here. The
            // second is the user's permission to disable the provider.
            var policy = new YubiKeyEmbeddedPolicyConfiguration(
                !Enabled,
                canDisable);

            model.SetTwoFactorConfiguration(policy);
        }
    }
}
