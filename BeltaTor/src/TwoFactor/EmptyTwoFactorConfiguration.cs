/*
 * Sealed two-factor configuration that adds nothing beyond its base class.
 */
using BeltaTor.TwoFactor;

namespace BeltaTor.TwoFactor
{
    public sealed class EmptyTwoFactorConfiguration : TwoFactorConfiguration
    {
        /// <summary>
        /// Omitting disabled passes false to the base constructor.
        /// </summary>
        public EmptyTwoFactorConfiguration(string provider, bool disabled = false) : base(provider, disabled)
        {
        }
    }
}
