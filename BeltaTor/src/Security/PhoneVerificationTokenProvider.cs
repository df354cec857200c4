/*
 * Produces six-digit TOTP codes for phone verification, keyed to the user's security token and a
 * modifier naming both the old and new numbers.
 */
using Pleasant.DependencyInjection;

namespace BeltaTor.Security {
    [Injectable]
    public class PhoneVerificationTokenProvider: TotpVerifiableTokenProvider<PhoneVerificationTokenContext>, IPhoneVerificationTokenProvider {

        protected override string GenerateModifier(PhoneVerificationTokenContext context) {
            // Changing either number changes the modifier, so a code issued for one number does
            // not validate for another.
            return string.Format("VerifyPhone|old:{0}|new:{1}", context.User.Phone, context.PhoneNumber);
        }

        protected override SecurityToken GenerateSecurityToken(PhoneVerificationTokenContext context) {
            return context.User.GenerateSecurityToken();
        }
    }
}
