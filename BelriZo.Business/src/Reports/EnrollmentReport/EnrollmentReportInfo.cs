/*
 * Holds the three totals that GetEnrollmentReportInfo computes for the enrollment report summary.
 */
namespace BelriZo.Business.Reports.EnrollmentReport
{
    public class EnrollmentReportInfo
    {
        public int EnrolledCount { get; set; }
        public int UnenrolledCount { get; set; }
        public int UnableToEnrollCount { get; set; }

        /// <summary>
        /// The arguments are positional: enrolled, then unenrolled, then unable to enroll.
        /// </summary>
        public EnrollmentReportInfo(int enroll,int unenroll,int unable)
        {
            EnrolledCount = enroll;
            UnenrolledCount = unenroll;
            UnableToEnrollCount = unable;
        }
    }
}
