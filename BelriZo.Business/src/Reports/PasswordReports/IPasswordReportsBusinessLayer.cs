/*
 * Declares password report queries: credentials expired by a given time, credential age for a
 * number of days, and one user's credential access between two Dtz values.
 */
using System;
using System.Collections.Generic;
using BelriZo.Business.Data;
using Pleasant.Core;

namespace BelriZo.Business.Reports.PasswordReports
{
	public interface IPasswordReportsBusinessLayer
	{
		IList<Credential> GetCredentialsForUserExpiredBy(BelriZoDataContext dataContext, DateTimeOffset time);
		IList<PasswordAgeReportInfo> GetCredentialsAge(BelriZoDataContext dataContext, Int32 daysOld);
		IList<PasswordAccessReportInfo> GetCredentialsAccess(BelriZoDataContext dataContext, string username, Dtz start, Dtz end);
	}
}
