/*
 * Declares enrollment report calls: summary info for the whole data context and a list of
 * enrollment info per user.
 */
using System.Collections.Generic;
using BelriZo.Business.Data;
using CommonServiceLocator;
using BeltaTor.DirectoryServices;
using BeltaTor.Model;

namespace BelriZo.Business.Reports.EnrollmentReport
{
	public interface IEnrollmentReportBusinessLayer
	{
		
		EnrollmentReportInfo GetEnrollmentReportInfo(BelriZoDataContext dataContext);
		IList<UserEnrollmentInfo> GetUserEnrollmentInfo(BelriZoDataContext dataContext);
	}
}
