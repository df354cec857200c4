/*
 * Extends the shared account controller with a proxy sign-in form, a sign-out for reset users,
 * handling for extra sign-in result codes and a password change page. Sign-in actions pass the
 * status string from the sign-in manager to HandleSignInStatusResult. ChangePassword loads the
 * current user, changes the password and signs in again inside one business-wrapped call. Forms
 * that fail are shown again with their password fields cleared from both the model and ModelState.
 */
using System;
using System.Net.Http;
using System.Web;
using System.Web.Mvc;
using Pleasant.Extensions;
using BeltaTor;
using BeltaTor.Mvc;
using BeltaTor.Mvc.Controllers.Account;
using BeltaTor.Mvc.Models.Account;
using BeltaTor.Mvc.Models.SignIn;
using BeltaTor.Security;
using BeltaTor.TwoFactor;
using Pleasant.Web.Mvc.Attributes;
using BelriZo.Business;
using BelriZo.Business.Data;
using BeltaTor.Localization;
using BeltaTor.Mvc.Localization;
using BeltaTor.Owin;
using Pleasant.Web.Mvc.AlertMessenger;
using BelriZo.Website.Filters;

namespace BelriZo.Website.Controllers
{
    public class BelriZoAccountController : AccountController
    {
        private static readonly Pleasant.Logging.ILog Log = Pleasant.Logging.LogManager.GetCurrentClassLogger();

        public BelriZoAccountController(IIdentityConfigurationSource identityConfigurationSource, IIdentityMvcConfigurationSource mvcConfigurationSource, BusinessWrapperSignInManager signInManager, IUserManager userManager, IEmailVerificationService emailVerificationService, IPhoneVerificationService phoneVerificationService, IPasswordResetService passwordResetService, ITwoFactorProviderList twoFactorProviders) : base(identityConfigurationSource, mvcConfigurationSource, signInManager, userManager, emailVerificationService, phoneVerificationService, passwordResetService, twoFactorProviders)
        {
            // Kept under its concrete type so the proxy sign-in POST can call SignInProxyUser.
            this.BelriZoSignInManager = signInManager;
        }

        protected BusinessWrapperSignInManager BelriZoSignInManager { get; private set; }


        [PermitAllUsers]
        public ActionResult ProxySignIn(string returnUrl)
        {
            // A signed-in user with a return URL skips the form, and a non-local return URL is
            // replaced with the site root so the redirect stays on this site.
            if (User.Identity.IsAuthenticated && !string.IsNullOrEmpty(returnUrl))
                return Redirect(Url.IsLocalUrl(returnUrl) ? returnUrl : "/");
            var model = new VMSignIn_Password();
            model.ShowRegistration = MvcConfiguration.AllowRegistration;
            ViewBag.ReturnUrl = returnUrl;
            return View(model);
        }

        [HttpPost, PermitAllUsers]
        public ActionResult ProxySignIn(VMSignIn_Password vm, string returnUrl)
        {
            // Shows the form again with the posted password removed from ModelState, so the
            // password box comes back empty instead of refilled from the request.
            Func<ActionResult> RetryLogin = () =>
            {
                ModelState["Password"].Value = new ValueProviderResult(null, null, System.Globalization.CultureInfo.CurrentUICulture);
                return View(vm);
            };

            ViewBag.ReturnUrl = returnUrl;

            if (ModelState.IsValid)
            {
                // The sign-in manager answers with a status string, and the shared handler turns
                // it into a result; RetryLogin goes along as the way back to the form.
                string signInResult = BelriZoSignInManager.SignInProxyUser(vm.UserName, vm.Password, vm.RememberMe);

                return HandleSignInStatusResult(signInResult, returnUrl, vm.RememberMe, RetryLogin);
            }
            else
                return RetryLogin();
        }

        /// <summary>
        /// The Order values make the reset-user permission check run before anti-forgery
        /// validation; the user is then signed out and sent to the site root.
        /// </summary>
        [PermitResetUsers(Order = 1), HttpPost, ValidateAntiForgeryToken(Order = 2)]
        public ActionResult SignOutReset()
        {
            return SignOut("/");
        }

        [NonAction]
        protected override ActionResult HandleSignInCustomResult(string signInResult, string returnUrl, bool rememberMe)
        {
            // Each code handled here shows an alert or redirects; the method returns null for any
            // other code and also after the two alert cases.
            switch (signInResult)
            {
                case "ProxyUseDenied":
                    AlertMessenger.Error(BelriZo.Localization.BelriZo_Website_Resources.NoPermissionUseProxy);
                    break;
                // The full explanation with its documentation reference goes only to the log,
                // while the user sees the generic sign-in failure message.
                case "BelriZoADLongUsernameFailure":
                    Log.Error(BeltaTor_Mvc_Resources.SignInFail + " - " + BeltaTor_Mvc_Resources.LongUsernameWarning + " https://docs.example/index.php?title=Documentation/Password_Server/LDAP_%26_AD/Active_Directory_and_sAMAccountNames");
                    AlertMessenger.Send(BeltaTor_Mvc_Resources.SignInFail, BeltaTor_Mvc_Resources.SignInFailMessage, AlertMessageType.Error);
                    break;
                case "ResetUserSuccess":
                    // A successful reset-user sign-in is treated as an ordinary success that lands
                    // on the site root.
                    return HandleSignInSuccessResult("/");

            }

            return null;
        }

        [Route("Account/Password/Change"), PermitAuthenticatedUsers(OverrideRequiredAuthorizationPermissions = true)]
        public new ActionResult ChangePassword()
        {
            var vm = new VMAccount_ChangePassword();

            // When the configuration reports that the admin warning is needed, the form starts
            // with the old password prefilled and the warning flag set.
            if (MvcConfiguration.AdminWarningNeeded())
            {
                vm.OldPassword = "admin";
                vm.AdminWarning = true;
            }

            return View("~/Views/Account/ChangePassword.cshtml", vm);
        }

        [HttpPost, ValidateAntiForgeryToken, PermitAuthenticatedUsers(OverrideRequiredAuthorizationPermissions = true), Route("Account/Password/Change")]
        public ActionResult ChangePassword(VMAccount_ChangePassword vm)
        {
            // Clears the new passwords from both the model and ModelState; the old password is
            // kept only while the admin warning applies, so it stays prefilled as on the GET page.
            Func<ActionResult> fail = () =>
            {
                if (MvcConfiguration.AdminWarningNeeded())
                {
                    vm.AdminWarning = true;
                }
                else
                {
                    vm.OldPassword = null;
                    ModelState["OldPassword"].Value = new ValueProviderResult(null, null, System.Globalization.CultureInfo.CurrentUICulture);
                }

                vm.Password = null;
                vm.ConfirmPassword = null;

                ModelState["Password"].Value = new ValueProviderResult(null, null, System.Globalization.CultureInfo.CurrentUICulture);
                ModelState["ConfirmPassword"].Value = new ValueProviderResult(null, null, System.Globalization.CultureInfo.CurrentUICulture);

                return View("~/Views/Account/ChangePassword.cshtml", vm);
            };

            return HandleIdentityAction(() =>
            {
                string signInResult;

                using (var scope = new MelveTec.DataScope())
                {
                    // Reloads the user by the id in the current identity; if no record is found,
                    // the caller goes back to sign-in.
                    var user = scope.Repository.SingleOrDefault<IUser>(User.GetUserId());

                    if (user == null)
                        return RedirectToSignIn();

                    // The new sign-in keeps remember-me only when the identity has the
                    // BeltaTor.RememberUser claim with the value "True".
                    signInResult = new BusinessWrapper().DoBusinessWork<string>(() =>
                    {
                        UserManager.ChangePassword(user, vm.OldPassword, vm.Password);

                        return SignInManager.SignIn(user, User.HasClaim("BeltaTor.RememberUser", true.ToString()));
                    });
                }

                this.AlertMessenger.Success(BeltaTor_Mvc_Resources.PasswordChanged);

                // The sign-in status is resolved with the account detail page as the return URL
                // and remember-me turned off.
                return HandleSignInStatusResult(signInResult, Url.Action("Detail", "Account", new { uId = "" }), false);
            }, fail);
        }
    }
}
