/*
 * Holds one row of the per-user enrollment report, filled by GetUserEnrollmentInfo. Each Display
 * attribute takes its column label from a key in the BelriZo_Website_Resources resource class.
 */
using System;
using System.ComponentModel.DataAnnotations;
using BelriZo.Localization;

namespace BelriZo.Business.Reports.EnrollmentReport
{
    public class UserEnrollmentInfo
    {
        public Guid Id { get; set; }
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "FullName")]
        public string FullName { get; set; }
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "UsernameWithSpace")]
        public string UserName { get; set; }
        /// <summary>
        /// This is empty when the user has no challenge policy.
        /// </summary>
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "EnrollmentReportChallengePolicy")]
        public string ChallengePolicy { get; set; }
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "EnrollmentReportEnrolled")]
        public bool Enrolled { get; set; }
        /// <summary>
        /// Comes from VerifyUserCanEnrollSelfForChallengePolicy, not from the enrollment status.
        /// </summary>
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "EnrollmentReportEnrollSelf")]
        public bool CanEnroll { get; set; }
        /// <summary>
        /// This flag and the two after it copy the question, email and two-factor parts of the
        /// user's enrollment status.
        /// </summary>
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "EnrollmentReportAnswered")]
        public bool QuestionsConfig { get; set; }
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "EnrollmentReportEmail")]
        public bool EmailConfig { get; set; }
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "EnrollmentReportTwoFactor")]
        public bool TwoFactorConfig { get; set; }
    }
}
