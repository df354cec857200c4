/*
 * Maps the base sign-in manager's steps onto OWIN cookie authentication using named cookie types.
 * SignInIdentity clears the external and partially verified cookies, can add a persistent
 * remember-browser cookie, and then issues the application cookie with an expiry taken from the
 * user's policy. GetRememberTwoFactorSetting reads that remember-browser cookie back, so the base
 * class can tell whether this browser was remembered for the given user. ExecuteSignOut removes
 * all three sign-in cookies and resets the request's user.
 */
using System;
using System.Security.Claims;

using Microsoft.Owin.Security;

using Pleasant.Extensions;

namespace BeltaTor.Owin
{
    public class OwinSignInManager<TUser, TPolicy, TContext> : SignInManagerBase<TUser, TPolicy, TContext>
        where TUser : class , Model.IUser
        where TPolicy : class , Model.IUserPolicy
        where TContext : class , IOwinAuthenticationContext
    {
        public OwinSignInManager(
                                 IUserLocator<TUser> userLocator, 
                                 IUserManager userManager, 
                                 IDirectoryManager directoryManager, 
                                 TwoFactor.ITwoFactorProviderList twoFactorProviders, 
                                 IClaimsIdentityFactory claimsIdentityFactory
                                )
            : base(userLocator, userManager, directoryManager, twoFactorProviders, claimsIdentityFactory)
        {
        }

        protected override string SignInAuthenticationType => "ApplicationCookie";
        
        protected override string PartiallyVerifiedAuthenticationType => "PartiallyVerifiedCookie";

        protected override void SignInIdentity(TContext context, ClaimsIdentity identity, TPolicy policy, bool rememberUser, bool rememberTwoFactor)
        {
            // Remember-me is honoured only when the configuration allows it; otherwise the
            // application cookie is never persistent.
            rememberUser = rememberUser && context.Config.AllowRememberMe;

            // Clear any partial cookies from external or two factor partial signins
            context.Authentication.SignOut("ExternalCookie", "PartiallyVerifiedCookie");
            if (rememberTwoFactor)
            {
                // This cookie holds only the user's id as its NameIdentifier claim, which
                // GetRememberTwoFactorSetting later compares against the user.
                var rememberBrowserIdentity = CreateTwoFactorRememberBrowserIdentity(identity.GetUserId().Value);
                context.Authentication.SignIn(new AuthenticationProperties { IsPersistent = true }, rememberBrowserIdentity);
            }

            // With a policy LoginTimeout of 30 minutes, the cookie expires 30 minutes after this
            // call.
            var properties = new AuthenticationProperties
            {
                IsPersistent = rememberUser,
                ExpiresUtc = DateTimeOffset.UtcNow.Add(policy.LoginTimeout)
            };

            context.Authentication.SignIn(properties, identity);
            // Sets the principal on the current request so later code in the same request already
            // sees the user as signed in.
            context.Authentication.User = new ClaimsPrincipal(identity);
        }

        private static ClaimsIdentity CreateTwoFactorRememberBrowserIdentity(Guid userId)
        {
            var identity = new ClaimsIdentity("TwoFactorRememberBrowser");
            identity.AddClaim(new Claim(ClaimTypes.NameIdentifier, userId.ToString()));

            return identity;
        }
        
        protected override void ExecuteSignOut(TContext context)
        {
            context.Authentication.SignOut("ApplicationCookie", "ExternalCookie", "PartiallyVerifiedCookie");
            // An identity with no authentication type counts as unauthenticated for the rest of
            // this request.
            context.Authentication.User = new ClaimsPrincipal(new ClaimsIdentity());
        }

        protected override void StoreVerificationIdentity(TContext context, ClaimsIdentity identity)
        {
            // This is verifying a user's password before we've decided whether to log them in or not. 
            // We'll change the sign in type when we've checked for two factor, if this user is allowed to log in. 
            context.Authentication.SignIn(identity);
        }

        protected override bool GetRememberTwoFactorSetting(TContext context, Model.IUser user)
        {
            var identity = context.Authentication.GetPassiveIdentity("TwoFactorRememberBrowser");
            var id = identity?.GetUserId();

            // Returns true only when a remember-browser identity is present and its user id equals
            // this user's Id.
            return id != null && (id == null || id.Value == user.Id);
        }
    }
}
