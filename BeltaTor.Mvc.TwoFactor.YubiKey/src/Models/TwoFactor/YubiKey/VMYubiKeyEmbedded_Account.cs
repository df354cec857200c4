/*
 * Builds the read-only view model for the account YubiKey page from the provider, the applied
 * policy configuration and the user's account configuration, which may be null. The policy's flags
 * become CanConfigure and CanDisable, and IsConfigured records whether an account configuration
 * exists. policyConfiguration is dereferenced unconditionally, so it must not be null.
 */
using BeltaTor.Model;
using BeltaTor.TwoFactor.YubiKey.Embedded;
using Pleasant.Web.Mvc.ViewModel;
using System.ComponentModel;

namespace BeltaTor.Mvc.Models.TwoFactor.YubiKey
{
    public class VMYubiKeyEmbedded_Account
    {
        [ReadOnly(true)]
        public YubiKeyEmbedded Provider { get; set; }

        [ReadOnly(true)]
        public bool CanConfigure { get; set; }

        [ReadOnly(true)]
        public bool CanDisable { get; set; }

        [ReadOnly(true)]
        public bool Enabled { get; set; }

        [ReadOnly(true)]
        public bool IsConfigured { get; set; }

        public static VMYubiKeyEmbedded_Account FromConfigurations(YubiKeyEmbedded provider, YubiKeyEmbeddedPolicyConfiguration policyConfiguration, YubiKeyEmbeddedAccountConfiguration accountConfiguration)
        {
            var vm = new VMYubiKeyEmbedded_Account
            {
                Provider = provider,
                IsConfigured = accountConfiguration != null,
                CanConfigure = policyConfiguration.AllowAccountConfigure,
                CanDisable = policyConfiguration.AllowAccountDisable
            };

            // Enabled stays false when no account configuration exists; otherwise it is the
            // inverse of Disabled.
            if (accountConfiguration != null)
            {
                vm.Enabled = !accountConfiguration.Disabled;
            }

            return vm;
        }
    }
}
