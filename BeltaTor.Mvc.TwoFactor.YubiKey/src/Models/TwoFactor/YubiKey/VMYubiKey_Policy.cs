/*
 * Edits a policy's remote "yubikey" configuration: user permissions to configure and disable, the
 * enabled switch, the validation server URLs, the client id and the API key. Loading always sets
 * the provider descriptor. A display-only load returns before the configuration is read, so the
 * editable fields keep their defaults. Saving builds a complete new configuration from every field
 * and stores it on the policy, inverting Enabled into the configuration's disabled flag.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using BeltaTor.Model;
using BeltaTor.Mvc.Localization;
using BeltaTor.TwoFactor;
using BeltaTor.TwoFactor.YubiKey.Remote;
using Pleasant.Web.Mvc.ViewModel;

// ReSharper disable RedundantAssignment

namespace BeltaTor.Mvc.Models.TwoFactor.YubiKey
{
    public class VMYubiKey_Policy : VMBase<VMYubiKey_Policy, IUserPolicy>
    {
        public VMYubiKey_Policy()
            : base(true)
        {
            // Starts as an empty list so that a form with no URLs, or a policy with no
            // configuration, still gives an empty array when saving.
            ServerUrls = new List<string>();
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

        [Display(ResourceType = typeof(BeltaTor_TwoFactor_YubiKey_Mvc_Resources), Name = "UserCanConfigureProvider")]
        [Required]
        public bool CanConfigure { get; set; }

        [Display(ResourceType = typeof(BeltaTor_TwoFactor_YubiKey_Mvc_Resources), Name = "UserCanDisableProvider")]
        [Required]
        public bool CanDisable { get; set; }

        [Required]
        public bool Enabled { get; set; }

        [Display(ResourceType = typeof(BeltaTor_TwoFactor_YubiKey_Mvc_Resources), Name = "ServerUrls")]
        public IList<string> ServerUrls { get; set; }

        [Display(ResourceType = typeof(BeltaTor_TwoFactor_YubiKey_Mvc_Resources), Name = "ClientId")]
        [Required]
        public string ClientId { get; set; }

        [Display(ResourceType = typeof(BeltaTor_TwoFactor_YubiKey_Mvc_Resources), Name = "ApiKey")]
        public string ApiKey { get; set; }

        #endregion


        /// <summary>
        /// Unlike the embedded policy form, the configuration lookup is skipped entirely for
        /// display-only loads.
        /// </summary>
        protected override void DoSpecialLoadFromModel(IUserPolicy model, bool displayFieldsOnly)
        {
            Provider = VMTwoFactorProvider.FromModel(new BeltaTor.TwoFactor.YubiKey.Remote.YubiKey());
            if (displayFieldsOnly) return;

            var policyConfiguration = model.GetTwoFactorConfiguration<YubiKeyPolicyConfiguration>("yubikey");
            // Without a stored configuration, the switches stay false and ServerUrls stays the
            // empty list from the constructor.
            if (policyConfiguration != null)
            {
                Enabled = !policyConfiguration.Disabled;
                CanConfigure = policyConfiguration.AllowAccountConfigure;
                CanDisable = policyConfiguration.AllowAccountDisable;
                ServerUrls = policyConfiguration.ServerUrls;
                ClientId = policyConfiguration.ClientId;
                ApiKey = policyConfiguration.ApiKey;
            }
        }

        protected override void DoSpecialSaveToModel(IUserPolicy model)
        {
            // The arguments are positional: client id, API key, URL array, configure permission,
            // disable permission, then the disabled flag. ApiKey has no Required attribute, so it
            // may be passed as null.
            var policy = new YubiKeyPolicyConfiguration(
                ClientId,
                ApiKey,
                ServerUrls.ToArray(),
                CanConfigure,
                CanDisable,
                !Enabled);

            model.SetTwoFactorConfiguration(policy);
        }
    }
}
