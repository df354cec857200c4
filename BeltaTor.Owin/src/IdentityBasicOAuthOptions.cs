using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.Owin.Security.OAuth;
using Pleasant.Extensions;

namespace BeltaTor.Owin
{
    /// <summary>
    /// The token endpoint of the site's API: a user name and password (and, when the policy asks
    /// for it, a two-factor token) give a bearer token of the "ApplicationBasicOAuth" type.
    /// </summary>
    public class IdentityBasicOAuthOptions : OAuthAuthorizationServerOptions
    {
        /// <summary>
        /// The request headers of the two-factor token and its provider; the first is answered with
        /// "required" (and the second with a provider) when the token is missing.
        /// </summary>
        public const string TwoFactorHeader = "X-Pleasant-OTP";
        public const string TwoFactorProviderHeader = "X-Pleasant-OTP-Provider";

        public IdentityBasicOAuthOptions()
        {
            TokenEndpointPath = "/OAuth2/Token";
            Provider = new IdentityBasicOAuthProvider();
        }
    }

    /// <summary>
    /// Verifies the credentials of a token request through the request's sign-in manager.
    /// </summary>
    public class IdentityBasicOAuthProvider : OAuthAuthorizationServerProvider
    {
        public override Task GrantResourceOwnerCredentials(OAuthGrantResourceOwnerCredentialsContext context)
        {
            var signInManager = context.OwinContext.GetDependencyResolver().GetInstance<ISignInManager>();
            var token = context.Request.Headers[IdentityBasicOAuthOptions.TwoFactorHeader];
            var provider = context.Request.Headers[IdentityBasicOAuthOptions.TwoFactorProviderHeader];
            ClaimsIdentity identity;
            var result = string.IsNullOrEmpty(token) || string.IsNullOrEmpty(provider)
                ? signInManager.VerifyPassword(DefaultAuthenticationTypes.OAuth, context.UserName ?? "", context.Password, out identity)
                : signInManager.VerifyPasswordAndTwoFactor(DefaultAuthenticationTypes.OAuth, context.UserName ?? "", context.Password, provider, token, out identity);
            if (result == "Success")
            {
                context.Validated(identity);
                return Task.FromResult(0);
            }
            if (result == "RequiresTwoFactor")
            {
                context.Response.Headers[IdentityBasicOAuthOptions.TwoFactorHeader] = "required";
                context.Response.Headers[IdentityBasicOAuthOptions.TwoFactorProviderHeader] = identity.FindAll("BeltaTor.TwoFactorProvider").Select(x => x.Value).FirstOrDefault() ?? "";
            }
            context.SetError("invalid_grant", result);
            return Task.FromResult(0);
        }
    }

    /// <summary>
    /// Takes the token from "Authorization: Bearer token" or, as the API client sends it, from
    /// "Authorization: token".
    /// </summary>
    public class IdentityBasicOAuthBearerProvider : OAuthBearerAuthenticationProvider
    {
        public override Task RequestToken(OAuthRequestTokenContext context)
        {
            var authorization = context.Request.Headers["Authorization"];
            if (string.IsNullOrEmpty(context.Token) && !string.IsNullOrWhiteSpace(authorization) && !authorization.Trim().Contains(" "))
            {
                context.Token = authorization.Trim();
            }
            return Task.FromResult(0);
        }
    }
}
