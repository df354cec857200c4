/*
 * Policy configuration that adds nothing to TwoFactorPolicyConfiguration, so a provider with no
 * settings of its own can still have a policy entry with the base defaults.
 */
namespace BeltaTor.TwoFactor
{
    public sealed class EmptyTwoFactorPolicyConfiguration : TwoFactorPolicyConfiguration
    {
        public EmptyTwoFactorPolicyConfiguration(
            string provider,
            bool disabled = false,
            bool allowAccountConfigure = true,
            bool allowAccountDisable = false,
            bool allowEnrollment = false)
            : base(provider, disabled, allowAccountConfigure, allowAccountDisable, allowEnrollment)
        {
        }
    }
}
