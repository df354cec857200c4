/*
 * Declares two calls that build an access report tree and return its root ReportNode: one for a
 * user id and one for a role id.
 */
using System;
using System.Linq.Expressions;
using BelriZo.Business.Data;
using Pleasant.Core;
using Pleasant.Logging;
using Pleasant.Processing;

namespace BelriZo.Business.Reports.AccessReport
{
	public interface IAccessReportBusinessLayer
	{
		ReportNode GetAccessTreeForUser(BelriZoDataContext dataContext,Guid userId);
		ReportNode GetAccessTreeForRole(BelriZoDataContext dataContext,Guid roleId);
	}
}
