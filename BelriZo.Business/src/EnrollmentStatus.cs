/*
 * A plain set of flags for the email, two-factor and question enrollment steps, plus Enabled and
 * Enrolled flags.
 */
namespace BelriZo.Business
{
    public class EnrollmentStatus
    {

        #region Public Properties

        public bool EmailStatus { get; set; }
        public bool TwoFactorStatus { get; set; }
        public bool QuestionStatus { get; set; }
        public bool Enabled { get; set; }
        public bool Enrolled { get; set; }

        #endregion
    }
}
