/*
 * Holds a challenge policy's settings, such as answer thresholds, the attempt limit and the
 * required email and two-factor steps, and maps them between business object and data model.
 * Reading also collects the names of the model's user policies into a list. Writing back copies
 * only the scalar settings and leaves the model's Id and user policies as they were.
 */
using BelriZo.Business.Data;
using System;
using System.Collections.Generic;
using System.Linq;


namespace BelriZo.Business
{
    public class ChallengePolicy
    {
        #region Public Properties

        public Guid Id { get; set; }
        public string Title { get; set; }
        public int MustAnswerAtLeast { get; set; }
        public int MinToEnroll { get; set; }
        public int MaxAttempts { get; set; }
        public bool Disabled { get; set; }
        public bool EmailRequired { get; set; }
        public bool TwoFactorRequired { get; set; }
        public bool OneAtATime { get; set; }

        public bool AlertAdmins { get; set; }


        /// <summary>
        /// Filled from the names of the model's UserPolicies. CopyToDataModel does not write this
        /// list back.
        /// </summary>
        public List<string> Policies { get; set; }
        #endregion


        #region Static Methods

        /// <summary>
        /// Returns null for a null model. The policy names are materialized with ToList, so the
        /// list is built at load time rather than re-read from the model later.
        /// </summary>
        public static ChallengePolicy FromDataModel(IChallengePolicy model)
        {
            if (model == null)
            {
                return null;
            }

            ChallengePolicy policy;

            policy = new ChallengePolicy
            {
                Id = model.Id,
                Title = model.Title,
                MustAnswerAtLeast = model.MustAnswerAtLeast,
                MinToEnroll = model.MinToEnroll,
                MaxAttempts = model.MaxAttempts,
                Disabled = model.Disabled,
                EmailRequired = model.EmailRequired,
                TwoFactorRequired = model.TwoFactorRequired,
                OneAtATime = model.OneAtATime,
                AlertAdmins = model.AlertAdmins,
                Policies = model.UserPolicies.Select(x => x.Name).ToList(),
            };

            return policy;
        }


        /// <summary>
        /// Id and Policies are not copied, so the target model keeps its own identity and policy
        /// links.
        /// </summary>
        public void CopyToDataModel(IChallengePolicy model)
        {
            model.Title = Title;
            model.MustAnswerAtLeast = MustAnswerAtLeast;
            model.MinToEnroll = MinToEnroll;
            model.MaxAttempts = MaxAttempts;
            model.Disabled = Disabled;
            model.EmailRequired = EmailRequired;
            model.TwoFactorRequired = TwoFactorRequired;
            model.OneAtATime = OneAtATime;
            model.AlertAdmins = AlertAdmins;
        }

        #endregion
    }
}
