/*
 * Handles two jobs: letting a signed-in user save answers to the security questions of their
 * challenge policy, and the self-service password reset that checks those answers. The reset runs
 * across several posts. ForgotPassword clears the user's reset progress and shows the first
 * questions. ForgotPasswordAnswers scores each post and stores the result through
 * UpdateResetProgressForUser, and later steps read it back with GetResetDataForUser, so
 * ForgotPassword must run before the other reset steps. Once the required number of answers is
 * correct, the flow goes through the two-factor check and EmailCheck, which either emails
 * instructions or signs the user in to change the password. Failures go through WrongAnswers, and
 * most outcomes end on ResetDone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Autofac;
using Autofac.Features.Metadata;
using BelriZo.Business;
using BelriZo.Business.Data;
using BelriZo.Business.SelfServePasswordReset;
using BelriZo.Localization;
using BelriZo.Website.Filters;
using BelriZo.Website.Helpers;
using BelriZo.Website.Models;
using Pleasant.Extensions;
using BeltaTor;
using BeltaTor.Mvc.Models.SignIn;
using BeltaTor.Security;
using Pleasant.Web.Mvc.Attributes;
using Pleasant.Processing;
using Castle.Core.Internal;
using BeltaTor.Model;
using BeltaTor.TwoFactor;
using IUser = BelriZo.Business.Data.IUser;
using Question = BelriZo.Business.Question;
using ChallengePolicy = BelriZo.Business.ChallengePolicy;

namespace BelriZo.Website.Controllers
{
    public class AnswerController : BelriZoControllerBase
    {
        private readonly ISelfServeResetBusinessLayer _bl;
        private readonly ISignInManager _sim;
        private readonly IUserManager _um;
        private readonly IPasswordResetService _prs;
        private readonly ITwoFactorProviderList _tfl;

        public AnswerController(ISelfServeResetBusinessLayer bl, ISignInManager sim, IUserManager um, IPasswordResetService prs, ITwoFactorProviderList tfl)
        {
            _bl = bl;
            _sim = sim;
            _um = um;
            _prs = prs;
            _tfl = tfl;
        }

        [PermitAuthenticatedUsers]
        public ActionResult Index()
        {
            // A missing policy means there is nothing to enroll in, so the user is sent back to
            // the account page instead of being shown an empty form.
            var policy = _bl.ReadChallengePolicyForUser(CurrentDataContext, CurrentDataContext.ActiveUserId);
            if (policy == null)
            {
                AlertMessenger.Error(BelriZo_Website_Resources.AnswersNoChallengePolicyError);
                return RedirectToAction("Detail", "Account");
            }

            var questions = _bl.ReadQuestionsForChallengePolicy(CurrentDataContext, policy.Id);
            // EmailSet is true when the policy does not need an email or the user has one.
            // TwoFactorSet is true when two-factor is not required or at least one of the user's
            // configurations is not disabled. For example, a policy that requires two-factor and a
            // user whose only configuration is disabled gives false.
            var vm = new VMAnswers
            {
                Questions = questions,
                Answers = new Dictionary<string, string>(),
                MinToEnroll = policy.MinToEnroll,
                PolicyDisabled = policy.Disabled,
                EmailSet = !policy.EmailRequired || !CurrentDataContext.CurrentUser.Email.IsNullOrEmpty(),
                TwoFactorSet = !policy.TwoFactorRequired || CurrentDataContext.CurrentUser.GetTwoFactorConfigurations().Where(x => !x.Disabled).Count() > 0
            };
            return View(vm);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [PermitAuthenticatedUsers]
        public ActionResult Submit(VMAnswers vm)
        {
            var policy = _bl.ReadChallengePolicyForUser(CurrentDataContext, CurrentDataContext.ActiveUserId);
            // Blank fields are dropped before counting. With five fields, two filled in and
            // MinToEnroll of 3, the error is formatted with 3 and 2, and nothing is saved.
            var submittedAnswers = vm.Answers.Where(x => !string.IsNullOrEmpty(x.Value)).ToDictionary(q => q.Key, q => q.Value);
            if (submittedAnswers.Count < policy.MinToEnroll)
            {
                AlertMessenger.Error(string.Format(BelriZo_Website_Resources.AnswersNotEnoughAnsweredError, policy.MinToEnroll, submittedAnswers.Count));
                return RedirectToAction("Index");
            }
            // Each answer is saved as soon as it is parsed. A key or image value that fails to
            // parse later in the loop stops the loop, but answers saved before it stay stored.
            foreach (var kv in submittedAnswers)
            {
                Guid questionId;
                var isGuid = Guid.TryParse(kv.Key, out questionId);
                if (!isGuid)
                {
                    AlertMessenger.Error(BelriZo_Website_Resources.AnswersParsingError);
                    return RedirectToAction("Index");
                }

                var question = _bl.ReadQuestion(CurrentDataContext, questionId);

                Answer answer;

                // For image questions, the posted value is the GUID of the chosen image and is
                // stored as the media id with empty text. Other question types store the text with
                // Guid.Empty. ForgotPasswordAnswers relies on that empty media id to tell the two
                // kinds apart.
                if (question.QuestionType == QuestionTypeEnum.Image)
                {
                    Guid answerId;
                    isGuid = Guid.TryParse(kv.Value, out answerId);
                    if (!isGuid)
                    {
                        AlertMessenger.Error(BelriZo_Website_Resources.AnswersParsingError);
                        return RedirectToAction("Index");
                    }
                    answer = new Answer(CurrentDataContext.ActiveUserId, questionId, string.Empty, answerId);

                }
                else
                {
                    answer = new Answer(CurrentDataContext.ActiveUserId, questionId, kv.Value, Guid.Empty);
                }

                _bl.SetAnswer(CurrentDataContext, answer);
            }
            return RedirectToAction("Detail", "Account");
        }

        [HttpPost]
        [PermitAllUsers]
        [ValidateAntiForgeryToken]
        public ActionResult ForgotPassword(VMForgotPasswordUser vm)
        {
            var userAndReset = _bl.GetUserOrResetUserAndReset(vm.Username);
            // Reset users are turned away only when all three conditions hold: the user is a reset
            // user, the activation is registered, and maintenance has expired.
            if (userAndReset.IsResetUser && PasswordServerActivation.IsRegistered && PasswordServerActivation.MaintenanceExpired)
            {
                AlertMessenger.Error(BelriZo_Website_Resources.AnswersResetsDisabledError);
                return RedirectToAction("ResetDone");
            }
            
            var user = userAndReset.User;
            IList<Question> questions;
            ChallengePolicy policy;
            bool twoFactorRequired;
            var twoFactorProviders = new List<string>();
            

            // When no user matches, the page is built from the default policy's questions and the
            // name of every registered two-factor provider.
            if (user == null)
            {
                policy = _bl.GetDefaultChallengePolicy(CurrentDataContext);
                if (policy == null)
                {
                    AlertMessenger.Error(BelriZo_Website_Resources.AnswersResetNoChallengePolicyError);
                    return RedirectToAction("ResetDone");
                }
                twoFactorRequired = policy.TwoFactorRequired;
                twoFactorProviders = _tfl.Select(x => x.Name).ToList();
                questions = _bl.ReadQuestionsForChallengePolicy(CurrentDataContext, policy.Id);
            }
            else
            {

                if (user.IsLockedOut())
                {
                    AlertMessenger.Error(BelriZo_Website_Resources.AnswersResetLockedOutError);
                    return RedirectToAction("ResetDone");
                }


                var isUserEnrolled = _bl.VerifyUserEnrollmentStatus(CurrentDataContext, user.Id).Enrolled;
                if (isUserEnrolled == false)
                {
                    AlertMessenger.Error(BelriZo_Website_Resources.AnswersResetNotEnrolledError);
                    return RedirectToAction("ResetDone");
                }


                policy = _bl.ReadChallengePolicyForUser(CurrentDataContext, user.Id);
                // The user's reset progress is cleared before the first question is shown, so
                // counts from an earlier attempt do not carry into this one.
                _bl.ResetResetProgressForUser(CurrentDataContext, user.Id);
                // In one-at-a-time mode, only the question at index 0 is shown and two-factor is
                // put off. ForgotPasswordAnswers asks the later questions and offers two-factor
                // once they run out.
                if (policy.OneAtATime)
                {
                    questions = new List<Question> { _bl.ReadQuestion(CurrentDataContext, user.Id, 0) };
                    twoFactorRequired = false;
                }
                else
                {
                    // Otherwise, every question the user has an answer for is shown at once.
                    // Two-factor is required if the user has any enabled provider or the policy
                    // demands it, and only the user's enabled providers are offered.
                    var questionsIds = _bl.GetAnswersForUser(CurrentDataContext, user.Id, null).Select(x => x.QuestionId).ToList();
                    questions = _bl.ReadQuestions(CurrentDataContext, questionsIds);
                    var providerIds = user.GetTwoFactorConfigurations().Where(x => !x.Disabled).Select(x => x.Provider).ToList();
                    twoFactorRequired = providerIds.Count > 0 || policy.TwoFactorRequired;
                    twoFactorProviders.AddRange(providerIds.Select(c => _tfl[c].Name));
                }
            }
            // When there are no questions and no providers, there is nothing to ask, so the flow
            // goes straight to EmailCheck.
            if (questions.Count == 0 && twoFactorProviders.Count == 0)
            {
                return EmailCheck(user);
            }

            // User holds the stored user name when one was found, otherwise the name as typed. The
            // next post looks the user up again by this value.
            var model = new VMForgotPasswordAnswers
            {
                Questions = questions,
                Answers = new Dictionary<string, string>(),
                User = user?.UserName ?? vm.Username,
                TwoFactorRequired = twoFactorRequired,
                TwoFactorOptions = twoFactorProviders
            };

            return View(model);
        }

        [ValidateAntiForgeryToken]
        [HttpPost]
        [PermitAllUsers]
        public ActionResult ForgotPasswordAnswers(VMForgotPasswordAnswers vm)
        {
            // The posted value is tried first as a user name, then as an email address. If neither
            // matches, the generic failure is shown without recording a wrong answer.
            var user = _bl.GetUserOrResetUser(vm.User);
            if (user == null)
            {
                user = (IUser)BeltaTor.Model.User.FindByEmail(vm.User);
                if (user == null)
                {
                    return WrongAnswers(null);
                }
            }

            if (user.IsLockedOut())
            {
                AlertMessenger.Error(BelriZo_Website_Resources.AnswersResetLockedOutError);
                return RedirectToAction("ResetDone");
            }

            // Maps each posted question id to the chosen image id, or to Guid.Empty for text
            // questions. Its keys select which stored answers are read back.
            var dict = new Dictionary<Guid, Guid>();

            if (vm.Answers != null)
            {
                foreach (var kv in vm.Answers)
                {

                    Guid questionId;
                    var isGuid = Guid.TryParse(kv.Key, out questionId);
                    if (!isGuid)
                    {
                        return WrongAnswers(user);
                    }
                    var question = _bl.ReadQuestion(CurrentDataContext, questionId);

                    if (question.QuestionType == QuestionTypeEnum.Image)
                    {
                        Guid answerId;
                        isGuid = Guid.TryParse(kv.Value, out answerId);
                        if (!isGuid)
                        {
                            return WrongAnswers(user);
                        }
                        dict.Add(questionId, answerId);
                    }
                    else
                        dict.Add(questionId, Guid.Empty);
                }

                var myAnswers = _bl.GetAnswersForUser(CurrentDataContext, user.Id, dict.Keys.ToList());
                // The count of stored answers already flagged IsAnswered is taken from the number
                // posted. For example, with three answers posted and one of the returned answers
                // already flagged, incorrectProvided is 2.
                int incorrectProvided = vm.Answers.Count - myAnswers.Count(a => a.IsAnswered);
                // An answer counts as correct only if it is not yet flagged IsAnswered and it
                // matches. Image answers must have the same media id. Text answers must be equal
                // to the posted text, ignoring case under the current culture.
                List<Guid> correctIds = myAnswers.Where(a => !a.IsAnswered && (a.AnswerMediaId != Guid.Empty ? dict[a.QuestionId] == a.AnswerMediaId : string.Equals(vm.Answers[a.QuestionId.ToString()], a.AnswerText, StringComparison.CurrentCultureIgnoreCase)))
                                 .Select(a => a.AnswerId).ToList();
                // The correct ids and the incorrect count are passed on together, and the user is
                // then read again by name so the steps below see the updated record.
                _bl.UpdateResetProgressForUser(CurrentDataContext, user.Id, correctIds, incorrectProvided);
                user = _bl.GetUserOrResetUser(user.UserName);
            }

            var resetData = _bl.GetResetDataForUser(user.Id);
            var policy = _bl.ReadChallengePolicyForUser(CurrentDataContext, user.Id);
            // Reached in one-at-a-time mode when no two-factor provider has been chosen yet. The
            // next question is taken at index QuestionsAnswered, so after two answered questions,
            // index 2 is asked.
            if (policy.OneAtATime && vm.TwoFactorProvider.IsNullOrEmpty())
            {
                var nextQuestion = _bl.ReadQuestion(CurrentDataContext, user.Id, resetData.QuestionsAnswered);
                var providerList = user.GetTwoFactorConfigurations().Where(x => !x.Disabled).Select(x => x.Provider).ToList();
                // When the questions run out and two-factor applies, the ForgotPassword view is
                // reused with no questions and the enabled providers' names. If two-factor does
                // not apply, the flow drops to the threshold check below.
                if (nextQuestion == null)
                {
                    if (policy.TwoFactorRequired || providerList.Count > 0)
                    {
                        var model = new VMForgotPasswordAnswers
                        {
                            User = vm.User,
                            TwoFactorRequired = true,
                            TwoFactorOptions = providerList.Select(x => _tfl[x].Name).ToList(),
                            Questions = new List<Question>(),
                            Answers = new Dictionary<string, string>(),
                        };
                        return View("ForgotPassword", model);
                    }
                }
                else
                {
                    var model = new VMForgotPasswordAnswers
                    {
                        User = vm.User,
                        TwoFactorRequired = false,
                        Questions = new List<Question> { nextQuestion },
                        Answers = new Dictionary<string, string>()
                    };
                    return View("ForgotPassword", model);
                }
            }

            // For example, with MustAnswerAtLeast of 3 and two correct answers stored, the attempt
            // counts as wrong and may lock the account.
            if (resetData.AnswersCorrect < policy.MustAnswerAtLeast)
            {
                return WrongAnswers(user);
            }
            //Checks 2FA if needed.
            return TwoFactorCheck(user, vm);
        }
        /// <summary>
        /// Sends the user to EmailCheck when they have no enabled two-factor configuration and the
        /// policy does not require one. Otherwise a provider must have been chosen in the form; the
        /// token entry view is shown with an empty token, and the token is checked by the POST
        /// overload.
        /// </summary>
        [NonAction]
        protected ActionResult TwoFactorCheck(IUser user,  VMForgotPasswordAnswers vm)
        {
            var twoFactors = user.GetTwoFactorConfigurations();
            var policy = _bl.ReadChallengePolicyForUser(CurrentDataContext, user.Id);

            if (twoFactors.Where(x => !x.Disabled).Count() <= 0 && !policy.TwoFactorRequired)
            {
                return EmailCheck(user);
            }

            if (vm.TwoFactorProvider == null)
            {
                return WrongAnswers(user);
            }
            var vmTwo = new VMForgotPasswordTwoFactor()
            {
                Token = "",
                Username = user.UserName,
                Provider = vm.TwoFactorProvider
            };
            return View("TwoFactorCheck", vmTwo);

        }

        /// <summary>
        /// Checks the token typed for the chosen provider. Before that, it checks the stored reset
        /// progress against the policy threshold, so posting a token alone does not pass without
        /// enough correct answers.
        /// </summary>
        [HttpPost]
        [PermitAllUsers]
        [ValidateAntiForgeryToken]
        public ActionResult TwoFactorCheck(VMForgotPasswordTwoFactor vm)
        {
            var user = _bl.GetUserOrResetUser(vm.Username);
            if (user == null)
            {
                return WrongAnswers(null);
            }

            if (user.IsLockedOut())
            {
                AlertMessenger.Error(BelriZo_Website_Resources.AnswersResetLockedOutError);
                return RedirectToAction("ResetDone");
            }

            var resetData = _bl.GetResetDataForUser(user.Id);
            var policy = _bl.ReadChallengePolicyForUser(CurrentDataContext, user.Id);
            if (resetData == null || policy == null || resetData.AnswersCorrect < policy.MustAnswerAtLeast)
            {
                return WrongAnswers(user);
            }

            if (!(_bl.VerifyUserToken(CurrentDataContext, user.Id, vm.Token, vm.Provider, _tfl)))
            {
                return WrongAnswers(user);
            }
            return EmailCheck(user);
        }

        /// <summary>
        /// When the policy requires email, a notification is sent to the user's address and the
        /// reset ends on ResetDone. Otherwise the user is signed in, and only the results "Success"
        /// and "ResetUserSuccess" count as success. The change-password view is then rendered in
        /// the same response rather than through a redirect.
        /// </summary>
        [NonAction]
        public ActionResult EmailCheck(IUser user)
        {
            var policy = _bl.ReadChallengePolicyForUser(CurrentDataContext, user.Id);
            if (policy.EmailRequired)
            {
                _prs.SendNotification(user.Email);
                AlertMessenger.Success(BelriZo_Website_Resources.AnswersResetEmailedFurtherInstructions);
                return RedirectToAction("ResetDone");
            }
            else
            {
                var results = _sim.SignIn(user, false);

                if (results != "Success" && results != "ResetUserSuccess")
                {
                    AlertMessenger.Error(BelriZo_Website_Resources.AnswersResetAuthenticationError);
                    return RedirectToAction("ResetDone");
                }
                ViewBag.Reset = _bl.IsResetUser(user);
                return ChangePassword();
            }
        }

        [NonAction]
        protected ActionResult WrongAnswers(IUser user)
        {
            if (user != null)
            {
                // Builds a separate data context tied to the user, the client IP, the session id
                // and the Reset audit type, because the current request may have no signed-in
                // user. HandleWrongAnswers reports whether this failure locked the account.
                var securityContext = new BelriZoDataContext(user.Id, user.UserName, RequestHelper.GetClientIpAddress(Request), Session.SessionID, AuditSessionType.Reset);
                var lockedOut = _bl.HandleWrongAnswers(securityContext, user.Id, _um);
                if (lockedOut)
                {
                    AlertMessenger.Error(BelriZo_Website_Resources.AnswersResetAccountLocked);
                    return RedirectToAction("ResetDone");
                }
            }
            // A null user, or a failure that did not lock the account, gets the same generic
            // message.
            AlertMessenger.Error(BelriZo_Website_Resources.AnswersResetProblem);
            return RedirectToAction("ResetDone");
        }

        [NonAction]
        protected ActionResult ChangePassword()
        {
            return View("ChangePassword");
        }

        [ValidateAntiForgeryToken]
        [HttpPost]
        [PermitAuthenticatedUsers]
        public ActionResult ChangePassword(VMSignIn_ChangePassword vm)
        {
            if (!ModelState.IsValid)
            {
                AlertMessenger.Error(BelriZo_Website_Resources.AnswersResetInvalidPassword);
                return RedirectToAction("ResetDone");
            }
            // The finally block signs the user out after success, after a directory failure, and
            // after a thrown exception that is not caught. It does not sign out after a password
            // rule failure, so the still-signed-in user can try again on the view returned there.
            bool logout = false;
            try
            {
                _bl.ResetUserPassword(CurrentDataContext, CurrentDataContext.ActiveUserName, vm.Password);
                AlertMessenger.Success(BelriZo_Website_Resources.AnswersResetSuccessful);
            }
            catch (IdentityValidationException)
            {
                logout = true;
                AlertMessenger.Error(BelriZo_Website_Resources.AnswersResetPasswordDoesNotMeetRequirements);
                ViewBag.Reset = _bl.IsResetUser(CurrentDataContext.CurrentUser);
                return ChangePassword();
            }
            catch (IdentityOperationException)
            {
                AlertMessenger.Error(BelriZo_Website_Resources.AnswersResetDirectoryFailure);
            }
            finally
            {
                if (!logout)
                {
                    _sim.SignOut();
                }
            }
            return RedirectToAction("ResetDone");
        }

        /// <summary>
        /// The reset-user permission filter is given the lower Order and the antiforgery check the
        /// higher one. The call below is a direct method call, so only this action's filters apply,
        /// not the PermitAuthenticatedUsers attribute on ChangePassword.
        /// </summary>
        [PermitResetUsers(Order = 1)]
        [ValidateAntiForgeryToken(Order = 2)]
        [HttpPost]
        public ActionResult ResetChangePassword(VMSignIn_ChangePassword vm)
        {
            return ChangePassword(vm);
        }

        /// <summary>
        /// Shared landing page for every reset outcome. The message to show comes from the alert
        /// set before the redirect.
        /// </summary>
        [PermitAllUsers]
        public ActionResult ResetDone()
        {
            return View();
        }
    }
}
