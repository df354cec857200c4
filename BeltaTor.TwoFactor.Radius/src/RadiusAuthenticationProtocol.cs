/*
 * Lists the password encodings the RADIUS provider can put into an access request.
 */
namespace BeltaTor.TwoFactor.Radius
{
    public enum RadiusAuthenticationProtocol
    {
        PAP,
        CHAP,
        MSCHAPv2,
    }
}
