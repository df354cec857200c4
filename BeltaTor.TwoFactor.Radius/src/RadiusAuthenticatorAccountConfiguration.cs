/*
 * Per-account RADIUS configuration with no data of its own beyond the radius provider key and an
 * optional disabled flag.
 */
namespace BeltaTor.TwoFactor.Radius
{
    public class RadiusAuthenticatorAccountConfiguration : TwoFactorConfiguration
    {
        #region Constructors

        public RadiusAuthenticatorAccountConfiguration(bool disabled = false)
            : base(RadiusAuthenticator.ProviderKey, disabled)
        {
        }

        #endregion
    }
}
