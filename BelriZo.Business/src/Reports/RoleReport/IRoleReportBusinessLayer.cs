/*
 * Declares one call that builds role report info from a data context.
 */
using BelriZo.Business.Data;
using Pleasant.Logging;
namespace BelriZo.Business.Reports.RoleReport
{
	public interface IRoleReportBusinessLayer
	{
		RoleReportInfo GetRoleReportInfo(BelriZoDataContext context);
	}
}
