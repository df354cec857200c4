using System.Security.Claims;
using BelriZo.Business;
using BelriZo.Business.Data;
using BelriZo.Website.Filters;
using BeltaTor;
using BeltaTor.Owin;
using BeltaTor.TwoFactor;
using Microsoft.Owin.Security;

namespace BelriZo.Website
{
    /// <summary>
    /// Signs in a reset user (a directory user kept only for self-service password reset) as the user it copies to,
    /// with the "ResetSignIn" identity that PermitResetUsersAttribute accepts and the ResetUser claim.
    /// </summary>
    public class ResetUserSignInManager : OwinSignInManager<IUser, IUserPolicy>
    {
        private readonly IIdentityConfigurationSource _configurationSource;

        public ResetUserSignInManager(IIdentityConfigurationSource configurationSource, IUserLocator<IUser> userLocator, IUserManager userManager, IDirectoryManager directoryManager, ITwoFactorProviderList twoFactorProviders, IClaimsIdentityFactory claimsIdentityFactory, IAuthenticationManager authenticationManager)
            : base(configurationSource, userLocator, userManager, directoryManager, twoFactorProviders, claimsIdentityFactory, authenticationManager)
        {
            _configurationSource = configurationSource;
        }

        /// <summary>
        /// Reset sign-ins use the attribute's auth type, which Startup registers as its own passive
        /// cookie, so they never land in the normal identity cookie.
        /// </summary>
        protected override string SignInAuthenticationType
        {
            get { return PermitResetUsersAttribute.AuthType; }
        }

        public string SignInPasswordResetUser(IResetUser resetUser, string password)
        {
            var user = resetUser.CopyToUser();
            var result = ExecuteVerifyStatus(user, _configurationSource.Build());
            // A status other than Success is returned as it stands and the password is never
            // checked, so a blocked account reports its status rather than a password failure.
            if (result == "Success" && !ExecuteVerifyPassword(user, password))
            {
                result = "VerificationFailure";
            }
            // SignInResetUser builds the configuration again and repeats the status check before
            // issuing the identity.
            return result == "Success" ? SignInResetUser(resetUser) : result;
        }

        public string SignInResetUser(IResetUser resetUser)
        {
            var configuration = _configurationSource.Build();
            var user = resetUser.CopyToUser();
            var result = ExecuteVerifyStatus(user, configuration);
            if (result == "Success")
            {
                SignInIdentity(CreateVerifiedIdentity(user, SignInAuthenticationType), false, false, GetActivePolicyFor(user, configuration), configuration);
            }
            return result;
        }

        protected override ClaimsIdentity CreateVerifiedIdentity(IUser user, string authenticationType)
        {
            var identity = base.CreateVerifiedIdentity(user, authenticationType);
            // Added to every identity this manager creates, so later steps can tell a reset user's
            // sign-in from a normal one.
            identity.AddClaim(new Claim(PasswordServerClaimValues.ResetUser, bool.TrueString));
            return identity;
        }
    }
}
