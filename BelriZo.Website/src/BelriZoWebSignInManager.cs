/*
 * Extends the OWIN sign-in manager so that regular users and reset users, found through a separate
 * IResetUser query, go through the same plain, password, two-factor and additional-verification
 * sign-in calls. Most of these look the caller up as a regular user first and send reset users to
 * ResetUserSignInManager. Password sign-in is the exception and checks reset users first. A reset
 * user's "Success" is then turned into ResetSuccessResult. Proxy sign-in adds a UseViaProxy
 * permission check. The overridden additional-verification step refuses addresses that the
 * policy's IP filter denies. A partly verified identity is stored through the base class, and the
 * two-factor and additional-verification calls load it again.
 */
using System;
using System.Linq;
using BeltaTor;
using BeltaTor.Owin;
using Microsoft.Owin.Security;
using BelriZo.Business;
using BelriZo.Business.Data;
using BeltaTor.TwoFactor;
using BeltaTor.TwoFactor.Google;
using System.Security.Claims;
using BeltaTor.Events.SignIn;
using Pleasant.Events.Domain;
using MelveTec;
using Pleasant.Extensions;
using BelriZo.Business.AccessVerification;

namespace BelriZo.Website
{
    public class BelriZoWebSignInManager : OwinSignInManager<IUser, IUserPolicy>
    {
        /// <summary>
        /// These are result strings this class adds to the base results, so callers can tell a
        /// reset-user success, a proxy refusal and the mapped long-username failure apart.
        /// </summary>
        public const string ResetSuccessResult = "ResetUserSuccess";
        public const string ProxyUserDeniedResult = "ProxyUseDenied";
        public const string ADLongUsernameFailure = "BelriZoADLongUsernameFailure";

        
        /// <summary>
        /// Kept so that SignInProxyUser and the reset-user password path can build the identity
        /// configuration again on each call.
        /// </summary>
        private readonly IIdentityConfigurationSource _configurationSource;
        private readonly ResetUserSignInManager _rusim;
        private readonly AccessVerifier _accessVerifier;
        private readonly IBelriZoWebOperationContextProvider _contextProvider;
        private readonly Microsoft.Owin.IOwinContext _owinContext;

        public BelriZoWebSignInManager(IIdentityConfigurationSource configurationSource, IUserLocator<IUser> userLocator, IUserManager userManager, IDirectoryManager directoryManager, ITwoFactorProviderList twoFactorProviders, IClaimsIdentityFactory claimsIdentityFactory, IAuthenticationManager authenticationManager, ResetUserSignInManager rusim, IBelriZoWebOperationContextProvider contextProvider, Microsoft.Owin.IOwinContext owinContext)
            : base(configurationSource, userLocator, userManager, directoryManager, twoFactorProviders, claimsIdentityFactory, authenticationManager)
        {
            _configurationSource = configurationSource;
            _rusim = rusim;
            // This is created here instead of being injected, and only SignInProxyUser uses it.
            _accessVerifier = new AccessVerifier();
            _contextProvider = contextProvider;
            _owinContext = owinContext;
        }

        /// <summary>
        /// The user's policy may refuse the request's address (its IP filter, SignInHelper): such a sign-in fails as a
        /// wrong password does, so a refused address learns nothing of the password.
        /// </summary>
        protected override string ExecuteVerifyAdditional(IUser user, IUserPolicy policy, out ClaimsIdentity identity, ClaimsIdentity previousIdentity = null)
        {
            // The out parameter must be assigned on every path, so a denied address returns no
            // identity; when the address is allowed, the base call overwrites it.
            identity = null;
            return IsAddressDenied(policy) ? "VerificationFailure" : base.ExecuteVerifyAdditional(user, policy, out identity, previousIdentity);
        }

        private bool IsAddressDenied(IUserPolicy policy)
        {
            // A fresh operation context is built from the current OWIN request for each check and
            // disposed once the requirement is read. Any action other than Deny lets verification
            // continue.
            using (var context = _contextProvider.Build(_owinContext))
            {
                return SignInHelper.DetermineSignInRequirements(context, policy) == IpFilteringAction.Deny;
            }
        }

        protected override ClaimsIdentity CreateVerifiedIdentity(IUser user, string authenticationType)
        {
            var identity = base.CreateVerifiedIdentity(user, authenticationType);

            // Only identities of this authentication type get the claim. Because a new random GUID
            // is made each time, two OAuth sign-ins of the same user carry different session ids.
            if(authenticationType == "ApplicationBasicOAuth")
            {
                identity.AddClaim(new Claim("OAuth_Session_Id", Guid.NewGuid().ToString()));
            }

            return identity;
        }

        public string SignInProxyUser(string userName, string password, bool rememberUser)
        {
            // One transaction covers lookup, verification and sign-in. The early returns below
            // leave before FlushAndComplete, so the scope is disposed without it.
            using (TransactionDataScope scope = new TransactionDataScope(RepoSource.New<IUser>()))
            {
                string verificationResult = "VerificationFailure";
                IIdentityConfiguration identityConfig = _configurationSource.Build();

                IUser user = UserLocator.FindByName(scope.Repository, userName, true);
                if (user == null)
                {
                    return verificationResult;
                }

                verificationResult = ExecuteVerifyStatus(user, identityConfig);

                // Example: a status of "Success" with a wrong password gives
                // "VerificationFailure". Any other status string passes through unchanged, and the
                // password is never tested.
                verificationResult = verificationResult == "Success" ? (ExecuteVerifyPassword(user, password) ? "Success" : "VerificationFailure") : verificationResult;

                //Normal verification has passed;
                if (verificationResult == "Success")
                {
                    // This runs only after status and password have passed, so
                    // ProxyUserDeniedResult is never returned for a wrong password.
                    if (!_accessVerifier.HasAccessLevelWithPermission(user, x => x.UseViaProxy))
                    {
                        return ProxyUserDeniedResult;
                    }

                    ClaimsIdentity innerIdentity = null;
                    // This policy feeds both the overridden ExecuteVerifyAdditional, which applies
                    // the address check, and SignInIdentity.
                    IUserPolicy policy = GetActivePolicyFor(user, identityConfig);

                    //check additional policy related items (local or AD)
                    verificationResult = ExecuteVerifyAdditional(user, policy, out innerIdentity, null);

                    //Full Successful verification!
                    if (verificationResult == "Success")
                    {
                        // The identity from the additional check is replaced by a fully verified
                        // identity of this manager's authentication type. The overridden
                        // SignInIdentity then clears any ResetSignIn authentication before signing
                        // in.
                        innerIdentity = CreateVerifiedIdentity(user, this.SignInAuthenticationType);
                        SignInIdentity(innerIdentity, rememberUser, false, policy, identityConfig);

                        // The sign-in event is raised only after a complete sign-in, never after a
                        // partial one.
                        DomainEvents.Raise(new SignInEvent(innerIdentity, user));
                    }
                    else
                    {
                        //Verification may be partial, perform partial sign in.
                        if (innerIdentity != null)
                        {
                            //Store verification in OWIN authenticationManager
                            StoreVerificationIdentity(innerIdentity);
                        }
                    }
                }

                scope.FlushAndComplete();
                return verificationResult;
            }
        }

        public string SignInVerifyAddtionalNormalOrAdReset(bool rememberUser)
        {
            string result = "VerificationFailure";

            // Reads the partly verified identity stored by an earlier step. Without it, or without
            // a user id claim, the result stays "VerificationFailure".
            ClaimsIdentity innerIdentity = this.LoadVerificationIdentity();

            if (innerIdentity == null)
            {
                return result;
            }

            Guid userId = innerIdentity.GetUserId() ?? Guid.Empty;

            if (userId == Guid.Empty)
            {
                return result;
            }

            using (DataScope scope = new DataScope())
            {
                IUser user = UserLocator.GetUser(scope.Repository, userId);

                if (user == null)
                {
                    // When no regular user has this id, reset users are searched by the same id.
                    // If neither exists, the method returns "VerificationFailure".
                    IResetUser resetUser = scope.Repository.Linq<IResetUser>().SingleOrDefault(u => u.Id == userId);

                    if (resetUser != null)
                    {
                        result = _rusim.SignInVerifyAdditional(rememberUser);
                    }

                    // Only "Success" is mapped to ResetSuccessResult; any other result from the
                    // reset manager passes through unchanged.
                    return result = result == "Success" ? BelriZoWebSignInManager.ResetSuccessResult : result;
                }
                else
                {
                    return result = base.SignInVerifyAdditional(rememberUser);
                }
            }
        }

        public string SignInPasswordNormalOrAdReset(string userName, string password, bool rememberUser)
        {
            string result = "VerificationFailure";

            using (DataScope scope = new DataScope())
            {
                // Reset users are checked before regular users here. FirstOrDefault takes the
                // first match if several reset users share the name.
                IResetUser resetUser = scope.Repository.Linq<IResetUser>().FirstOrDefault(x => x.UserName == userName);

                if (resetUser != null)
                {
                    // The reset user is copied to an IUser only to find its active policy. A
                    // denied address therefore fails before the password is tried, just as it does
                    // for regular users.
                    result = IsAddressDenied(GetActivePolicyFor(resetUser.CopyToUser(), _configurationSource.Build())) ? "VerificationFailure" : _rusim.SignInPasswordResetUser(resetUser, password);
                    return result = result == "Success" ? (BelriZoWebSignInManager.ResetSuccessResult) : result;
                }
            }

            // Reached only when no reset user has this name, and after the data scope has been
            // disposed.
            result = base.SignInPassword(userName, password, rememberUser);
            // The base failure string is replaced by this class's constant, so callers compare
            // against ADLongUsernameFailure.
            if (result == "ADLongUsernameFailure")
            {
                result = BelriZoWebSignInManager.ADLongUsernameFailure;
            }

            return result;
        }
        
        public string SignInNormalOrAdReset(string userName, bool rememberUser)
        {
            using (DataScope scope = new DataScope())
            {
                string result = "VerificationFailure";

                // Under standard LINQ semantics, SingleOrDefault throws if more than one user
                // shares the name, instead of picking one.
                IUser user = scope.Repository.Linq<IUser>().SingleOrDefault(x => x.UserName == userName);

                if (user == null)
                {
                    IResetUser resetUser = scope.Repository.Linq<IResetUser>().SingleOrDefault(x => x.UserName == userName);

                    if (resetUser != null)
                    {
                        result = _rusim.SignInResetUser(resetUser);
                    }

                    return result = result == "Success" ? (BelriZoWebSignInManager.ResetSuccessResult) : result;
                }

                return result = base.SignIn(user, rememberUser);
            }
        }

        protected override void SignInIdentity(ClaimsIdentity identity, bool rememberUser, bool rememberTwoFactor, IUserPolicy policy, IIdentityConfiguration config)
        {
            // Clears any authentication under "ResetSignIn" first, so a full sign-in does not
            // leave a reset-user sign-in alongside it.
            AuthenticationManager.SignOut("ResetSignIn");
            base.SignInIdentity(identity, rememberUser, rememberTwoFactor, policy, config);
        }

        protected override void ExecuteSignOut()
        {
            // Ends any ResetSignIn authentication as well as the normal sign-in.
            AuthenticationManager.SignOut("ResetSignIn");
            base.ExecuteSignOut();
        }

        public string SignInTwoFactorNormalOrAdReset(string provider, string token, bool rememberMe, bool rememberBrowser)
        {
            using (DataScope scope = new DataScope())
            {
                string result = "VerificationFailure";

                ClaimsIdentity innerIdentity = this.LoadVerificationIdentity();

                //Ensure that the identity is only partially verified through two factor only
                if (innerIdentity == null || !innerIdentity.HasClaim("BeltaTor.PartiallyVerified", "TwoFactor"))
                {
                    return result;
                }
                
                Guid userId = innerIdentity.GetUserId() ?? Guid.Empty;

                if (userId == Guid.Empty)
                {
                    return result;
                }

                // The user is queried from the repository directly here, rather than through
                // UserLocator as in the additional-verification path.
                IUser user = scope.Repository.Linq<IUser>().SingleOrDefault(x => x.Id == userId);
                
                if(user == null)
                {
                    IResetUser resetUser = scope.Repository.Linq<IResetUser>().SingleOrDefault(x => x.Id == userId);

                    if (resetUser != null)
                    {
                        // Only the token data and the remember flags are passed on. The user id
                        // found above serves only to choose which manager handles the call.
                        result = _rusim.SignInTwoFactor(provider, token, rememberMe, rememberBrowser);
                    }

                    return result = result == "Success" ? BelriZoWebSignInManager.ResetSuccessResult : result;
                }

                return result = base.SignInTwoFactor(provider, token, rememberMe, rememberBrowser);
            }
        }
    }
}
