/*
 * Runs each sign-in step: password, external login, two-factor, extra verification and sign-out.
 * Each step returns a result string rather than a bool, so more than pass or fail can be reported.
 * The Verify methods check credentials and hand back a ClaimsIdentity through an out parameter.
 */
using System.Security.Claims;
using Pleasant.DependencyInjection;
using BeltaTor.Model;

namespace BeltaTor
{
    [Injectable(InjectableCardinality.Single)]
    public interface ISignInManager
    {
        string SignIn(IUser user, bool rememberUser);
        void SignOut();
        string SignInVerifyAdditional(bool rememberUser);
        string SignInPassword(string userName, string password, bool rememberUser);
        string SignInExternal(ExternalIdentity externalIdentity, bool rememberUser);
        string SignInTwoFactor(string provider, string token, bool rememberUser, bool rememberTwoFactor);
        /// <summary>
        /// The authentication type names the type given to the built identity.
        /// </summary>
        string VerifyPassword(string authenticationType, string userName, string password, out ClaimsIdentity identity);
        /// <summary>
        /// Checks the password and the two-factor token in one call.
        /// </summary>
        string VerifyPasswordAndTwoFactor(string authenticationType, string userName, string password, string provider, string token, out ClaimsIdentity identity);
        ClaimsIdentity LoadVerificationIdentity();
    }
}
