/*
 * Adds a proxy sign-in page to the inherited account controller. GET shows the password form or
 * redirects a user who is already signed in. POST signs in through the proxy method of
 * BelriZoWebSignInManager and hands the result to the inherited status handling. A custom result
 * hook reports a proxy-denied outcome as an error alert.
 */
using System;
using System.Globalization;
using System.Web.Mvc;
using BeltaTor;
using BeltaTor.Mvc.Models.SignIn;
using Pleasant.Web.Mvc.AlertMessenger;
using Pleasant.Web.Mvc.Attributes;
using BeltaTor.Mvc.Controllers.Account;
using BeltaTor.Mvc;
using BeltaTor.Security;
using BeltaTor.TwoFactor;

namespace BelriZo.Website.Controllers
{
    public class ProxyPortalAuthController : AccountController
    {
        public ProxyPortalAuthController(
            IIdentityConfigurationSource identityConfigurationSource,
            IIdentityMvcConfigurationSource mvcConfigurationSource,
            BelriZoWebSignInManager signInManager,
            IUserManager userManager,
            IEmailVerificationService emailVerificationService,
            IPhoneVerificationService phoneVerificationService,
            IPasswordResetService passwordResetService,
            ITwoFactorProviderList twoFactorProviders)
        : base(identityConfigurationSource, mvcConfigurationSource, signInManager, userManager, emailVerificationService, phoneVerificationService, passwordResetService, twoFactorProviders)
        {
            // Keeps the same sign-in manager that was passed to the base, with its concrete type,
            // so SignInProxyUser can be called.
            this.BelriZoSignInManager = signInManager;
        }



        protected BelriZoWebSignInManager BelriZoSignInManager { get; private set; }


        [PermitAllUsers]
        public ActionResult ProxySignIn(string returnUrl)
        {
            // Redirects only when the user is authenticated and a returnUrl is given; a non-local
            // returnUrl is replaced with the site root. An authenticated user without a returnUrl
            // still sees the form.
            if (User.Identity.IsAuthenticated && !string.IsNullOrEmpty(returnUrl))
            {
                return Redirect(Url.IsLocalUrl(returnUrl) ? returnUrl : "/");
            }
            var model = new VMSignIn_Password();
            model.ShowRegistration = this.MvcConfiguration.AllowRegistration;
            ViewBag.ReturnUrl = returnUrl;
            return View(model);
        }


        [PermitAllUsers]
        [HttpPost]
        public ActionResult ProxySignIn(VMSignIn_Password vm, string returnUrl)
        {
            // Replaces the posted Password value in ModelState with an empty one, then redisplays
            // the form with the submitted model. Both invalid input and a failed sign-in use this.
            Func<ActionResult> onFailure = () =>
            {
                ModelState["Password"].Value = new ValueProviderResult(null, null, CultureInfo.CurrentUICulture);
                return View(vm);
            };
            ViewBag.ReturnUrl = returnUrl;
            if (ModelState.IsValid)
            {
                string signInResult = this.BelriZoSignInManager.SignInProxyUser(vm.UserName, vm.Password, vm.RememberMe);
                return this.HandleSignInStatusResult(signInResult, returnUrl, vm.RememberMe, onFailure);
            }
            else
            {
                return onFailure();
            }
        }


        /// <summary>
        /// Only ProxyUserDeniedResult raises an error alert, and any other result gets none. Null
        /// is returned in every case.
        /// </summary>
        protected override ActionResult HandleSignInCustomResult(string signInResult, string returnUrl, bool rememberMe)
        {
            switch (signInResult)
            {
                case BelriZoWebSignInManager.ProxyUserDeniedResult:
                    Pleasant.Web.Mvc.AlertMessenger.AlertMessenger.Error("You do not have permission to use the Proxy service.  Please contact your network administrator.");
                    break;
            }
            return null;
        }
    }
}
