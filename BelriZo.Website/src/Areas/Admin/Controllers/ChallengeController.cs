/*
 * Lets admins manage self-serve password reset questions and challenge policies. Create loads or
 * saves a single question. Edit builds a policy form, using defaults for a new policy or values
 * read from a stored one. On post, Edit validates the policy, resolves the semicolon-separated
 * question ids in challengeString and saves the policy, then resets its questions and user-policy
 * assignments. Rejected posts go through SetUpInvalidVM so the form comes back with the user's
 * chosen questions, and Upload turns posted images into small square PNGs returned as base64 text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BelriZo.Business;
using BelriZo.Business.SelfServePasswordReset;
using BelriZo.Localization;
using BelriZo.Website.Areas.Admin.Models;
using BelriZo.Website.Controllers;
using Pleasant.Extensions;
using Pleasant.Web.Mvc.Attributes;
using Castle.Core.Internal;

namespace BelriZo.Website.Areas.Admin.Controllers
{
    [Permission("0B6AC5BF-885A-4190-BFE5-DB32D4F929A3")]
    public class ChallengeController : BelriZoControllerBase
    {
        public ChallengeController(ISelfServeResetBusinessLayer ssrbl)
        {
            _ssrbl = ssrbl;
        }
        private readonly ISelfServeResetBusinessLayer _ssrbl;
        /// <summary>
        /// Width and height in pixels of every resized upload; images are stretched to a square, so
        /// the aspect ratio is not kept.
        /// </summary>
        private readonly int ImageSize = 100;

        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Create(Guid? id)
        {
            var model = new VMQuestion_Edit();
            if (id.HasValue)
            {
                var q = _ssrbl.ReadQuestion(CurrentDataContext, id.Value);
                model.FromQuestion(q);
            }

            return View(model);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(VMQuestion_Edit question)
        {
            // && binds tighter than ||, so missing image data only rejects image questions, while
            // empty question text rejects every type.
            if (!ModelState.IsValid || question.QuestionText.IsNullOrEmpty() || question.QuestionType == QuestionTypeEnum.Image &&
                question.ImageInput.IsNullOrEmpty())
            {
                AlertMessenger.Error(BelriZo_Website_Resources.ChallengePolicyInvalidQuestionError);
                return View(question);
            }

            // A non-empty Id means the posted question already exists and is updated; otherwise a
            // new one is created.
            if (question.Id != Guid.Empty)
            {
                _ssrbl.UpdateQuestion(CurrentDataContext, question.ToQuestion());
            }
            else
            {
                _ssrbl.CreateQuestion(CurrentDataContext, question.ToQuestion());
            }

            return RedirectToAction("Index");
        }

        public ActionResult Add()
        {
            // Edit with no id shows the new-policy form, so Add is just a shortcut to it.
            return RedirectToAction("Edit");
        }

        public ActionResult Edit(Guid? id)
        {
            VMChallengePolicy_Edit model;
            if (!id.HasValue)
            {
                // A new policy starts enabled, needing 3 enrolled questions, 2 correct answers and
                // at most 3 attempts.
                model = new VMChallengePolicy_Edit()
                {
                    Challenges = new List<Question>(),
                    Policies = new Dictionary<string, bool>(),
                    AvailableChallenges = _ssrbl.ReadAvailableQuestionsForChallengePolicy(CurrentDataContext, Guid.Empty),
                    MinQuestionsToEnroll = 3,
                    MinCorrectToReset = 2,
                    MaxAttempts = 3,
                    OneAtATime = true,
                    AlertAdmins = true,
                    Enabled = true
                };

                // This replaces the empty dictionary set in the initializer with the user-policy
                // settings read for Guid.Empty.
                model.Policies = _ssrbl.ReadUserPolicySettingsForChallengePolicy(CurrentDataContext, Guid.Empty);
                ViewBag.Title = BelriZo_Website_Resources.CreateChallengePolicy;
            }
            else
            {
                // Single throws unless exactly one policy comes back for the id.
                var challenge = _ssrbl.ReadChallengePolicies(CurrentDataContext, new List<Guid>() {id.Value}).Single();

                model = new VMChallengePolicy_Edit()
                {
                    Title = challenge.Title,
                    MinQuestionsToEnroll = challenge.MinToEnroll,
                    MinCorrectToReset = challenge.MustAnswerAtLeast,
                    MaxAttempts = challenge.MaxAttempts,
                    Enabled = !challenge.Disabled,
                    EmailRequired = challenge.EmailRequired,
                    TwoFactorRequired = challenge.TwoFactorRequired,
                    OneAtATime = challenge.OneAtATime,
                    AlertAdmins = challenge.AlertAdmins
                };

                model.AvailableChallenges = _ssrbl.ReadAvailableQuestionsForChallengePolicy(CurrentDataContext, id.Value);
                model.Challenges = _ssrbl.ReadQuestionsForChallengePolicy(CurrentDataContext, id.Value);
                model.Policies = _ssrbl.ReadUserPolicySettingsForChallengePolicy(CurrentDataContext, id.Value);

                ViewBag.Title = BelriZo_Website_Resources.EditChallengePolicy;
            }

            return View(model);
        }

        [NonAction]
        private ActionResult SetUpInvalidVM(VMChallengePolicy_Edit vm, string challengeString)
        {
            vm.AvailableChallenges = _ssrbl.ReadAvailableQuestionsForChallengePolicy(CurrentDataContext, Guid.Empty);

            if (!challengeString.IsNullOrEmpty())
            {
                // Ids are separated by ';' and may end with a separator; "a;b;" splits into "a",
                // "b" and "", and the empty piece is skipped, giving two questions.
                var challenges = challengeString.Split(';');
                vm.Challenges = new List<Question>();
                foreach (string challenge in challenges)
                {
                    if (challenge == "") continue;
                    var articleQuestion = _ssrbl.ReadQuestion(CurrentDataContext, challenge);
                    vm.Challenges.Add(articleQuestion);
                }

                // Drops the chosen questions from the available list so none shows in both lists;
                // matching uses QuestionEquality, which compares Id only.
                vm.AvailableChallenges = vm.AvailableChallenges.Except(vm.Challenges, new QuestionEquality()).ToList();
            }
            return View("Edit", vm);
        }

        /// <summary>
        /// Compares questions by Id alone; GetHashCode hashes the same Id, so Except groups
        /// questions consistently with Equals.
        /// </summary>
        private class QuestionEquality : IEqualityComparer<Question>
        {
            public bool Equals(Question x, Question y)
            {
                return x.Id == y.Id;
            }
            public int GetHashCode(Question obj)
            {
                return obj.Id.GetHashCode();
            }
        }

        [ValidateAntiForgeryToken]
        [HttpPost]
        public ActionResult Edit(VMChallengePolicy_Edit vm, string challengeString)
        {
            if (!ModelState.IsValid)
            {
                AlertMessenger.Error(BelriZo_Website_Resources.ChallengePolicyInvalidSettingsError);
                return SetUpInvalidVM(vm, challengeString);
            }

            // An enabled policy cannot require more correct answers than questions enrolled; for
            // example, enroll 2 and correct 3 is rejected. Disabled policies skip this check and
            // the question-count check below.
            if (vm.Enabled && vm.MinQuestionsToEnroll < vm.MinCorrectToReset)
            {
                AlertMessenger.Error(BelriZo_Website_Resources.ChallengePolicyInvalidMinAnsweredError);
                return SetUpInvalidVM(vm, challengeString);
            }

            // A null challengeString becomes one empty piece, which is skipped, so the policy ends
            // up with no questions.
            var challenges = (challengeString ?? "").Split(';');
            vm.Challenges = new List<Question>();
            foreach (string challenge in challenges)
            {
                if (challenge == "") continue;
                var articleQuestion = _ssrbl.ReadQuestion(CurrentDataContext, challenge);
                vm.Challenges.Add(articleQuestion);
            }

            // An enabled policy needs at least MinQuestionsToEnroll chosen questions; two chosen
            // with a minimum of 3 is rejected.
            if (vm.Enabled && vm.Challenges.Count < vm.MinQuestionsToEnroll)
            {
                AlertMessenger.Error(BelriZo_Website_Resources.ChallengePolicyInvalidNotEnoughQuestionsError);
                return SetUpInvalidVM(vm, challengeString);
            }

            if (vm.Id == Guid.Empty)
            {
                var newChallengePolicy = new ChallengePolicy()
                {
                    MaxAttempts = vm.MaxAttempts,
                    MinToEnroll = vm.MinQuestionsToEnroll,
                    Title = vm.Title,
                    MustAnswerAtLeast = vm.MinCorrectToReset,
                    Disabled = !vm.Enabled,
                    EmailRequired = vm.EmailRequired,
                    OneAtATime = vm.OneAtATime,
                    TwoFactorRequired = vm.TwoFactorRequired,
                    AlertAdmins = vm.AlertAdmins
                };
                // The new policy's id goes into vm.Id because the calls after this branch need it.
                vm.Id = _ssrbl.CreateChallengePolicy(CurrentDataContext, newChallengePolicy);
            }
            else
            {
                var existingChallengePolicy = new ChallengePolicy()
                {
                    Id = vm.Id,
                    Title = vm.Title,
                    Disabled = !vm.Enabled,
                    TwoFactorRequired = vm.TwoFactorRequired,
                    EmailRequired = vm.EmailRequired,
                    MinToEnroll = vm.MinQuestionsToEnroll,
                    MustAnswerAtLeast = vm.MinCorrectToReset,
                    MaxAttempts = vm.MaxAttempts,
                    OneAtATime = vm.OneAtATime,
                    AlertAdmins = vm.AlertAdmins
                };

                _ssrbl.UpdateChallengePolicy(CurrentDataContext, existingChallengePolicy);
            }

            // These calls run only after the create or update, since they key on vm.Id. They
            // replace the policy's question set, then its user-policy links, then call the removal
            // step once the question set is final.
            _ssrbl.SetAllQuestionsForChallengePolicy(CurrentDataContext, vm.Id, vm.Challenges.Select(x => x.Id).ToList());
            // Only user policies whose checkbox value is true are passed on.
            _ssrbl.ReassignUserPoliciesForChallengePolicy(CurrentDataContext, vm.Id, vm.Policies.Where(x => x.Value).Select(x => x.Key).ToList());
            _ssrbl.RemoveUnnecessaryUserQuestionsInChallengePolicy(CurrentDataContext, vm.Id);

            return RedirectToAction("Index");
        }

        /// <summary>
        /// Each uploaded file is copied to memory, decoded and redrawn into an ImageSize square
        /// with bicubic interpolation, then saved as PNG. Its base64 text is appended with a
        /// trailing ';', so two files give "X;Y;".
        /// </summary>
        public ActionResult Upload(IEnumerable<HttpPostedFileBase> fileUploader)
        {
            var result = "";
            foreach (HttpPostedFileBase image in fileUploader)
            {
                MemoryStream str = new MemoryStream();
                image.InputStream.CopyTo(str);
                // CopyTo leaves the stream at its end, so it is rewound before Image.FromStream
                // reads it.
                str.Position = 0;
                Image img = Image.FromStream(str);

                Bitmap newImage = new Bitmap(ImageSize, ImageSize);
                using (Graphics gr = Graphics.FromImage(newImage))
                {
                    gr.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    gr.DrawImage(img, 0, 0, ImageSize, ImageSize);

                    str = new MemoryStream();
                    newImage.Save(str, System.Drawing.Imaging.ImageFormat.Png);
                    str.Position = 0;
                }

                // ToArray returns the whole buffer whatever the stream position is.
                var bytes = str.ToArray();
                result += Convert.ToBase64String(bytes, 0, bytes.Length) + ";";
            }

            // AllowGet lets a GET request receive this JSON as well as a POST.
            return Json(new { Result = result }, JsonRequestBehavior.AllowGet);
        }
    }
}
