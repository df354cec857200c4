using System;
using System.Security.Claims;
using BelriZo.Business.AccessVerification;
using BelriZo.Business.Data;
using BeltaTor;
using BeltaTor.TwoFactor;
using MelveTec;
using Pleasant.Extensions;

namespace BelriZo.Proxy.Ssh
{
    /// <summary>
    /// Verifies the user who signs in to the SSH proxy. The SSH connection itself is the session: nothing is
    /// kept between calls, and a login that still needs a second factor or a password change is refused, as
    /// an SSH password login cannot give them.
    /// </summary>
    public class SshProxySignInManager : SignInManagerBase<IUser, IUserPolicy>
    {
        public const string ProxyUserDeniedResult = "ProxyUseDenied";

        private readonly AccessVerifier _accessVerifier = new AccessVerifier();

        public SshProxySignInManager(IIdentityConfigurationSource configurationSource, IUserLocator<IUser> userLocator, IUserManager userManager, IDirectoryManager directoryManager, ITwoFactorProviderList twoFactorProviders, IClaimsIdentityFactory claimsIdentityFactory)
            : base(configurationSource, userLocator, userManager, directoryManager, twoFactorProviders, claimsIdentityFactory)
        {
        }

        protected override string SignInAuthenticationType => "SshProxy";

        protected override string PartiallyVerifiedAuthenticationType => "SshProxyPartiallyVerified";

        /// <summary>
        /// As the web proxy's sign-in: status, then the password (a wrong one counts toward lockout), then the
        /// permission to use entries through the proxy. Returns "Success" with the user's identity, or the
        /// reason it failed.
        /// </summary>
        public string VerifyProxyUser(string userName, string password, out ClaimsIdentity identity)
        {
            var result = VerifyPassword(SignInAuthenticationType, userName, password, out identity);
            if (result != "Success")
            {
                identity = null;
                return result;
            }
            using (var scope = new DataScope())
            {
                var user = UserLocator.GetUser(scope.Repository, identity.GetUserId().Value, true);
                if (!_accessVerifier.HasAccessLevelWithPermission(user, p => p.UseViaProxy))
                {
                    identity = null;
                    return ProxyUserDeniedResult;
                }
            }
            return result;
        }

        protected override void SignInIdentity(ClaimsIdentity identity, bool rememberUser, bool rememberTwoFactor, IUserPolicy policy, IIdentityConfiguration config)
        {
        }

        protected override void ExecuteSignOut()
        {
        }

        protected override void StoreVerificationIdentity(ClaimsIdentity identity)
        {
        }

        public override ClaimsIdentity LoadVerificationIdentity()
        {
            return null;
        }

        protected override bool GetRememberTwoFactorSetting(Guid userId)
        {
            return false;
        }
    }
}
