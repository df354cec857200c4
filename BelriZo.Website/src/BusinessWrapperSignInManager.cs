/*
 * Implements BeltaTor's ISignInManager by running each call as a lambda through
 * BusinessWrapper.DoBusinessWork, on a BelriZoWebSignInManager that the constructor builds from
 * the same dependencies. SignIn, SignInPassword, SignInTwoFactor, SignInVerifyAdditional and
 * SignInProxyUser go to the inner manager's own variants. SignOut, SignInExternal, the two Verify
 * methods and LoadVerificationIdentity call members it inherits. Each instance owns its own inner
 * manager and wrapper.
 */
using System.Security.Claims;
using BeltaTor.Owin;
using BelriZo.Business;
using BeltaTor.TwoFactor;
using BeltaTor.TwoFactor.Google;
using Microsoft.Owin.Security;
using BelriZo.Business.Data;

namespace BelriZo.Website
{
    /// <summary>
    /// Runs every sign-in call through BusinessWrapper and sends each call to the method of
    /// BelriZoWebSignInManager that also handles reset users.
    /// </summary>
    public class BusinessWrapperSignInManager : BeltaTor.ISignInManager
    {
        private BusinessWrapper _businessWrappper;
        private BelriZoWebSignInManager _belriZoSignInManager;

        public BusinessWrapperSignInManager(BeltaTor.IIdentityConfigurationSource configurationSource, BeltaTor.IUserLocator<IUser> userLocator, BeltaTor.IUserManager userManager, BeltaTor.IDirectoryManager directoryManager, BeltaTor.TwoFactor.ITwoFactorProviderList twoFactorProviders, BeltaTor.IClaimsIdentityFactory claimsIdentityFactory, Microsoft.Owin.Security.IAuthenticationManager authenticationManager, ResetUserSignInManager rusim, IBelriZoWebOperationContextProvider contextProvider, Microsoft.Owin.IOwinContext owinContext)
        {
            // The inner manager is created here rather than injected, so it gets exactly the
            // dependencies handed to this wrapper.
            _belriZoSignInManager = new BelriZoWebSignInManager(configurationSource, userLocator, userManager, directoryManager, twoFactorProviders, claimsIdentityFactory, authenticationManager, rusim, contextProvider, owinContext);
            _businessWrappper = new BusinessWrapper();
        }

        public string SignInProxyUser(string userName, string password, bool rememberUser)
        {
            return _businessWrappper.DoBusinessWork<string>(() => _belriZoSignInManager.SignInProxyUser(userName, password, rememberUser));
        }

        public string SignIn(BeltaTor.Model.IUser user, bool rememberUser)
        {
            // Only the user name is passed on. The inner method reloads the user by that name and
            // may find a reset user instead.
            string userName = user.UserName;
            return _businessWrappper.DoBusinessWork<string>(() => _belriZoSignInManager.SignInNormalOrAdReset(userName, rememberUser));
        }

        public void SignOut()
        {
            _businessWrappper.DoBusinessWork(() => _belriZoSignInManager.SignOut());
        }

        public string SignInVerifyAdditional(bool rememberUser)
        {
            // This is the only call here that passes true as DoBusinessWork's second argument.
            return _businessWrappper.DoBusinessWork<string>(() => _belriZoSignInManager.SignInVerifyAddtionalNormalOrAdReset(rememberUser), true /*BYPASS BUSINESS GATE LOGIC!*/ );
        }

        public string SignInPassword(string userName, string password, bool rememberUser)
        {
            return _businessWrappper.DoBusinessWork<string>(() => _belriZoSignInManager.SignInPasswordNormalOrAdReset(userName, password, rememberUser));
        }

        public string SignInExternal(BeltaTor.ExternalIdentity externalIdentity, bool rememberUser)
        {
            return _businessWrappper.DoBusinessWork<string>(() => _belriZoSignInManager.SignInExternal(externalIdentity, rememberUser));
        }

        public string SignInTwoFactor(string provider, string token, bool rememberUser, bool rememberTwoFactor)
        {
            return _businessWrappper.DoBusinessWork<string>(() => _belriZoSignInManager.SignInTwoFactorNormalOrAdReset(provider, token, rememberUser, rememberTwoFactor));
        }

        public string VerifyPassword(string authenticationType, string userName, string password, out ClaimsIdentity identity)
        {
            // C# lambdas cannot use out parameters, so the identity is captured in a local
            // variable and copied to the out parameter after the call.
            ClaimsIdentity innerIdentity = null;

            string result = _businessWrappper.DoBusinessWork<string>(() => _belriZoSignInManager.VerifyPassword(authenticationType, userName, password, out innerIdentity));

            //Set identity to out parameter
            identity = innerIdentity;

            return result;
        }

        public string VerifyPasswordAndTwoFactor(string authenticationType, string userName, string password, string provider, string token, out ClaimsIdentity identity)
        {
            // Uses the same local-capture step as VerifyPassword, because the out parameter cannot
            // be used inside the lambda.
            ClaimsIdentity innerIdentity = null;

            string result = _businessWrappper.DoBusinessWork<string>(() => _belriZoSignInManager.VerifyPasswordAndTwoFactor(authenticationType, userName, password, provider, token, out innerIdentity));

            //Set identity to out parameter
            identity = innerIdentity;

            return result;
        }

        public ClaimsIdentity LoadVerificationIdentity()
        {
            return _businessWrappper.DoBusinessWork<ClaimsIdentity>(() => _belriZoSignInManager.LoadVerificationIdentity());
        }
    }
}
