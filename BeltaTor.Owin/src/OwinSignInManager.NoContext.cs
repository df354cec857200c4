/*
 * Carries out the sign-in manager base's sign-in and sign-out through the OWIN authentication
 * manager. It uses separate cookies for the full application sign-in, the partially verified
 * state, external logins and the two-factor remember-browser mark. A full sign-in first clears the
 * external and partial cookies, may add a persistent remember-browser cookie, and then issues the
 * application cookie timed by the user policy. GetRememberTwoFactorSetting later reads the
 * remember-browser cookie back and matches its user id.
 */
using System;
using System.Security.Claims;
using Microsoft.Owin.Security;
using Pleasant.Extensions;
using BeltaTor.Model;
using BeltaTor.TwoFactor;

namespace BeltaTor.Owin
{
    public class OwinSignInManager<TUser, TPolicy> : SignInManagerBase<TUser, TPolicy> 
        where TUser : class, IUser 
        where TPolicy : class, IUserPolicy
    {
        /// <summary>
        /// Set once in the constructor; in DefaultModule this is the current request's
        /// authentication.
        /// </summary>
        protected IAuthenticationManager AuthenticationManager { get; private set; }
        
        public OwinSignInManager(IIdentityConfigurationSource configurationSource,
            IUserLocator<TUser> userLocator, IUserManager userManager, IDirectoryManager directoryManager,
            ITwoFactorProviderList twoFactorProviders, IClaimsIdentityFactory claimsIdentityFactory,
            IAuthenticationManager authenticationManager
        ) : base(configurationSource, userLocator, userManager, directoryManager, twoFactorProviders, claimsIdentityFactory)
        {
            this.AuthenticationManager = authenticationManager;
        }

        protected override string SignInAuthenticationType
        {
            get { return DefaultAuthenticationTypes.ApplicationCookie; }
        }

        protected override string PartiallyVerifiedAuthenticationType
        {
            get { return DefaultAuthenticationTypes.PartiallyVerifiedCookie; }
        }

        protected override void SignInIdentity(ClaimsIdentity identity, bool rememberUser, bool rememberTwoFactor, TPolicy policy, IIdentityConfiguration config)
        {
            // Remember-me is honoured only when the configuration allows it.
            rememberUser = rememberUser && config.AllowRememberMe;

            // clear any lingering sign in state
            AuthenticationManager.SignOut(
                DefaultAuthenticationTypes.ExternalCookie,
                DefaultAuthenticationTypes.PartiallyVerifiedCookie
            );

            if (rememberTwoFactor)
            {
                var userId = identity.GetUserId();
                // The identity must carry a user id here; Value on an empty nullable throws.
                var rememberBrowserIdentity = CreateTwoFactorRememberBrowserIdentity(userId.Value);

                AuthenticationManager.SignIn(new AuthenticationProperties()
                {
                    IsPersistent = true
                }, rememberBrowserIdentity);
            }

            // Even a non-persistent cookie gets ExpiresUtc from the policy, which later sets how
            // soon cookie validation starts comparing claims.
            var authenticationProperties = new AuthenticationProperties
            {
                IsPersistent = rememberUser,
                ExpiresUtc = DateTimeOffset.UtcNow.Add(policy.LoginTimeout),
            };

            AuthenticationManager.SignIn(authenticationProperties, (ClaimsIdentity)identity);
            // Lets the rest of this request see the signed-in principal without waiting for the
            // cookie to come back.
            AuthenticationManager.User = new ClaimsPrincipal(identity);
        }

        private static ClaimsIdentity CreateTwoFactorRememberBrowserIdentity(Guid userId)
        {
            var rememberBrowserIdentity = new ClaimsIdentity(DefaultAuthenticationTypes.TwoFactorRememberBrowserCookie);
            rememberBrowserIdentity.AddClaim(new Claim(ClaimTypes.NameIdentifier, userId.ToString()));
            return rememberBrowserIdentity;
        }

        protected override void ExecuteSignOut()
        {
            AuthenticationManager.SignOut(
                DefaultAuthenticationTypes.ApplicationCookie,
                DefaultAuthenticationTypes.ExternalCookie,
                DefaultAuthenticationTypes.PartiallyVerifiedCookie
            );

            // An identity with no authentication type is unauthenticated, so the request now
            // counts as signed out.
            AuthenticationManager.User = new ClaimsPrincipal(new ClaimsIdentity());
        }

        protected override void StoreVerificationIdentity(ClaimsIdentity identity)
        {
            // The identity's own authentication type picks the cookie; LoadVerificationIdentity
            // reads it back only if that type is PartiallyVerifiedCookie.
            AuthenticationManager.SignIn(identity);
        }

        public override ClaimsIdentity LoadVerificationIdentity()
        {
            return AuthenticationManager.GetPassiveIdentity(PartiallyVerifiedAuthenticationType);
        }

        protected override bool GetRememberTwoFactorSetting(Guid userId)
        {
            var restoredIdentity = AuthenticationManager.GetPassiveIdentity(DefaultAuthenticationTypes.TwoFactorRememberBrowserCookie);

            if (restoredIdentity != null)
            {
                var currentUserId = restoredIdentity.GetUserId();
                // A remember-browser cookie counts only for the user id it names; a missing id
                // never matches.
                if (currentUserId == userId)
                    return true;
            }
            return false;
        }
    }
}
