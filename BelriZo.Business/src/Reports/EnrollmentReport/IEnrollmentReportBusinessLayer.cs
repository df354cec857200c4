/*
 * Defines the two enrollment report queries, summary totals and per-user rows, each run against a
 * caller-supplied data context.
 */
using System.Collections.Generic;

namespace BelriZo.Business.Reports.EnrollmentReport
{
    public interface IEnrollmentReportBusinessLayer
    {
        EnrollmentReportInfo GetEnrollmentReportInfo(BelriZoDataContext dataContext);
        IList<UserEnrollmentInfo> GetUserEnrollmentInfo(BelriZoDataContext dataContext);
    }
}
