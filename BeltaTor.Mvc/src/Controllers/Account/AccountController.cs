/*
 * Runs the MVC account pages: sign-in and sign-out, registration, two-factor selection and
 * enrollment, email and phone confirmation, profile editing, and password reset, change and set.
 * Most POST actions pass two delegates to HandleIdentityAction: one does the work, the other
 * builds the fallback result, usually the same form with secrets cleared. Every path that signs
 * someone in ends in HandleSignInStatusResult. It maps the string status from ISignInManager to a
 * redirect, or to an alert plus a fallback. Return URLs and the remember-me flag travel through
 * query values and ViewBag from one step of the flow to the next.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Security.Claims;
using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Routing;
using Microsoft.Owin.Security;
using MelveTec;
using Pleasant.Extensions;
using BeltaTor.Model;
using BeltaTor.Mvc.Localization;
using BeltaTor.Mvc.Models;
using BeltaTor.Mvc.Models.Account;
using BeltaTor.Mvc.Models.SignIn;
using BeltaTor.Mvc.Models.TwoFactor;
using Pleasant.Web.Mvc;

using BeltaTor.Mvc.Attributes;
using BeltaTor.Security;
using BeltaTor.TwoFactor;
using Pleasant.Web.Mvc.Attributes;
using Pleasant.Web.Mvc.AlertMessenger;
using Pleasant.Web.Mvc.ViewModel;

namespace BeltaTor.Mvc.Controllers.Account
{
    /// <summary>
    /// Every action route sits under the "Account" prefix. Links built inside this controller pass
    /// area "" so they resolve to the root-area controller, even when the current request came from
    /// an area.
    /// </summary>
    [RoutePrefix("Account")]
    public class AccountController : IdentityControllerBase
    {
        /// <summary>
        /// These six services are set only by the constructor, through private setters, and are
        /// only read after that.
        /// </summary>
        protected ISignInManager SignInManager { get; private set; }
        protected IUserManager UserManager { get; private set; }
        protected IEmailVerificationService EmailVerificationService { get; private set; }
        protected IPhoneVerificationService PhoneVerificationService { get; private set; }
        protected IPasswordResetService PasswordResetService { get; private set; }
        protected ITwoFactorProviderList TwoFactorProviders { get; private set; }

        /// <summary>
        /// The two configuration sources go to the base class, which exposes them as
        /// IdentityConfiguration and MvcConfiguration. The other six services are checked for null
        /// one at a time, so a missing registration fails when the controller is built, not partway
        /// through a request.
        /// </summary>
        public AccountController(
            IIdentityConfigurationSource identityConfigurationSource,
            IIdentityMvcConfigurationSource mvcConfigurationSource,
            ISignInManager signInManager,
            IUserManager userManager,
            IEmailVerificationService emailVerificationService,
            IPhoneVerificationService phoneVerificationService,
            IPasswordResetService passwordResetService,
            ITwoFactorProviderList twoFactorProviders)
            : base(identityConfigurationSource, mvcConfigurationSource)
        {
            if (signInManager == null)
                throw new ArgumentNullException("signInManager");
            if (userManager == null)
                throw new ArgumentNullException("userManager");
            if (emailVerificationService == null)
                throw new ArgumentNullException("emailVerificationService");
            if (phoneVerificationService == null)
                throw new ArgumentNullException("phoneVerificationService");
            if (passwordResetService == null)
                throw new ArgumentNullException("passwordResetService");
            if (twoFactorProviders == null)
                throw new ArgumentNullException("twoFactorProviders");

            SignInManager = signInManager;
            UserManager = userManager;
            EmailVerificationService = emailVerificationService;
            PhoneVerificationService = phoneVerificationService;
            PasswordResetService = passwordResetService;
            TwoFactorProviders = twoFactorProviders;
        }

        #region Protected Methods

        /// <summary>
        /// Turns a sign-in status string into the next response. A "Success" handler must return a
        /// result, or this method throws. Every other handler may return null, which means "an
        /// alert has been queued, use the fallback". The fallback is errorAction when one is given,
        /// otherwise the sign-in page. For example, the password POST passes "LockedOut" with its
        /// form-redisplay delegate. The locked-out handler queues an error and returns null, so the
        /// form is shown again with the error alert.
        /// </summary>
        [NonAction]
        protected ActionResult HandleSignInStatusResult(string signInResult, string returnUrl, bool rememberMe, Func<ActionResult> errorAction = null)
        {
            ActionResult result = null;

            switch (signInResult)
            {
                // Success returns straight away and skips the null fallback chain below, so a
                // subclass cannot make a successful sign-in drop back to the form by returning
                // null.
                case "Success":
                    result = HandleSignInSuccessResult(returnUrl);
                    if (result == null)
                        throw new InvalidOperationException("HandleSignInSuccessResult must return an ActionResult");
                    return result;
                case "LockedOut":
                    result = HandleSignInLockedOutResult(returnUrl, rememberMe);
                    break;
                case "RequiresEmailConfirmationNoEmailSet":
                    result = HandleSignInRequiresEmailConfirmationNoEmailSetResult(returnUrl, rememberMe);
                    break;
                case "RequiresEmailConfirmation":
                    result = HandleSignInRequiresEmailConfirmationResult(returnUrl, rememberMe);
                    break;
                case "RequiresManualConfirmation":
                    result = HandleSignInRequiresManualConfirmationResult(returnUrl, rememberMe);
                    break;
                case "RequiresTwoFactor":
                    result = HandleSignInRequiresTwoFactorResult(returnUrl, rememberMe);
                    break;
                case "RequiresTwoFactorEnrollment":
                    result = HandleRequiresTwoFactorEnrollmentResult(returnUrl, rememberMe);
                    break;
                case "RequiresPasswordChange":
                    result = HandleSignInRequiresPasswordChangeResult(returnUrl, rememberMe);
                    break;
                case "VerificationFailure":
                    result = HandleSignInVerificationFailureResult(returnUrl, rememberMe);
                    break;
                case "DirectoryVerificationFailure":
                    result = HandleSignInDirectoryVerificationFailureResult(returnUrl, rememberMe);
                    break;
                case "ImportFailure":
                    result = HandleSignInImportFailureResult(returnUrl, rememberMe);
                    break;
                case "ADLongUsernameFailure":
                    result = HandleSignInADLongUsernameFailureResult(returnUrl, rememberMe);
                    break;
                // Any status not listed above, including one added by a custom sign-in manager,
                // goes to the overridable custom handler, which by default reports an unknown
                // error.
                default:
                    result = HandleSignInCustomResult(signInResult, returnUrl, rememberMe);
                    break;
            }
            if (result != null)
                return result;
            if (errorAction != null)
                return errorAction();
            return RedirectToSignIn(returnUrl);
        }

        /// <summary>
        /// While the base configuration reports that the admin warning is needed, a sign-in with no
        /// real destination (empty or "/") is sent to the change-password page instead of home. A
        /// specific returnUrl such as "/reports" is still honoured. RedirectToLocal receives "/" as
        /// the value to use when returnUrl is not taken.
        /// </summary>
        [NonAction]
        protected virtual ActionResult HandleSignInSuccessResult(string returnUrl)
        {
            if (MvcConfiguration.AdminWarningNeeded())
            {
                if (string.IsNullOrEmpty(returnUrl) || returnUrl == "/")
                {
                    return RedirectToAction("ChangePassword", "Account", new {area = ""});
                }
            }

            return RedirectToLocal(returnUrl, "/");
        }

        /// <summary>
        /// Locked-out users get the same generic failure text as a bad password, so the message
        /// alone does not show that the account exists and is locked.
        /// </summary>
        [NonAction]
        protected virtual ActionResult HandleSignInLockedOutResult(string returnUrl, bool rememberMe)
        {
            AlertMessenger.Error(BeltaTor_Mvc_Resources.SignInFail,
                BeltaTor_Mvc_Resources.SignInFailMessage);
            return null;
        }

        /// <summary>
        /// The resource string uses {0}, {1} and {2} to wrap its link text in an anchor. The anchor
        /// points at SendConfirmEmail and carries the returnUrl, so after the resend the user goes
        /// back to the same destination. enableHtml is required, or the markup would show as
        /// literal text.
        /// </summary>
        [NonAction]
        protected virtual ActionResult HandleSignInRequiresEmailConfirmationResult(string returnUrl, bool rememberMe)
        {
            AlertMessenger.Send(new AlertMessage(string.Format(BeltaTor_Mvc_Resources.AccountEmailConfirmMessage,
                        "<a href=\"", //0 link href start
                                    Url.Action("SendConfirmEmail", "Account", new { area = "", ReturnUrl = returnUrl }),
                        "\">",  //1 break between start tag and name
                        "</a>" //2 link end
                                ), BeltaTor_Mvc_Resources.AccountConfirm, AlertMessageType.Alert, enableHtml: true));
            return null;
        }

        [NonAction]
        protected virtual ActionResult HandleSignInRequiresEmailConfirmationNoEmailSetResult(string returnUrl, bool rememberMe)
        {
            // string.Format is given only the format string here, with no arguments.
            AlertMessenger.Send(BeltaTor_Mvc_Resources.AccountConfirm, string.Format(BeltaTor_Mvc_Resources.AccountEmailConfirmNoEmailMessage), AlertMessageType.Alert);
            return null;
        }

        [NonAction]
        protected virtual ActionResult HandleSignInRequiresManualConfirmationResult(string returnUrl, bool rememberMe)
        {
            AlertMessenger.Alert(BeltaTor_Mvc_Resources.AccountConfirm,
                BeltaTor_Mvc_Resources.AccountConfirmAdminMessage);
            return null;
        }

        /// <summary>
        /// The two-factor handlers are private, not virtual, so subclasses cannot replace these
        /// redirects. Both carry returnUrl and rememberMe forward so the last step of the flow can
        /// finish the original sign-in.
        /// </summary>
        [NonAction]
        private ActionResult HandleSignInRequiresTwoFactorResult(string returnUrl, bool rememberMe)
        {
            return RedirectToAction("TwoFactorSelect", "Account", new { area = "", ReturnUrl = returnUrl, RememberMe = rememberMe });
        }

        [NonAction]
        private ActionResult HandleRequiresTwoFactorEnrollmentResult(string returnUrl, bool rememberMe)
        {
            return RedirectToAction("EnrollTwoFactorSelect", "Account", new { area = "", ReturnUrl = returnUrl, RememberMe = rememberMe });
        }

        /// <summary>
        /// Sends the partially signed-in user to the forced password change page. The
        /// ChangePasswordRequired POST signs them in fully afterwards.
        /// </summary>
        [NonAction]
        protected virtual ActionResult HandleSignInRequiresPasswordChangeResult(string returnUrl, bool rememberMe)
        {
            return RedirectToAction("ChangePasswordRequired", "Account", new { area = "", ReturnUrl = returnUrl, RememberMe = rememberMe });
        }

        /// <summary>
        /// The four handlers below all show the same generic failure message, so none of them tells
        /// the user which check failed.
        /// </summary>
        [NonAction]
        protected virtual ActionResult HandleSignInVerificationFailureResult(string returnUrl, bool rememberMe)
        {
            AlertMessenger.Error(BeltaTor_Mvc_Resources.SignInFail,
                BeltaTor_Mvc_Resources.SignInFailMessage);
            return null;
        }

        [NonAction]
        protected virtual ActionResult HandleSignInDirectoryVerificationFailureResult(string returnUrl, bool rememberMe)
        {
            AlertMessenger.Error(BeltaTor_Mvc_Resources.SignInFail,
                BeltaTor_Mvc_Resources.SignInFailMessage);
            return null;
        }

        [NonAction]
        protected virtual ActionResult HandleSignInImportFailureResult(string returnUrl, bool rememberMe)
        {
            AlertMessenger.Error(BeltaTor_Mvc_Resources.SignInFail,
                BeltaTor_Mvc_Resources.SignInFailMessage);
            return null;
        }

        [NonAction]
        protected virtual ActionResult HandleSignInADLongUsernameFailureResult(string returnUrl, bool rememberMe)
        {
            AlertMessenger.Error(BeltaTor_Mvc_Resources.SignInFail,
                BeltaTor_Mvc_Resources.SignInFailMessage);
            return null;
        }

        /// <summary>
        /// Reached for any status string the switch does not name. Override this to handle extra
        /// statuses; return null to keep the default fallback.
        /// </summary>
        [NonAction]
        protected virtual ActionResult HandleSignInCustomResult(string signInResult, string returnUrl, bool rememberMe)
        {
            AlertMessenger.Error(BeltaTor_Mvc_Resources.SignInFail,
                BeltaTor_Mvc_Resources.SignInUnknownError);
            return null;
        }

        #endregion

        #region "Account Management"

        /// <summary>
        /// The empty route makes this the page at the prefix itself.
        /// OverrideRequiredAuthorizationPermissions lets any signed-in user reach their own account
        /// page, whatever other permissions the site requires.
        /// </summary>
        [HttpGet]
        [PermitAuthenticatedUsers(OverrideRequiredAuthorizationPermissions = true)]
        [OverrideableRoute("")]
        public ActionResult Detail()
        {
            // A read-only transaction scope is enough because the page only displays the user. The
            // view model is built inside the scope, so it can still reach the user's data through
            // the repository.
            using (var scope = new ReadTransactionDataScope(RepoSource.New<IUser>()))
            {
                IUser user = GetActiveUser<IUser>(scope.Repository);

                VMAccount_Detail vm = VMAccount_Detail.FromModel(user, IdentityConfiguration, MvcConfiguration, TwoFactorProviders);
                return View(vm);
            }
        }

        [OverrideableRoute("Edit")]
        [PermitAuthenticatedUsers(OverrideRequiredAuthorizationPermissions = true)]
        [HttpGet]
        public ActionResult Edit()
        {
            using (var scope = new ReadTransactionDataScope(RepoSource.New<IUser>()))
            {
                var user = GetActiveUser<IUser>(scope.Repository);
                VMAccount_Edit vm = VMAccount_Edit.FromModel(user, IdentityConfiguration, MvcConfiguration);
                return View(vm);
            }
        }

        [PermitAuthenticatedUsers(OverrideRequiredAuthorizationPermissions = true)]
        [ValidateAntiForgeryToken]
        [OverrideableRoute("Edit")]
        [HttpPost]
        public ActionResult Edit(VMAccount_Edit vm)
        {
            // The user is saved inside a writable scope. Display-only fields are refreshed from
            // the repository first, so the form can be rendered again if needed.
            // UserManager.Update runs before FlushAndComplete, so its changes are included in the
            // same commit. The success alert and redirect are only reached if the whole block
            // runs.
            return HandleIdentityAction(() =>
            {
                using (var scope = new TransactionDataScope(RepoSource.New<IUser>()))
                {
                    vm.RefreshDisplayFields(scope.Repository, IdentityConfiguration, MvcConfiguration);
                    var user = vm.SaveToDatabase(scope.Repository);
                    UserManager.Update(user);
                    scope.FlushAndComplete();
                }
                AlertMessenger.Success(BeltaTor_Mvc_Resources.DetailsUpdated);
                return RedirectToAction("Detail", "Account", new { area = "" });
            }, () => View(vm));
        }

        [PermitAuthenticatedUsers(OverrideRequiredAuthorizationPermissions = true)]
        [OverrideableRoute("EmailAddress")]
        [HttpGet]
        public ActionResult SetEmailAddress()
        {
            using (var scope = new ReadTransactionDataScope(RepoSource.New<IUser>()))
            {
                var user = GetActiveUser<IUser>(scope.Repository);
                return View(new VMAccount_SetEmail { Id = user.Id, Email = user.Email });
            }
        }

        [ValidateAntiForgeryToken]
        [PermitAuthenticatedUsers(OverrideRequiredAuthorizationPermissions = true)]
        [HttpPost]
        [OverrideableRoute("EmailAddress")]
        public ActionResult SetEmailAddress(VMAccount_SetEmail vm)
        {
            return HandleIdentityAction(() =>
            {
                // No user record is written here, so a read scope is used. The new address is only
                // passed to EmailVerificationService.
                using (var scope = new ReadTransactionDataScope(RepoSource.New<IUser>()))
                {
                    var user = GetActiveUser<IUser>(scope.Repository);
                    if (string.Equals(user.Email, vm.Email.Trim(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        AlertMessenger.Alert(BeltaTor_Mvc_Resources.EmailAddressNotChanged);
                    }
                    else
                    {
                        EmailVerificationService.SendNotification(user.Id, vm.Email);
                        AlertMessenger.Info(BeltaTor_Mvc_Resources.ConfirmEmailSent, BeltaTor_Mvc_Resources.NewEmailConfirm);
                    }
                }
                return RedirectToAction("Detail", "Account", new { area = "" });
            }, () => View(vm));
        }

        /// <summary>
        /// This action has no HTTP verb attribute, so the same method serves the GET link from the
        /// sign-in alert and the POST of its form.
        /// </summary>
        [OverrideableRoute("EmailAddress/Confirm/Send")]
        [PermitAllUsers]
        public ActionResult SendConfirmEmail(VMAccount_SendEmailConfirm vm, string returnUrl)
        {
            ViewBag.ReturnUrl = returnUrl;
            // An anonymous GET arrives with an empty model. Clearing ModelState stops validation
            // errors from that empty binding from showing on the fresh form.
            if (Request.HttpMethod == "GET" && !User.Identity.IsAuthenticated)
            {
                ModelState.Clear();
            }

            // With no address yet, the form is shown instead of trying a lookup.
            if (string.IsNullOrEmpty(vm.Email))
            {
                return View(vm);
            }
            
            return HandleIdentityAction(() =>
            {
                using (var scope = new ReadTransactionDataScope(RepoSource.New<IUser>()))
                {
                    // The user locator is resolved from the OWIN context's dependency resolver,
                    // not injected.
                    var user = HttpContext.GetOwinContext().GetDependencyResolver().GetInstance<IUserLocator<IUser>>().FindByEmail(scope.Repository, vm.Email);
                    // A notification is sent only if the address matches a user. The info alert
                    // and redirect are the same either way, so the response does not differ for
                    // unknown addresses. Passing null rather than a new value (unlike
                    // SetEmailAddress) targets the user's current address.
                    if (user != null)
                    {
                        EmailVerificationService.SendNotification(user.Id, null);
                    }
                    AlertMessenger.Info(BeltaTor_Mvc_Resources.ConfirmEmailSent, BeltaTor_Mvc_Resources.EmailConfirm);
                }
                // Anonymous requesters return to sign-in, keeping their returnUrl. Signed-in users
                // return to their account page.
                if (!User.Identity.IsAuthenticated)
                {
                    return RedirectToSignIn(returnUrl);
                }
                return RedirectToAction("Detail", "Account", new {area = ""});
            }, () =>
            {
                // On failure a POST shows the form again with its input, and a GET goes back to
                // the account page.
                if (Request.HttpMethod == "POST")
                {
                    return View(vm);
                }
                return RedirectToAction("Detail", "Account", new { area = "" });
            });
        }

        /// <summary>
        /// Builds the confirmation form from the id, token and email in the emailed link. Nothing
        /// is verified until the form is posted.
        /// </summary>
        [OverrideableRoute("EmailAddress/Confirm")]
        [PermitAllUsers]
        [HttpGet]
        public ActionResult ConfirmEmail(Guid id, string token, string email)
        {
            return View(new VMAccount_VerifyProperty { Id = id, Token = token, NewValue = email });
        }

        [OverrideableRoute("EmailAddress/Confirm")]
        [HttpPost]
        [PermitAllUsers]
        public ActionResult ConfirmEmail(VMAccount_VerifyProperty vm)
        {
            // The same delegate is used both after a successful verification and as the failure
            // fallback. Either way, anonymous users go to sign-in and signed-in users go to their
            // account page; only success adds the confirmation alert.
            Func<ActionResult> completeAction = () =>
            {
                if (!User.Identity.IsAuthenticated)
                {
                    return RedirectToSignIn(null);
                }
                return RedirectToAction("Detail", "Account", new { area = "" });
            };
            return HandleIdentityAction(() =>
            {
                EmailVerificationService.Verify(vm.Id, vm.Token, vm.NewValue);
                AlertMessenger.Success(BeltaTor_Mvc_Resources.EmailAddressConfirm);
                return completeAction();
            }, completeAction);
        }

        [OverrideableRoute("PhoneNumber")]
        [PermitAuthenticatedUsers(OverrideRequiredAuthorizationPermissions = true)]
        [HttpGet]
        public ActionResult SetPhoneNumber()
        {
            using (var scope = new ReadTransactionDataScope(RepoSource.New<IUser>()))
            {
                var user = GetActiveUser<IUser>(scope.Repository);
                return View(new VMAccount_SetPhone { Id = user.Id, Phone = user.Phone });
            }
        }

        [OverrideableRoute("PhoneNumber")]
        [HttpPost]
        [ValidateAntiForgeryToken]
        [PermitAuthenticatedUsers(OverrideRequiredAuthorizationPermissions = true)]
        public ActionResult SetPhoneNumber(VMAccount_SetPhone vm)
        {
            return HandleIdentityAction(() =>
            {
                using (var scope = new ReadTransactionDataScope(RepoSource.New<IUser>()))
                {
                    var user = GetActiveUser<IUser>(scope.Repository);
                    // The phone numbers are compared after trimming and ignoring case, as with
                    // email. If the number is unchanged, no code is sent, but the confirmation
                    // view is still shown.
                    if (string.Equals(user.Phone, vm.Phone.Trim(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        AlertMessenger.Alert(BeltaTor_Mvc_Resources.PhoneNumberNotChanged);
                    }
                    else
                    {
                        PhoneVerificationService.SendNotification(user.Id, vm.Phone);
                    }
                    // The confirmation view gets the user id and the new number but no token. The
                    // user types the received code into that view, which posts to
                    // ConfirmPhoneNumber.
                    return View("ConfirmPhoneNumber", new VMAccount_VerifyProperty { Id = user.Id, NewValue = vm.Phone });
                }
            }, () => View(vm));
        }

        [OverrideableRoute("PhoneNumber/Confirm")]
        [PermitAuthenticatedUsers(OverrideRequiredAuthorizationPermissions = true)]
        [HttpGet]
        public ActionResult ConfirmPhoneNumber()
        {
            return HandleIdentityAction(() =>
            {
                using (var scope = new ReadTransactionDataScope(RepoSource.New<IUser>()))
                {
                    var user = GetActiveUser<IUser>(scope.Repository);
                    // With no phone number on file there is nothing to confirm, so the user is
                    // sent back to the account page before any code is sent.
                    if (string.IsNullOrEmpty(user.Phone))
                    {
                        return RedirectToAction("Detail", "Account", new { area = "" });
                    }
                    // A code is sent to the current number each time this page loads, passing null
                    // as the new value. The form then carries only the user id.
                    PhoneVerificationService.SendNotification(user.Id, null);
                    return View(new VMAccount_VerifyProperty { Id = user.Id });
                }
            }, () => { return RedirectToAction("Detail", "Account", new { area = "" }); });
        }

        [OverrideableRoute("PhoneNumber/Confirm")]
        [HttpPost]
        [ValidateAntiForgeryToken]
        [PermitAuthenticatedUsers(OverrideRequiredAuthorizationPermissions = true)]
        public ActionResult ConfirmPhoneNumber(VMAccount_VerifyProperty vm)
        {
            // Success and failure both end on the account page. Only success adds the alert, and
            // any failure feedback comes from HandleIdentityAction.
            return HandleIdentityAction(() =>
            {
                PhoneVerificationService.Verify(vm.Id, vm.Token, vm.NewValue);
                AlertMessenger.Success(BeltaTor_Mvc_Resources.PhoneNumberConfirm);
                return RedirectToAction("Detail", "Account", new { area = "" });
            }, () =>
            {
                return RedirectToAction("Detail", "Account", new { area = "" });
            });
        }

        [HttpPost]
        [OverrideableRoute("ForgetBrowser")]
        [PermitAuthenticatedUsers(OverrideRequiredAuthorizationPermissions = true)]
        [ValidateAntiForgeryToken]
        public ActionResult ForgetBrowser()
        {
            // ClearBrowserRememberFlag is a project extension on the OWIN authentication manager.
            // It is reached only by a POST with a valid anti-forgery token, so a plain link cannot
            // trigger it.
            HttpContext.GetOwinContext().Authentication.ClearBrowserRememberFlag();
            return RedirectToAction("Detail", "Account", new { area = "" });
        }

        #endregion

        #region "Registration"

        [HttpGet]
        [OverrideableRoute("Register", Name = "Account/Register")]
        [PermitAllUsers]
        public ActionResult Register(string returnUrl)
        {
            var vm = new VMAccount_Register();

            // Two view flags. EmailIsUserName is set when the email doubles as the username.
            // EmailIsRequired is set when confirmation is required or the email status is anything
            // other than NotRequired. For example, status NotRequired with confirmation on still
            // gives true.
            ViewBag.EmailIsUserName = IdentityConfiguration.EmailSupportStatus == EmailSupportStatus.EmailIsUserName;
            ViewBag.EmailIsRequired = IdentityConfiguration.EmailConfirmationRequired || IdentityConfiguration.EmailSupportStatus != EmailSupportStatus.NotRequired;

            ViewBag.ReturnUrl = returnUrl;
            return View(vm);
        }

        [ValidateAntiForgeryToken]
        [HttpPost]
        [PermitAllUsers]
        [OverrideableRoute("Register")]
        public ActionResult Register(VMAccount_Register vm, string returnUrl)
        {
            // The user is created and committed inside its own scope. The third argument to
            // UserManager.Create is true. CompleteRegistration runs after the scope is disposed,
            // so the sign-in it may do sees a committed user.
            return HandleIdentityAction(() =>
            {
                IUser user;

                using (var scope = new TransactionDataScope(RepoSource.New<IUser>()))
                {
                    user = scope.Repository.New<IUser>();
                    vm.SaveToModel(user);

                    UserManager.Create(user, vm.Password, true);
                    scope.FlushAndComplete();
                }

                return CompleteRegistration(user, vm, returnUrl);
            }, () =>
            {
                // These ViewBag flags are not carried over from the GET, so the fallback must set
                // them again before the form is shown.
                ViewBag.EmailIsUserName = IdentityConfiguration.EmailSupportStatus == EmailSupportStatus.EmailIsUserName;
                ViewBag.EmailIsRequired = IdentityConfiguration.EmailConfirmationRequired || IdentityConfiguration.EmailSupportStatus != EmailSupportStatus.NotRequired;
                return View(vm);
            });
        }

        /// <summary>
        /// Overridable last step of registration. If the new user's status still needs email
        /// confirmation, a confirmation message is sent to their current address and they go to
        /// sign-in without being signed in. Otherwise they are signed in with the password they
        /// just chose, without remember-me, and the result goes through the usual status handling.
        /// </summary>
        [NonAction]
        protected virtual ActionResult CompleteRegistration(IUser user, VMAccount_Register vm, string returnUrl)
        {
            if (user.GetCurrentStatus(IdentityConfiguration).RequiresEmailConfirmation)
            {
                EmailVerificationService.SendNotification(user.Id, null);
                AlertMessenger.Info(BeltaTor_Mvc_Resources.ConfirmEmailSent, BeltaTor_Mvc_Resources.NewEmailConfirm);
                return RedirectToSignIn(returnUrl);
            }
            else
            {
                string signInResult = SignInManager.SignInPassword(user.UserName, vm.Password, false);
                return HandleSignInStatusResult(signInResult, returnUrl, false);
            }
        }

        /// <summary>
        /// There is no verb attribute, but the anti-forgery token must validate before the user is
        /// signed out. After that, the user is sent to the local returnUrl, or "/".
        /// </summary>
        [ValidateAntiForgeryToken]
        [PermitAllUsers]
        [OverrideableRoute("SignOut", Name = "Account/SignOut")]
        public ActionResult SignOut(string returnUrl)
        {
            SignInManager.SignOut();

            return RedirectToLocal(returnUrl, "/");
        }

        [PermitAllUsers()]
        [HttpGet]
        [OverrideableRoute("SignIn", Name = "Account/SignIn")]
        public ActionResult SignIn(string returnUrl)
        {
            // An already signed-in user who is sent here with a destination skips the form. With
            // no returnUrl the form is still shown.
            if (User.Identity.IsAuthenticated && !string.IsNullOrEmpty(returnUrl))
            {
                return RedirectToLocal(returnUrl, "/");
            }

            var vm = new VMSignIn_Password();

            // While the admin warning is needed, the form is prefilled with the literal
            // "admin"/"admin" credentials and shows the warning.
            if (MvcConfiguration.AdminWarningNeeded())
            {
                vm.UserName = "admin";
                vm.Password = "admin";
                vm.AdminWarning = true;
            }
            vm.ShowRegistration = MvcConfiguration.AllowRegistration;

            ViewBag.ReturnUrl = returnUrl;

            ViewBag.AllowBrowserRemember = IdentityConfiguration.AllowRememberMe;
            
            return View(vm);
        }


        /// <summary>
        /// Finishes a sign-in that was waiting on extra steps. It asks the sign-in manager to
        /// re-check and routes the new status. No fallback delegate is given, so alert-only results
        /// return to the sign-in page.
        /// </summary>
        [HttpGet]
        [OverrideableRoute("CompleteSignIn", Name = "Account/CompleteSignIn")]
        [PermitAllUsers()]
        public ActionResult CompleteSignIn(string returnUrl, bool rememberMe)
        {
            string signInResult = SignInManager.SignInVerifyAdditional(rememberMe);
            return HandleSignInStatusResult(signInResult, returnUrl, rememberMe);
        }

        [PermitAllUsers()]
        [OverrideableRoute("SignIn")]
        [ValidateAntiForgeryToken]
        [HttpPost]
        public ActionResult SignIn(VMSignIn_Password vm, string returnUrl)
        {
            // Shared fallback for an invalid form and for any failed sign-in status. The password
            // is cleared both in the model and in ModelState, because MVC input helpers render the
            // posted ModelState value ahead of the model. The exception is an "admin" attempt
            // under the admin warning: that keeps the prefilled password and shows the warning
            // again.
            Func<ActionResult> defaultAction = () =>
            {
                if (MvcConfiguration.AdminWarningNeeded() && vm.UserName == "admin")
                {
                    vm.AdminWarning = true;
                }
                else
                {
                    vm.Password = null;
                    ModelState["Password"].Value = new ValueProviderResult(null, null, CultureInfo.CurrentUICulture);
                }
                vm.ShowRegistration = MvcConfiguration.AllowRegistration;
                ViewBag.AllowBrowserRemember = IdentityConfiguration.AllowRememberMe;
                return View(vm);
            };

            ViewBag.ReturnUrl = returnUrl;
            // SignInManager is only called when model validation passes. Otherwise the form is
            // shown again without any sign-in attempt.
            if (ModelState.IsValid)
            {
                string signInResult = SignInManager.SignInPassword(vm.UserName, vm.Password, vm.RememberMe);
                return HandleSignInStatusResult(signInResult, returnUrl, vm.RememberMe, defaultAction);
            }

            return defaultAction();
        }

        /// <summary>
        /// Only reachable by a user partly verified at the "TwoFactor" stage. The providers offered
        /// come from the BeltaTor.TwoFactorProvider claims on the current identity.
        /// </summary>
        [OverrideableRoute("Verify")]
        [PermitPartiallyVerified("TwoFactor")]
        public ActionResult TwoFactorSelect(string returnUrl, bool rememberMe)
        {
            ViewBag.ReturnUrl = returnUrl;
            ViewBag.RememberMe = rememberMe;
            var providers = User.FindAllClaims("BeltaTor.TwoFactorProvider").Select(x => x.Value).ToList();
            // With no provider claims, two-factor cannot be completed, so the user goes back to
            // sign-in with an error. With exactly one provider, the choice page is skipped.
            if (providers.Count == 0)
            {
                AlertMessenger.Error(BeltaTor_Mvc_Resources.TwoFactorRequired, BeltaTor_Mvc_Resources.TwoFactorNotConfig);
                return RedirectToSignIn(returnUrl);
            }
            if (providers.Count == 1)
            {
                return RedirectToAction("TwoFactor", "Account", new { area = "", ReturnUrl = returnUrl, RememberMe = rememberMe, Provider = providers.Single() });
            }

            // Lists only registered providers whose Identifier matches a claim, ordered by name. A
            // claim with no matching registration is dropped from the list.
            return View(
                TwoFactorProviders.Where(x => providers.Contains(x.Identifier)).Select(VMTwoFactorProvider.FromModel).OrderBy(x => x.Name).ToList());
        }

        /// <summary>
        /// A code is sent through the chosen provider each time this page is requested, so
        /// reloading sends another. The provider list is resolved from the MVC dependency resolver,
        /// not from the injected TwoFactorProviders. Remember-browser is offered only if the
        /// identity has the TwoFactorRemember "Allowed" claim.
        /// </summary>
        [PermitPartiallyVerified("TwoFactor")]
        [OverrideableRoute("Verify/{provider}")]
        public ActionResult TwoFactor(string provider, string returnUrl, bool rememberMe)
        {
            ViewBag.ReturnUrl = returnUrl;
            ViewBag.RememberMe = rememberMe;
            ViewBag.AllowBrowserRemember = User.HasClaim("BeltaTor.TwoFactorRemember", "Allowed");
            ViewBag.Enrolling = false;
            var twoFactorProviderList = DependencyResolver.Current.GetService<ITwoFactorProviderList>();
            twoFactorProviderList[provider].SendNotification(User.GetUserId().Value);
            return View(new VMSignIn_TwoFactor
            {
                Provider = provider
            });
        }

        /// <summary>
        /// Enrollment variant of the TwoFactor page. It sends a code the same way and reuses the
        /// TwoFactor view. Enrolling is set to true, and ProviderControllerName is passed through
        /// ViewBag.
        /// </summary>
        [PermitPartiallyVerified("EnrollTwoFactor")]
        [OverrideableRoute("TwoFactorEnrollOnVerify/{provider}", Name = "Account/TwoFactorEnrollOnVerify")]
        public ActionResult TwoFactorEnrollWithToken(string provider, string returnUrl, bool rememberMe, string providerControllerName)
        {
            ViewBag.ReturnUrl = returnUrl;
            ViewBag.RememberMe = rememberMe;
            ViewBag.AllowBrowserRemember = User.HasClaim("BeltaTor.TwoFactorRemember", "Allowed");
            ViewBag.Enrolling = true;
            ViewBag.ProviderControllerName = providerControllerName;
            var twoFactorProviderList = DependencyResolver.Current.GetService<ITwoFactorProviderList>();
            twoFactorProviderList[provider].SendNotification(User.GetUserId().Value);
            return View("TwoFactor", new VMSignIn_TwoFactor
            {
                Provider = provider
            });
        }

        /// <summary>
        /// The explicit Order values make the partial-verification check run before anti-forgery
        /// validation.
        /// </summary>
        [OverrideableRoute("Verify/{provider}")]
        [PermitPartiallyVerified("TwoFactor", Order = 1)]
        [ValidateAntiForgeryToken(Order = 2)]
        [HttpPost]
        public ActionResult TwoFactor(VMSignIn_TwoFactor vm, string returnUrl, bool rememberMe)
        {
            // On any failure the token is cleared from both the model and ModelState, so the code
            // box renders empty.
            Func<ActionResult> defaultAction = () =>
            {
                vm.Token = null;
                ModelState["Token"].Value = new ValueProviderResult(null, null, CultureInfo.CurrentUICulture);
                return View(vm);
            };
            
            ViewBag.ReturnUrl = returnUrl;
            ViewBag.RememberMe = rememberMe;
            ViewBag.AllowBrowserRemember = User.HasClaim("BeltaTor.TwoFactorRemember", "Allowed");
            if (ModelState.IsValid)
            {
                string signInResult = SignInManager.SignInTwoFactor(vm.Provider, vm.Token, rememberMe, vm.RememberBrowser);
                // A bad code is handled here with its own "invalid token, try again" alert. It
                // does not reach the generic verification-failure handler, and it redisplays the
                // code form instead of going to sign-in.
                if (signInResult == "VerificationFailure")
                {
                    AlertMessenger.Error(BeltaTor_Mvc_Resources.InvalidTwoFactorToken,
                        BeltaTor_Mvc_Resources.PleaseTryAgain);
                    return defaultAction();
                }
                return HandleSignInStatusResult(signInResult, returnUrl, rememberMe, defaultAction);
            }

            return defaultAction();
        }

        /// <summary>
        /// Same selection logic as TwoFactorSelect, but for the "EnrollTwoFactor" stage. A single
        /// provider skips ahead to EnrollTwoFactor, and several are listed with the shared
        /// TwoFactorSelect view.
        /// </summary>
        [PermitPartiallyVerified("EnrollTwoFactor")]
        [OverrideableRoute("Enroll")]
        public ActionResult EnrollTwoFactorSelect(string returnUrl, bool rememberMe)
        {
            ViewBag.ReturnUrl = returnUrl;
            ViewBag.RememberMe = rememberMe;
            ViewBag.Enrolling = true;

            var providers = User.FindAllClaims("BeltaTor.TwoFactorProvider").Select(x => x.Value).ToList();
            if (providers.Count == 0)
            {
                AlertMessenger.Error(BeltaTor_Mvc_Resources.TwoFactorRequired, BeltaTor_Mvc_Resources.TwoFactorNotConfig);
                return RedirectToSignIn(returnUrl);
            }
            if (providers.Count == 1)
            {
                return RedirectToAction("EnrollTwoFactor", "Account", new { area = "", ReturnUrl = returnUrl, RememberMe = rememberMe, Provider = providers.Single() });
            }

            return View("TwoFactorSelect",
                TwoFactorProviders.Where(x => providers.Contains(x.Identifier)).Select(VMTwoFactorProvider.FromModel).OrderBy(x => x.Name).ToList());
        }

        /// <summary>
        /// Sends a code with the chosen provider, then hands off to the named route built from the
        /// provider id. For example, provider "sms" gives route "TwoFactor/Enroll/sms". That route
        /// must exist under that exact name.
        /// </summary>
        [PermitPartiallyVerified("EnrollTwoFactor")]
        [OverrideableRoute("Enroll/{provider}")]
        public ActionResult EnrollTwoFactor(string provider, string returnUrl, bool rememberMe)
        {
            ViewBag.ReturnUrl = returnUrl;
            ViewBag.RememberMe = rememberMe;
            var twoFactorProviderList = DependencyResolver.Current.GetService<ITwoFactorProviderList>();
            twoFactorProviderList[provider].SendNotification(User.GetUserId().Value);
            return RedirectToRoute("TwoFactor/Enroll/" + provider, new { ReturnUrl = returnUrl, RememberMe = rememberMe });
        }

        [PermitPartiallyVerified("PasswordChange")]
        [OverrideableRoute("Password/New")]
        public ActionResult ChangePasswordRequired(string returnUrl, bool rememberMe)
        {
            ViewBag.ReturnUrl = returnUrl;
            ViewBag.RememberMe = rememberMe;
            return View(new VMSignIn_ChangePassword());
        }

        [PermitPartiallyVerified("PasswordChange", Order = 1)]
        [ValidateAntiForgeryToken(Order = 2)]
        [HttpPost]
        [OverrideableRoute("Password/New")]
        public ActionResult ChangePasswordRequired(VMSignIn_ChangePassword vm, string returnUrl, bool rememberMe)
        {
            return HandleIdentityAction(() =>
            {
                string signInResult;
                // This scope is built without a repository source, and the user is loaded with
                // Single. SetPassword needs no old password because reaching this action already
                // required the PasswordChange stage. Signing in again inside the scope, with the
                // original rememberMe, replaces the partial sign-in. The resulting status is only
                // routed after the scope has committed.
                using (var scope = new TransactionDataScope())
                {
                    var user = scope.Repository.Single<IUser>(User.GetUserId());
                    UserManager.SetPassword(user, vm.Password);
                    signInResult = SignInManager.SignIn(user, rememberMe);

                    AlertMessenger.Success(BeltaTor_Mvc_Resources.PasswordChanged);

                    scope.FlushAndComplete();
                }
                return HandleSignInStatusResult(signInResult, returnUrl, rememberMe);
            }, () =>
            {
                // The passwords are cleared from both the model and ModelState so they are not
                // sent back in the re-rendered form. ViewBag values are set again because they do
                // not survive the POST.
                ViewBag.ReturnUrl = returnUrl;
                ViewBag.RememberMe = rememberMe;
                vm.Password = null;
                vm.ConfirmPassword = null;
                ModelState["Password"].Value = new ValueProviderResult(null, null, CultureInfo.CurrentUICulture);
                ModelState["ConfirmPassword"].Value = new ValueProviderResult(null, null, CultureInfo.CurrentUICulture);
                return View(vm);
            });
        }

        #endregion

        #region "Password Management"

        [HttpGet]
        [OverrideableRoute("ForgotPassword")]
        [PermitAllUsers]
        public ActionResult ForgotPassword(string returnUrl)
        {
            ViewBag.ReturnUrl = returnUrl;

            return View();
        }

        [PermitAllUsers]
        [ValidateAntiForgeryToken]
        [HttpPost]
        [OverrideableRoute("ForgotPassword")]
        public ActionResult ForgotPassword(VMAccount_ForgotPasswordRequest vm, string returnUrl)
        {
            // Once the service call completes, the user is sent to sign-in with a "check your
            // email" message. On failure the form is shown again without the posted model.
            return HandleIdentityAction(() =>
            {
                PasswordResetService.SendNotification(vm.Email);
                AlertMessenger.Success(BeltaTor_Mvc_Resources.PasswordReset, BeltaTor_Mvc_Resources.CheckEmail);
                return RedirectToSignIn(returnUrl);
            }, () =>
            {
                ViewBag.ReturnUrl = returnUrl;

                return View();
            });
        }

        /// <summary>
        /// Builds the reset form from the user id and token in the emailed link. Only the POST
        /// checks the token.
        /// </summary>
        [HttpGet]
        [PermitAllUsers]
        [OverrideableRoute("Password/Reset")]
        public ActionResult ResetPassword(Guid id, string token)
        {
            var vm = new VMAccount_ResetPassword() { Id = id, Token = token };

            return View(vm);
        }

        [HttpPost]
        [OverrideableRoute("Password/Reset")]
        [PermitAllUsers]
        [ValidateAntiForgeryToken]
        public ActionResult ResetPassword(VMAccount_ResetPassword vm)
        {
            return HandleIdentityAction(() =>
            {
                // The user is not signed in here. After a successful reset they go to the sign-in
                // page with no returnUrl.
                PasswordResetService.ResetPassword(vm.Id, vm.Token, vm.Password);
                return RedirectToSignIn(null);
            }, () =>
            {
                vm.Password = null;
                vm.ConfirmPassword = null;
                ModelState["Password"].Value = new ValueProviderResult(null, null, CultureInfo.CurrentUICulture);
                ModelState["ConfirmPassword"].Value = new ValueProviderResult(null, null, CultureInfo.CurrentUICulture);
                return View(vm);
            });
        }

        [PermitAuthenticatedUsers(OverrideRequiredAuthorizationPermissions = true)]
        [OverrideableRoute("Password/Change")]
        public ActionResult ChangePassword()
        {
            var vm = new VMAccount_ChangePassword();

            // While the admin warning is needed, the old-password field is prefilled with "admin".
            if (MvcConfiguration.AdminWarningNeeded())
            {
                vm.OldPassword = "admin";
                vm.AdminWarning = true;
            }

            return View(vm);
        }

        [HttpPost]
        [OverrideableRoute("Password/Change")]
        [ValidateAntiForgeryToken]
        [PermitAuthenticatedUsers(OverrideRequiredAuthorizationPermissions = true)]
        public ActionResult ChangePassword(VMAccount_ChangePassword vm)
        {
            return HandleIdentityAction(() =>
            {
                string signInResult;
                using (var scope = new TransactionDataScope())
                {
                    // If the signed-in user's record no longer exists, the user is sent to sign-in
                    // instead of throwing.
                    var user = scope.Repository.SingleOrDefault<IUser>(User.GetUserId());
                    if (user == null)
                    {
                        return RedirectToSignIn(null);
                    }

                    UserManager.ChangePassword(user, vm.OldPassword, vm.Password);
                    // Signing in again refreshes the cookie after the change. Persistence follows
                    // the current BeltaTor.RememberUser claim, which is compared with
                    // true.ToString(), that is "True".
                    signInResult = SignInManager.SignIn(user, User.HasClaim("BeltaTor.RememberUser", true.ToString()));

                    AlertMessenger.Success(BeltaTor_Mvc_Resources.PasswordChanged);

                    scope.FlushAndComplete();
                }

                // The account page URL is passed as returnUrl. Under the admin warning this is not
                // empty or "/", so HandleSignInSuccessResult goes to Detail instead of sending the
                // user back to ChangePassword.
                return HandleSignInStatusResult(signInResult, Url.Action("Detail", "Account", new { area = "" }), false);
            }, () =>
            {
                // Under the admin warning, the prefilled old password is kept for the retry.
                // Otherwise it is cleared like the new passwords.
                if (MvcConfiguration.AdminWarningNeeded())
                {
                    vm.AdminWarning = true;
                }
                else
                {
                    vm.OldPassword = null;
                    ModelState["OldPassword"].Value = new ValueProviderResult(null, null, CultureInfo.CurrentUICulture);
                }
                vm.Password = null;
                vm.ConfirmPassword = null;
                ModelState["Password"].Value = new ValueProviderResult(null, null, CultureInfo.CurrentUICulture);
                ModelState["ConfirmPassword"].Value = new ValueProviderResult(null, null, CultureInfo.CurrentUICulture);
                return View(vm);
            });
        }

        [PermitAuthenticatedUsers(OverrideRequiredAuthorizationPermissions = true)]
        [OverrideableRoute("Password/Set")]
        public ActionResult SetPassword()
        {
            var vm = new VMAccount_SetPassword();

            return View(vm);
        }

        [OverrideableRoute("Password/Set")]
        [PermitAuthenticatedUsers(OverrideRequiredAuthorizationPermissions = true)]
        [ValidateAntiForgeryToken]
        [HttpPost]
        public ActionResult SetPassword(VMAccount_SetPassword vm)
        {
            // Same flow as ChangePassword, but no old password is checked. It sets a new one for
            // the current user, signs in again keeping the remember claim, and lands on the
            // account page with a "password set" alert.
            return HandleIdentityAction(() =>
            {
                string signInResult;
                using (var scope = new TransactionDataScope())
                {
                    var user = scope.Repository.SingleOrDefault<IUser>(User.GetUserId());
                    if (user == null)
                    {
                        return RedirectToSignIn(null);
                    }

                    UserManager.SetPassword(user, vm.Password);
                    signInResult = SignInManager.SignIn(user, User.HasClaim("BeltaTor.RememberUser", true.ToString()));

                    AlertMessenger.Success(BeltaTor_Mvc_Resources.PasswordSet);
                    scope.FlushAndComplete();
                }

                return HandleSignInStatusResult(signInResult, Url.Action("Detail", "Account", new { area = "" }), false);
            }, () =>
            {
                vm.Password = null;
                vm.ConfirmPassword = null;
                ModelState["Password"].Value = new ValueProviderResult(null, null, CultureInfo.CurrentUICulture);
                ModelState["ConfirmPassword"].Value = new ValueProviderResult(null, null, CultureInfo.CurrentUICulture);
                return View(vm);
            });
        }

        #endregion
    }
}
