/*
 * Serves the self-service pages where a reset user keeps their challenge answers, contact details
 * and two-factor devices up to date, and the administrator endpoints that list, import, set
 * passwords for, delete and directory-sync reset users. Most actions read or write through the
 * self-serve reset business layer, using CurrentDataContext and its ActiveUserId, and report the
 * outcome through AlertMessenger before they redirect or render a view. Ajax endpoints run their
 * work inside HandleIdentityAction, which turns identity exceptions into ModelState errors, and
 * answer with AjaxAlert, which turns those errors into alerts returned as JSON. The Google
 * Authenticator and YubiKey actions share one pattern: open a data scope, resolve the applied user
 * policy and the provider's policy and account configurations, set the new account configuration
 * on the user, and call FlushAndComplete only once the change is accepted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BelriZo.Business;
using BelriZo.Business.Data;
using BelriZo.Business.SelfServePasswordReset;
using BelriZo.Configuration;
using BelriZo.Localization;
using Kendo.Mvc;
using Kendo.Mvc.UI;
using MelveTec;
using Pleasant.Extensions;
using BeltaTor;
using BeltaTor.DirectoryServices;
using BeltaTor.Mvc.Attributes;
using BeltaTor.Mvc.Controllers;
using BeltaTor.Mvc.Localization;
using BeltaTor.Mvc.Models.Account;
using BeltaTor.Mvc.Models.Directory;
using BeltaTor.Mvc.Models.TwoFactor;
using BeltaTor.Mvc.Models.TwoFactor.Google;
using BeltaTor.Mvc.Models.User;
using BeltaTor.TwoFactor;
using BeltaTor.TwoFactor.Google;
using BeltaTor.Mvc.Models.TwoFactor.YubiKey;
using BeltaTor.Security;
using BelriZo.Website.Filters;
using BelriZo.Website.Models;
using Pleasant.Web.Mvc.AlertMessenger;
using Pleasant.Web.Mvc.Attributes;
using Kendo.Mvc.Extensions;
using Question = BelriZo.Business.Question;

namespace BelriZo.Website.Controllers
{
    public class ResetUserController : BelriZoControllerBase
    {
        /// <summary>
        /// Held as the concrete directory manager type because ImportResetUsers and SyncResetUser
        /// call members that only this type provides.
        /// </summary>
        private readonly BelriZoDirectoryManager _pmdm;
        /// <summary>
        /// Business layer for reset users: challenge policies, questions, answers, enrollment
        /// status, two-factor provider status, and user create, update and delete.
        /// </summary>
        private readonly ISelfServeResetBusinessLayer _ssrbl;
        private readonly IIdentityConfigurationSource _iics;
        /// <summary>
        /// Provider list handed to the business layer so Index can report the status of each
        /// two-factor provider for the reset user.
        /// </summary>
        private readonly ITwoFactorProviderList _tfl;
        /// <summary>
        /// Used only to sign the user out when no challenge policy applies to them.
        /// </summary>
        private readonly ISignInManager _sim;
        private readonly IEmailVerificationService _evs;

        /// <summary>
        /// Each read calls Build on the configuration source, so every action that reads this
        /// property more than once gets a separately built configuration.
        /// </summary>
        private IIdentityConfiguration IdentityConfiguration
        {
            get { return _iics.Build(); }
        }

        /// <summary>
        /// Dependencies come from the container. The directory manager must be a
        /// BelriZoDirectoryManager, so a mismatched registration fails when the controller is
        /// created rather than later during an import or sync.
        /// </summary>
        public ResetUserController(IDirectoryManager directoryManager, ISelfServeResetBusinessLayer ssrbl, IIdentityConfigurationSource iics, ITwoFactorProviderList tfl, ISignInManager sim, IEmailVerificationService evs)
        {
            // The as cast yields null for both a null argument and a wrong type, so the single
            // check below covers both cases.
            BelriZoDirectoryManager dm = directoryManager as BelriZoDirectoryManager;

            if (dm == null)
            {
                throw new Exception("Null or incorrectly typed directory manager");
            }

            _pmdm = dm;
            _ssrbl = ssrbl;
            _iics = iics;
            _tfl = tfl;
            _sim = sim;
            _evs = evs;
        }

        #region Default Actions

        // GET: Users/ResetUser
        [PermitResetUsers]
        public ActionResult Index()
        {
            // Loads the reset user behind the current session's ActiveUserId, which the
            // PermitResetUsers filter is expected to have set up.
            var user = _ssrbl.GetResetUser(CurrentDataContext, CurrentDataContext.ActiveUserId);

            // Check challenge policy exists
            var cpolicy = _ssrbl.ReadChallengePolicyForUser(CurrentDataContext, user.Id);

            // Without a challenge policy the user has no questions to enroll in, so they are
            // signed out and sent home rather than shown an empty enrollment page.
            if (cpolicy == null)
            {
                AlertMessenger.Error(BelriZo_Website_Resources.ResetUserNoChallengePolicyError);
                _sim.SignOut();

                return RedirectToAction("Index", "Home");
            }

            // The view model joins the user's contact fields, the policy's questions, an empty
            // answer map for the form to fill, the policy's minimum answer count and one status
            // entry per two-factor provider.
            VMResetUserAccount vm = new VMResetUserAccount
                {
                    Username = user.UserName,
                    DisplayName = user.DisplayName,
                    Email = user.Email,
                    EmailConfirmed = user.Info.EmailConfirmed,
                    Phone = user.Phone,

                    Questions = _ssrbl.ReadQuestionsForChallengePolicy(CurrentDataContext, _ssrbl.ReadChallengePolicyForUser(CurrentDataContext, CurrentDataContext.ActiveUserId).Id),
                    Answers = new Dictionary<string, string>(),

                    MinToEnroll = cpolicy.MinToEnroll,

                    Providers = _ssrbl.GetTwoFactorProvidersForResetUser(CurrentDataContext, user.Id, _tfl).Select(VMTwoFactorProviderStatus.FromModel)
                };
            // Tells the shared views to render in reset-user mode.
            ViewBag.Reset = true;

            return View(vm);
        }

        /// <summary>
        /// Shows the contact-details form. The edit flags come from the global default reset policy
        /// in UserOptions, not from a policy specific to this user.
        /// </summary>
        [PermitResetUsers]
        public ActionResult EditDetails()
        {
            // Opens a data scope for the duration of the user read.
            using (new DataScope())
            {
                var user = _ssrbl.GetResetUser(CurrentDataContext, CurrentDataContext.ActiveUserId);

                var defaultresetpolicy = UserOptions.GetInstance().DefaultResetPolicy;
                VMResetUserAccountDetails vm = new VMResetUserAccountDetails
                    {
                        Username = user.UserName,
                        DisplayName = user.DisplayName,
                        Email = user.Email,
                        Phone = user.Phone,

                        CanEditDisplayName = defaultresetpolicy.CanModifyDisplayName,
                        CanEditEmail = defaultresetpolicy.CanModifyEmailAddress,
                        CanEditPhone = defaultresetpolicy.CanModifyPhone
                    };

                ViewBag.Reset = true;

                return View(vm);
            }
        }

        /// <summary>
        /// PermitResetUsers has the lower Order, so the reset-user check runs before the
        /// anti-forgery token check.
        /// </summary>
        [PermitResetUsers(Order = 1)]
        [HttpPost]
        [ValidateAntiForgeryToken(Order = 2)]
        public ActionResult Update(VMResetUserAccount user)
        {
            // A model that fails binding or validation gets a generic error and a redirect back to
            // the enrollment page.
            if (!ModelState.IsValid)
            {
                AlertMessenger.Error("Invalid data.");
                return RedirectToAction("Index");
            }

            // The policy is read again here instead of being posted back, so MinToEnroll comes
            // from stored data and not from the form.
            var cpolicy = _ssrbl.ReadChallengePolicyForUser(CurrentDataContext, CurrentDataContext.ActiveUserId);

            // Blank answers are dropped before counting. For example, with MinToEnroll 3 and
            // answers {q1:"blue", q2:"", q3:"Paris"}, two answers remain and the check below fails
            // with the values 3 and 2.
            Dictionary<string, string> answers = user.Answers.Where(x => x.Value != "").ToDictionary(q => q.Key, q => q.Value);

            // Only the number of non-blank answers is checked against the policy minimum. Having
            // more answers than the minimum is allowed.
            if (answers.Count < cpolicy.MinToEnroll)
            {
                AlertMessenger.Error(string.Format(BelriZo_Website_Resources.AnswersNotEnoughAnsweredError, cpolicy.MinToEnroll, answers.Count));
                return RedirectToAction("Index");
            }

            // Answers are validated and saved one at a time, so a parsing error on a later entry
            // stops the loop after earlier answers have already been passed to SetAnswer.
            foreach (KeyValuePair<string, string> answer in answers)
            {
                Guid questionId;
                // Form keys are question ids written as Guid strings. A key that does not parse
                // aborts the whole update.
                if (!Guid.TryParse(answer.Key, out questionId))
                {
                    AlertMessenger.Error(BelriZo_Website_Resources.AnswersParsingError);
                    return RedirectToAction("Index");
                }

                Question question = _ssrbl.ReadQuestion(CurrentDataContext, questionId);
                Answer newAnswer;

                // Image questions post the Guid of the chosen image, so the answer is stored as a
                // choice id with empty text. Every other question type stores the posted text with
                // Guid.Empty as the choice.
                if (question.QuestionType == QuestionTypeEnum.Image)
                {
                    Guid choiceId;
                    if (!Guid.TryParse(answer.Value, out choiceId))
                    {
                        AlertMessenger.Error(BelriZo_Website_Resources.AnswersParsingError);
                        return RedirectToAction("Index");
                    }

                    newAnswer = new Answer(CurrentDataContext.ActiveUserId, questionId, string.Empty, choiceId);
                }
                else
                {
                    newAnswer = new Answer(CurrentDataContext.ActiveUserId, questionId, answer.Value, Guid.Empty);
                }

                // SetAnswer receives a new Answer for the active user and question on each pass.
                _ssrbl.SetAnswer(CurrentDataContext, newAnswer);
            }

            // The alert is queued before the redirect, so it is shown on the UpdateSuccess page.
            AlertMessenger.Send(BelriZo_Website_Resources.SuccessfullySaved, "Reset user updated.", AlertMessageType.Success, false, false);

            return RedirectToAction("UpdateSuccess");
        }

        /// <summary>
        /// Saves display name, email and phone for the active reset user. An invalid model is
        /// rejected before any write.
        /// </summary>
        [PermitResetUsers(Order = 1)]
        [HttpPost]
        [ValidateAntiForgeryToken(Order = 2)]
        public ActionResult EditDetails(VMResetUserAccountDetails vm)
        {
            if(!ModelState.IsValid)
            {
                AlertMessenger.Error("Invalid data.");
                return RedirectToAction("Index");
            }

            // All three posted values go to UpdateResetUser together, whatever the CanEdit flags
            // were on the form.
            _ssrbl.UpdateResetUser(CurrentDataContext, CurrentDataContext.ActiveUserId, vm.DisplayName, vm.Email,
                                   vm.Phone);

            AlertMessenger.Success(BelriZo_Website_Resources.SuccessfullySaved);

            return RedirectToAction("Index");
        }

        /// <summary>
        /// Landing page after a successful answer update. It renders a view with no model.
        /// </summary>
        [PermitResetUsers]
        public ActionResult UpdateSuccess()
        {
            return View();
        }

        /// <summary>
        /// Only queues a success alert and returns to Index. Nothing is read from the request.
        /// </summary>
        [PermitResetUsers]
        [HttpPost]
        public ActionResult UpdateLanguage()
        {
            AlertMessenger.Success(BelriZo_Website_Resources.RestUserLanguageUpdated);
            return RedirectToAction("Index");
        }


        #region Multi-Directory User Management


        /// <summary>
        /// Grid data source for administrators, guarded by a permission id.
        /// </summary>
        [Permission("0B6AC5BF-885A-4190-BFE5-DB32D4F929A3")]
        [HttpPost]
        public virtual ActionResult Read([DataSourceRequest]DataSourceRequest request, GridCommand command = null)
        {
            // Fetches every reset user, then builds one grid row per user.
            IList<IResetUser> users = _ssrbl.GetResetUsers(CurrentDataContext);

            List<VMResetUser_Grid> modelCollection = new List<VMResetUser_Grid>();
            foreach (IResetUser user in users)
            {
                // Enrollment status is looked up with a separate business-layer call for each row,
                // so the number of calls grows with the number of reset users.
                modelCollection.Add(new VMResetUser_Grid
                {
                    DisplayName = user.DisplayName,
                    Email = user.Email,
                    Phone = user.Phone,
                    Enrolled = _ssrbl.VerifyUserEnrollmentStatus(CurrentDataContext, user.Id).Enrolled,
                    Id = user.Id,
                    UserName = user.UserName
                });

            }
            // Kendo's ToDataSourceResult applies the grid request's paging, sorting and filtering
            // to the in-memory list. AllowGet lets the grid fetch with GET as well as POST.
            return Json(modelCollection.ToDataSourceResult(request), JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Page that hosts the reset-user grid. It uses the same permission as Read.
        /// </summary>
        [Permission("0B6AC5BF-885A-4190-BFE5-DB32D4F929A3")]
        public ActionResult Manage()
        {
            return View();
        }

        /// <summary>
        /// Imports the selected directory entries as reset users and answers with JSON alerts
        /// rather than a redirect.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [Permission("A62EE459-4C61-405A-93A8-A5A127C47DFD")]
        public ActionResult ImportResetUsers(VMDirectory_ImportRequest request)
        {
            // A blank user name means no credentials object is built and null is passed to the
            // import. Otherwise the posted user name and password are wrapped together.
            DirectoryCredentials cred = string.IsNullOrWhiteSpace(request.UserName) ? null : new DirectoryCredentials(request.UserName, request.Password);
            List<AlertMessage> alerts = new List<AlertMessage>();

            try
            {
                IEnumerable<DirectoryImportUserResult> result = _pmdm.ImportResetUsers(request.Id, cred, request.UniqueDirectoryIds);

                // One summary alert reports how many entries succeeded. For example, 5 results
                // with 3 successes give one success alert for 3 records and two error alerts.
                int importCount = result.Count(x => x.Succeeded);
                if (importCount > 0)
                {
                    alerts.Add(new AlertMessage(string.Format(BeltaTor_Mvc_Resources.RecordsImported, importCount), null, AlertMessageType.Success));
                }

                // Each failed entry gets its own error alert whose title carries the directory id
                // that failed and whose body carries the error text.
                alerts.AddRange(result.Where(x => !x.Succeeded).Select(result1 => new AlertMessage(result1.Error.ToString(), string.Format(BeltaTor_Mvc_Resources.FailedToImport, result1.UniqueDirectoryId), AlertMessageType.Error, false, true)));
            }
            catch (IdentityOperationException e)
            {
                // An identity operation failure for the whole import becomes a single alert. Other
                // exception types are not caught here.
                alerts.Add(new AlertMessage(e.Message));
            }

            return Json(new { messages = alerts });
        }

        /// <summary>
        /// Sets a reset user's password by id. Both the success and the error path answer through
        /// AjaxAlert, so the client always gets the JSON alert shape.
        /// </summary>
        [Permission("0B6AC5BF-885A-4190-BFE5-DB32D4F929A3")]
        [ValidateAntiForgeryToken]
        [HttpPost]
        public JsonResult SetPassword(VMUser_SetPassword vm)
        {

            // The cast holds because both delegates return the JsonResult built by AjaxAlert.
            return (JsonResult)HandleIdentityAction(
                () =>
                {
                    // No current password, no logged in user required
                    string updatedUserIdentifier = _ssrbl.SetPasswordForResetUser(CurrentDataContext, vm.Id, vm.Password);
                    // The message uses the identifier that SetPasswordForResetUser returns, not
                    // the posted id.
                    AlertMessenger.Success(string.Format(BeltaTor_Mvc_Resources.PasswordHasBeenChanged, updatedUserIdentifier));


                    return AjaxAlert();
                },
                () =>
                {
                    return AjaxAlert();
                });

        }

        /// <summary>
        /// Deletes a reset user by id. On success the data payload carries Message "Refresh" so the
        /// client knows to reload its list.
        /// </summary>
        [Permission("0B6AC5BF-885A-4190-BFE5-DB32D4F929A3")]
        [ValidateAntiForgeryToken]
        [HttpPost]
        public JsonResult Delete(Guid id)
        {

            return (JsonResult)HandleIdentityAction(
                () =>
                {
                    _ssrbl.DeleteResetUser(CurrentDataContext, id);
                    return AjaxAlert(new { Message = "Refresh" });
                },
                () =>
                {
                    return AjaxAlert();
                });
        }

        /// <summary>
        /// Sends an email confirmation notice for the active reset user. It accepts any HTTP method
        /// and uses its checks to tell a first visit from a submission.
        /// </summary>
        [PermitResetUsers]
        public ActionResult SendResetUserConfirmEmail(VMAccount_SendEmailConfirm vm, string returnUrl)
        {
            ViewBag.ReturnUrl = returnUrl;

            // On an anonymous GET the form is being opened for the first time, so binding errors
            // are cleared and the blank form shows no validation messages.
            if (Request.HttpMethod == "GET" && !User.Identity.IsAuthenticated)
            {
                ModelState.Clear();
            }

            // With no email posted, the form is rendered instead of sending anything.
            if (string.IsNullOrEmpty(vm.Email))
            {
                return View(vm);
            }

            // The posted email only decides whether a notification is sent at all. The recipient
            // is the reset user looked up by ActiveUserId.
            return HandleIdentityAction(() =>
            {
                using (new ReadTransactionDataScope(RepoSource.New<IResetUser>()))
                {
                    var resetUser = _ssrbl.GetResetUser(CurrentDataContext, CurrentDataContext.ActiveUserId);

                    // When no reset user is found, no notification goes out, yet the same
                    // confirmation alert and redirect still follow.
                    if (resetUser != null)
                    {
                        _evs.SendNotification(resetUser.Id, null);
                    }

                    AlertMessenger.Info(BeltaTor_Mvc_Resources.ConfirmEmailSent,
                        BeltaTor_Mvc_Resources.EmailConfirm);
                    return RedirectToAction("Index", "ResetUser", new {returnUrl = ""});
                }
            },
            () =>
            {
                // On failure a POST re-renders the form with its ModelState errors, while any
                // other method goes back to the enrollment page.
                if (Request.HttpMethod != "POST")
                {
                    return RedirectToAction("Index", "ResetUser", new {returnUrl = ""});
                }

                return View(vm);
            });
        }

        #endregion
        #endregion

        #region Helpers
        /// <summary>
        /// Runs action only when ModelState is already valid and otherwise returns onError.
        /// Identity exceptions are copied into ModelState so onError, often AjaxAlert, can report
        /// them. Exceptions of any other type propagate.
        /// </summary>
        [NonAction]
        protected ActionResult HandleIdentityAction(Func<ActionResult> action, Func<ActionResult> onError)
        {
            // Both delegates are required, because every exit from the method calls one of them.
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            if (onError == null)
            {
                throw new ArgumentNullException("onError");
            }

            try
            {
                // An invalid ModelState skips action and falls through to onError below, with the
                // existing binding errors left in place.
                if (ModelState.IsValid)
                {
                    return action();
                }
            }
            catch (IdentityOperationException e)
            {
                // An operation exception becomes one error keyed by the exception's Source, and
                // onError is returned right away.
                ModelState.AddModelError(e.Source, e.Message);
                return onError();
            }
            catch (IdentityValidationException e)
            {
                // A validation exception adds one error per message, keyed by its property name,
                // and then falls through to the onError call after the try block.
                foreach (IdentityValidationMessage result in e.ValidationErrors)
                {
                    ModelState.AddModelError(result.PropertyName, result.ErrorMessage);
                }
            }

            return onError();
        }


        /// <summary>
        /// Turns every ModelState entry that has errors into an error alert. It then returns JSON
        /// holding the optional data object and all alerts queued for this request, including those
        /// queued earlier by the action.
        /// </summary>
        [NonAction]
        protected JsonResult AjaxAlert(object data = null)
        {
            // Report any validation errors that are reported

            var modelErrors = ModelState.Select(x => new { x.Key, x.Value.Errors }).Where(x => x.Errors.Any());
            // Each key becomes one alert, with its messages joined by spaces. For example, key
            // Password with errors "Too short" and "Needs a digit" gives one alert whose text is
            // "Too short Needs a digit".
            foreach (var error in modelErrors)
            {
                AlertMessenger.Error(error.Key, string.Join(" ", error.Errors.Select(x => x.ErrorMessage)));
            }

            // The alerts are taken from the messenger here and returned in the JSON body, so they
            // reach the Ajax caller instead of a later page.
            return Json(new { data, alerts = HttpContext.MvcAlertMessenger().RetrieveMessages() });
        }
        #endregion



        #region 2FA

        #region Radius

        /// <summary>
        /// RADIUS has nothing to set up per account, so this only posts an informational alert and
        /// returns to the enrollment page.
        /// </summary>
        [Route("~/ResetUser/radius")]
        [PermitResetUsers]
        public ActionResult RadiusAccountConfigure()
        {
            AlertMessenger.Info(string.Format(BeltaTor_TwoFactor_Radius_Mvc_Resources.NoConfigurationRequired, BeltaTor.Localization.BeltaTor_TwoFactor_Radius_Resources.Name));
            return RedirectToAction("Index", "ResetUser");
        }
        
        #endregion
        #region Google

        /// <summary>
        /// Shows the Google Authenticator page for the current user. Any exception is turned into
        /// an error alert and a redirect to Index.
        /// </summary>
        [PermitResetUsers]
        [Route("~/ResetUser/google-authenticator")]
        public ActionResult GoogleAccountConfigure()
        {
            try
            {
                ViewBag.Reset = true;
                // Inside the data scope the applied user policy supplies the provider's policy
                // configuration, and the stored account configuration is looked up by the provider
                // identifier.
                using (new DataScope())
                {
                    GoogleAuthenticator autho = new GoogleAuthenticator();
                    IUserPolicy policy = CurrentDataContext.CurrentUser.GetAppliedUserPolicy(IdentityConfiguration);

                    GoogleAuthenticatorPolicyConfiguration policyConfig = policy.GetTwoFactorConfiguration<GoogleAuthenticatorPolicyConfiguration>(autho.Identifier);

                    GoogleAuthenticatorAccountConfiguration accountConfig = CurrentDataContext.CurrentUser.GetTwoFactorConfiguration<GoogleAuthenticatorAccountConfiguration>(autho.Identifier);

                    // If the account doesn't have an existing configuration
                    if (accountConfig == null)
                    {
                        // Start a brand new adventure
                        accountConfig = policyConfig.Create(null);

                        // A user with no stored configuration gets a freshly created key shown on
                        // the initialize view. Nothing is saved here; the POST action stores the
                        // secret once a token has been verified.
                        return View("~/Areas/Users/Views/GoogleAuthenticator/AccountInitialize.cshtml", VMGoogleAuthenticator_Account.FromConfigurations(autho, policyConfig, accountConfig));
                    }
                    // A user who already has a configuration sees the configure view built from
                    // the stored account configuration.
                    VMGoogleAuthenticator_Account vm = VMGoogleAuthenticator_Account.FromConfigurations(new GoogleAuthenticator(), policyConfig, accountConfig);
                    return View("~/Areas/Users/Views/GoogleAuthenticator/AccountConfigure.cshtml", vm);
                }
            }
            catch (Exception e)
            {
                AlertMessenger.Error(e.Message);
                return RedirectToAction("Index", "ResetUser");
            }
        }

        /// <summary>
        /// Stores the posted secret as the user's Google configuration, but commits only if the
        /// posted token verifies against it.
        /// </summary>
        [HttpPost]
        [PermitResetUsers(Order = 1)]
        [Route("~/ResetUser/google-authenticator")]
        [ValidateAntiForgeryToken(Order = 2)]
        public ActionResult GoogleAccountConfigure(VMGoogleAuthenticator_Account vm)
        {
            using (var scope = new TransactionDataScope(RepoSource.Inherit<IUser>()))
            {
                GoogleAuthenticator autho = new GoogleAuthenticator();
                IUser user = CurrentDataContext.CurrentUser;
                IUserPolicy policy = user.GetAppliedUserPolicy(IdentityConfiguration);
                GoogleAuthenticatorPolicyConfiguration policyConfig = policy.GetTwoFactorConfiguration<GoogleAuthenticatorPolicyConfiguration>(autho.Identifier);
                // The configuration must be set on the user before Verify, because Verify reads it
                // from the user object.
                user.SetTwoFactorConfiguration(policyConfig.Create(vm.Secret));

                // Verify the token
                if (!autho.Verify(user, policy, vm.Token))
                {
                    AlertMessenger.Error(autho.Name + " configuration failed.", "Please try again");
                    return RedirectToAction("GoogleAccountConfigure");
                }

                // The new configuration is committed only after the token has been verified.
                scope.FlushAndComplete();
                AlertMessenger.Success(autho.Name + " configured.");

                return RedirectToAction("Index");
            }
        }

        /// <summary>
        /// Resolves the signed-in principal to an IUser. A matching reset user record is converted
        /// with CopyToUser; otherwise the IUserLocator from the OWIN dependency resolver looks the
        /// user up.
        /// </summary>
        protected IUser GetActiveUser(DataRepository repo)
        {
            // Without a principal there is no id to look up, so an identity operation error is
            // raised.
            if (User == null)
            {
                throw new IdentityOperationException("No user principal");
            }

            // May need to upgrade an external directory user
            var ru = repo.SingleOrDefault<IResetUser>(User.GetUserId());

            if (ru != null)
            {
                return ru.CopyToUser();
            }
            else
            {
                // Reached when the principal has no reset user record. The locator is resolved on
                // each call from the OWIN context.
                return HttpContext.GetOwinContext().GetDependencyResolver().GetInstance<IUserLocator<IUser>>().GetUser(repo, User, false);
            }
        }

        /// <summary>
        /// Enrollment during sign-in is reachable by partially verified users. It works on the user
        /// found by GetActiveUser rather than CurrentDataContext.CurrentUser.
        /// </summary>
        [PermitPartiallyVerifiedAttribute("EnrollTwoFactor")]
        [Route("~/Enroll/google-authenticator")]
        [HttpGet]
        public ActionResult GoogleAccountEnroll(string returnUrl, bool rememberMe, bool retry = false)
        {
            // The scope is read-only: this GET only prepares a key for display and saves nothing.
            using (var scope = new ReadTransactionDataScope(RepoSource.Inherit<IUser>()))
            {
                GoogleAuthenticator autho = new GoogleAuthenticator();
                IUser user = GetActiveUser(scope.Repository);
                IUserPolicy policy = user.GetAppliedUserPolicy(IdentityConfiguration);
                GoogleAuthenticatorPolicyConfiguration policyConfig = policy.GetTwoFactorConfiguration<GoogleAuthenticatorPolicyConfiguration>(autho.Identifier);
                GoogleAuthenticatorAccountConfiguration accountConfig = user.GetTwoFactorConfiguration<GoogleAuthenticatorAccountConfiguration>(autho.Identifier);

                // Short circuit and redirect them out
                if (accountConfig != null && !accountConfig.Disabled && !retry)
                {
                    AlertMessenger.Error(BeltaTor_TwoFactor_Google_Mvc_Resources.AlreadyEnrolled);
                    return RedirectToAction("SignIn", "Account", new { returnUrl = "" });
                }

                // Create a new key for them
                if (!retry || accountConfig == null)
                {
                    accountConfig = policyConfig.Create(null);
                }

                // Sign-in context is carried through ViewBag so the view can post it back to the
                // POST action.
                ViewBag.ReturnUrl = returnUrl;
                ViewBag.RememberMe = rememberMe;
                ViewBag.Enrolling = true;

                return View("~/Areas/Users/Views/GoogleAuthenticator/AccountInitialize.cshtml", VMGoogleAuthenticator_Account.FromConfigurations(autho, policyConfig, accountConfig));
            }
        }

        /// <summary>
        /// Completes enrollment during sign-in: stores the posted secret, verifies the token,
        /// commits, and sends the user on to finish signing in.
        /// </summary>
        [HttpPost]
        [PermitPartiallyVerifiedAttribute("EnrollTwoFactor", Order = 1)]
        [Route("~/Enroll/google-authenticator")]
        [ValidateAntiForgeryToken(Order = 2)]
        public ActionResult GoogleAccountEnroll(VMGoogleAuthenticator_Account vm, string returnUrl, bool rememberMe)
        {
            using (var scope = new TransactionDataScope(RepoSource.Inherit<IUser>()))
            {
                GoogleAuthenticator autho = new GoogleAuthenticator();
                IUser user = GetActiveUser(scope.Repository);
                IUserPolicy policy = user.GetAppliedUserPolicy(IdentityConfiguration);
                GoogleAuthenticatorPolicyConfiguration policyConfig = policy.GetTwoFactorConfiguration<GoogleAuthenticatorPolicyConfiguration>(autho.Identifier);
                // The configuration is built from the posted secret, so the key the user scanned
                // is the one that gets verified and stored.
                GoogleAuthenticatorAccountConfiguration newConfig = policyConfig.Create(vm.Secret);
                user.SetTwoFactorConfiguration(newConfig);

                // A failed check re-renders the initialize view with the same secret and the
                // original sign-in context, so the user can retry with the key already scanned.
                // The scope is not completed on this path.
                if (!autho.Verify(user, policy, vm.Token))
                {
                    AlertMessenger.Error(string.Format(BeltaTor_TwoFactor_Google_Mvc_Resources.ConfigurationFailed, autho.Name), BeltaTor_TwoFactor_Google_Mvc_Resources.PleaseTryAgain);

                    ViewBag.ReturnUrl = returnUrl;
                    ViewBag.RememberMe = rememberMe;
                    ViewBag.Enrolling = true;

                    return View("~/Areas/Users/Views/GoogleAuthenticator/AccountInitialize.cshtml", VMGoogleAuthenticator_Account.FromConfigurations(autho, policyConfig, newConfig));
                }

                // Persists the Google User pw and the user.
                scope.FlushAndComplete();
                AlertMessenger.Success(string.Format(BeltaTor_TwoFactor_Google_Mvc_Resources.Configured, autho.Name));

                // verifiedType is sent as empty, and rememberMe and returnUrl pass through
                // unchanged to CompleteSignIn.
                return RedirectToAction("CompleteSignIn", "Account", new { verifiedType = "", rememberMe, returnUrl });
            }
        }

        /// <summary>
        /// Produces a new Google key and shows it on the initialize view. The read-only scope means
        /// nothing is stored; the stored configuration changes only when the configure POST
        /// verifies a token.
        /// </summary>
        [PermitResetUsers(Order = 1)]
        [Route("~/ResetUser/google-authenticator/Reset")]
        [HttpPost]
        [ValidateAntiForgeryToken(Order = 2)]
        public ActionResult GoogleAccountReset()
        {
            using (var scope = new ReadTransactionDataScope(RepoSource.Inherit<IUser>()))
            {
                GoogleAuthenticator autho = new GoogleAuthenticator();
                IUser user = CurrentDataContext.CurrentUser;
                IUserPolicy policy = user.GetAppliedUserPolicy(IdentityConfiguration);
                GoogleAuthenticatorPolicyConfiguration policyConfig = policy.GetTwoFactorConfiguration<GoogleAuthenticatorPolicyConfiguration>(autho.Identifier);
                GoogleAuthenticatorAccountConfiguration newConfig = policyConfig.Create(null);
                ViewBag.Reset = true;

                return View("~/Areas/Users/Views/GoogleAuthenticator/AccountInitialize.cshtml", VMGoogleAuthenticator_Account.FromConfigurations(autho, policyConfig, newConfig));
            }
        }

        /// <summary>
        /// Marks the stored Google configuration as disabled by passing true to Update, then
        /// commits.
        /// </summary>
        [HttpPost]
        [PermitResetUsers(Order = 1)]
        [Route("~/ResetUser/google-authenticator/Disable")]
        [ValidateAntiForgeryToken(Order = 2)]
        public ActionResult GoogleAccountDisable()
        {
            using (var scope = new TransactionDataScope(RepoSource.Inherit<IUser>()))
            {
                GoogleAuthenticator autho = new GoogleAuthenticator();
                IUser user = CurrentDataContext.CurrentUser;
                IUserPolicy policy = user.GetAppliedUserPolicy(IdentityConfiguration);
                GoogleAuthenticatorPolicyConfiguration policyConfig = policy.GetTwoFactorConfiguration<GoogleAuthenticatorPolicyConfiguration>(autho.Identifier);
                GoogleAuthenticatorAccountConfiguration accountConfig = CurrentDataContext.CurrentUser.GetTwoFactorConfiguration<GoogleAuthenticatorAccountConfiguration>(autho.Identifier);

                // Update receives the stored account configuration and the disable flag, and its
                // result replaces the user's configuration.
                user.SetTwoFactorConfiguration(policyConfig.Update(accountConfig, true));

                scope.FlushAndComplete();
                AlertMessenger.Success(autho.Name + " disabled.");

                return RedirectToAction("Index");
            }
        }

        /// <summary>
        /// Mirrors GoogleAccountDisable, passing false so the stored configuration is enabled
        /// again.
        /// </summary>
        [HttpPost]
        [PermitResetUsers(Order = 1)]
        [Route("~/ResetUser/google-authenticator/Enable")]
        [ValidateAntiForgeryToken(Order = 2)]
        public ActionResult GoogleAccountEnable()
        {
            using (var scope = new TransactionDataScope(RepoSource.Inherit<IUser>()))
            {
                GoogleAuthenticator autho = new GoogleAuthenticator();
                IUser user = CurrentDataContext.CurrentUser;
                IUserPolicy policy = user.GetAppliedUserPolicy(IdentityConfiguration);
                GoogleAuthenticatorPolicyConfiguration policyConfig = policy.GetTwoFactorConfiguration<GoogleAuthenticatorPolicyConfiguration>(autho.Identifier);
                GoogleAuthenticatorAccountConfiguration accountConfig = CurrentDataContext.CurrentUser.GetTwoFactorConfiguration<GoogleAuthenticatorAccountConfiguration>(autho.Identifier);

                user.SetTwoFactorConfiguration(policyConfig.Update(accountConfig, false));

                scope.FlushAndComplete();
                AlertMessenger.Success(autho.Name + " enabled.");

                return RedirectToAction("Index");
            }
        }
        #endregion
        #region Yubi

        /// <summary>
        /// Shows the YubiKey configure view for the current user. Any exception becomes an error
        /// alert and a redirect to Index.
        /// </summary>
        [Route("~/ResetUser/yubikey")]
        [PermitResetUsers]
        public ActionResult YubiAccountConfigure()
        {
            {
                try
                {
                    using (new ReadTransactionDataScope(RepoSource.Inherit<IUser>()))
                    {
                        BeltaTor.TwoFactor.YubiKey.Remote.YubiKey autho = new BeltaTor.TwoFactor.YubiKey.Remote.YubiKey();
                        IUser user = CurrentDataContext.CurrentUser;
                        IUserPolicy policy = user.GetAppliedUserPolicy(IdentityConfiguration);


                        // accountConfig is null for a user with no YubiKey yet and is passed to
                        // the view model as it is.
                        BeltaTor.TwoFactor.YubiKey.Remote.YubiKeyPolicyConfiguration propConfig = policy.GetTwoFactorConfiguration<BeltaTor.TwoFactor.YubiKey.Remote.YubiKeyPolicyConfiguration>(autho.Identifier);
                        BeltaTor.TwoFactor.YubiKey.Remote.YubiKeyAccountConfiguration accountConfig = CurrentDataContext.CurrentUser.GetTwoFactorConfiguration<BeltaTor.TwoFactor.YubiKey.Remote.YubiKeyAccountConfiguration>(autho.Identifier);



                        return View("~/Areas/Users/Views/YubiKey/AccountConfigure.cshtml", VMYubiKey_Account.FromConfigurations(autho, propConfig, accountConfig));
                    }
                }
                catch (Exception e)
                {
                    AlertMessenger.Error(e.Message);
                    return RedirectToAction("Index", "ResetUser");
                }
            }
        }

        /// <summary>
        /// Treats only input longer than 32 characters as a one-time password. An input of exactly
        /// 32 characters or fewer counts as a bare key identity.
        /// </summary>
        public static bool IsOTP(string s)
        {
            // Khmm just a guess other than CRC test
            return s.Length > 32;
        }

        /// <summary>
        /// For one-time password input, drops the trailing 32 characters and keeps the rest as the
        /// key identity. For example, a 44-character input returns its first 12 characters; shorter
        /// input is returned unchanged.
        /// </summary>
        public static string GetKeyIdentity(string s)
        {
            if (IsOTP(s))
            {
                return s.Substring(0, s.Length - 32);
            }
            else
            {
                return s;
            }
        }

        /// <summary>
        /// Stores a YubiKey identity for the current user. The posted field may hold either a bare
        /// identity or a full one-time password.
        /// </summary>
        [HttpPost]
        [PermitResetUsers(Order = 1)]
        [Route("~/ResetUser/yubikey")]
        [ValidateAntiForgeryToken(Order = 2)]
        public ActionResult YubiAccountConfigure(VMYubiKey_Account vm)
        {
            {
                using (var scope = new TransactionDataScope(RepoSource.Inherit<IUser>()))
                {
                    BeltaTor.TwoFactor.YubiKey.Remote.YubiKey autho = new BeltaTor.TwoFactor.YubiKey.Remote.YubiKey();
                    IUser user = CurrentDataContext.CurrentUser;
                    IUserPolicy policy = user.GetAppliedUserPolicy(IdentityConfiguration);

                    BeltaTor.TwoFactor.YubiKey.Remote.YubiKeyPolicyConfiguration propConfig = policy.GetTwoFactorConfiguration<BeltaTor.TwoFactor.YubiKey.Remote.YubiKeyPolicyConfiguration>(autho.Identifier);
                    BeltaTor.TwoFactor.YubiKey.Remote.YubiKeyAccountConfiguration accountConfig = CurrentDataContext.CurrentUser.GetTwoFactorConfiguration<BeltaTor.TwoFactor.YubiKey.Remote.YubiKeyAccountConfiguration>(autho.Identifier);

                    // otp stays null for bare identity input, which skips the verification step
                    // below.
                    string otp = null;
                    if (IsOTP(vm.KeyIdentity))
                    {
                        otp = vm.KeyIdentity;
                    }
                    string keyIdentity = GetKeyIdentity(vm.KeyIdentity);

                    // A user without a YubiKey gets a new configuration; an existing one has its
                    // key identity replaced through Update, with null passed for the third
                    // argument.
                    if (accountConfig == null)
                    {
                        accountConfig = propConfig.Create(keyIdentity);
                    }
                    else
                    {
                        accountConfig = propConfig.Update(accountConfig, keyIdentity, null);
                    }

                    // The configuration is set on the user before Verify, because Verify reads it
                    // from the user.
                    user.SetTwoFactorConfiguration(accountConfig);

                    // Only one-time password input is verified. If it fails, the form is shown
                    // again with its read-only fields refreshed and the scope is not completed.
                    if (otp != null && !autho.Verify(user, policy, otp))
                    {
                        AlertMessenger.Error(BeltaTor_TwoFactor_YubiKey_Mvc_Resources.FailedVerifyOneTimePasswordKeyIdentityField, BeltaTor_TwoFactor_YubiKey_Mvc_Resources.PleaseTryAgain);
                        vm.RefreshReadOnlyFields(autho, propConfig);
                        return View("~/Areas/Users/Views/YubiKey/AccountConfigure.cshtml", vm);
                    }

                    // Reached when verification passed or when a bare identity was entered, and
                    // commits the configuration.
                    scope.FlushAndComplete();
                    AlertMessenger.Success(autho.Name + " configured.");

                    return RedirectToAction("Index");
                }
            }
        }

        /// <summary>
        /// Disables the stored YubiKey configuration by calling Update with a null identity and the
        /// flag set to true, then commits.
        /// </summary>
        [HttpPost]
        [PermitResetUsers(Order = 1)]
        [Route("~/ResetUser/yubikey/Disable")]
        [ValidateAntiForgeryToken(Order = 2)]
        public ActionResult AccountDisable()
        {
            using (var scope = new TransactionDataScope(RepoSource.Inherit<IUser>()))
            {
                BeltaTor.TwoFactor.YubiKey.Remote.YubiKey autho = new BeltaTor.TwoFactor.YubiKey.Remote.YubiKey();
                IUser user = CurrentDataContext.CurrentUser;
                IUserPolicy policy = user.GetAppliedUserPolicy(IdentityConfiguration);

                BeltaTor.TwoFactor.YubiKey.Remote.YubiKeyPolicyConfiguration propConfig = policy.GetTwoFactorConfiguration<BeltaTor.TwoFactor.YubiKey.Remote.YubiKeyPolicyConfiguration>(autho.Identifier);
                BeltaTor.TwoFactor.YubiKey.Remote.YubiKeyAccountConfiguration accountConfig = CurrentDataContext.CurrentUser.GetTwoFactorConfiguration<BeltaTor.TwoFactor.YubiKey.Remote.YubiKeyAccountConfiguration>(autho.Identifier);

                user.SetTwoFactorConfiguration(propConfig.Update(accountConfig, null, true));

                scope.FlushAndComplete();
                AlertMessenger.Success(autho.Name + " disabled.");

                return RedirectToAction("Index");
            }
        }

        /// <summary>
        /// Re-enables the stored YubiKey configuration with the flag set to false. Unlike the other
        /// toggles, it redirects to the Account Detail page.
        /// </summary>
        [HttpPost]
        [PermitResetUsers(Order = 1)]
        [Route("~/ResetUser/yubikey/Enable")]
        [ValidateAntiForgeryToken(Order = 2)]
        public ActionResult AccountEnable()
        {
            using (var scope = new TransactionDataScope(RepoSource.Inherit<IUser>()))
            {
                BeltaTor.TwoFactor.YubiKey.Remote.YubiKey autho = new BeltaTor.TwoFactor.YubiKey.Remote.YubiKey();
                IUser user = CurrentDataContext.CurrentUser;
                IUserPolicy policy = user.GetAppliedUserPolicy(IdentityConfiguration);
                BeltaTor.TwoFactor.YubiKey.Remote.YubiKeyPolicyConfiguration propConfig = policy.GetTwoFactorConfiguration<BeltaTor.TwoFactor.YubiKey.Remote.YubiKeyPolicyConfiguration>(autho.Identifier);
                BeltaTor.TwoFactor.YubiKey.Remote.YubiKeyAccountConfiguration accountConfig = CurrentDataContext.CurrentUser.GetTwoFactorConfiguration<BeltaTor.TwoFactor.YubiKey.Remote.YubiKeyAccountConfiguration>(autho.Identifier);

                user.SetTwoFactorConfiguration(propConfig.Update(accountConfig, null, false));

                scope.FlushAndComplete();
                AlertMessenger.Success(autho.Name + " enabled.");

                return RedirectToAction("Detail", "Account", new { returnUrl = "" });
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Refreshes one reset user from its directory and answers with JSON alerts. It requires
        /// the directory administration permission.
        /// </summary>
        [ValidateAntiForgeryToken]
        [HttpPost]
        [Permission(typeof(BeltaTor.AdministerUserDirectoryPermission))]
        public ActionResult SyncResetUser(VMDirectory_ResetUserSyncRequest request)
        {
            return HandleIdentityAction(
                () =>
                {
                    // Credentials are built only when a user name is posted; otherwise null is
                    // passed to the sync.
                    DirectoryCredentials cred = null;
                    if (!string.IsNullOrWhiteSpace(request.UserName))
                    {
                        cred = new DirectoryCredentials(request.UserName, request.Password);
                    }
                    using (TransactionDataScope scope = new TransactionDataScope(RepoSource.Inherit<IResetUser>()))
                    {
                        // The reset user is loaded inside the transaction scope, so the changes
                        // SyncResetUser makes to it are saved by FlushAndComplete.
                        IResetUser user = scope.Repository.Single<IResetUser>(request.Id);
                        _pmdm.SyncResetUser(user, cred, IdentityConfiguration);

                        scope.FlushAndComplete();
                        // The success message names the user by its directory-qualified name, read
                        // after the sync has run.
                        AlertMessenger.Success(string.Format(BeltaTor_Mvc_Resources.UpdatedFromDirectory, user.DirectoryQualifiedName()));
                    }
                    // The Refresh message tells the client to reload after the sync. Identity
                    // errors instead go through the AjaxAlert error path below.
                    return AjaxAlert(new { Message = "Refresh" });
                },
                () =>
                {
                    return AjaxAlert();
                });
        }
    }
}
