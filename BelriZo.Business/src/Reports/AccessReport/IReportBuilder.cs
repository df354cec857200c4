/*
 * Declares a builder that turns a list of access rows into a ReportNode tree.
 */
using System.Collections.Generic;
using BelriZo.Business.Data;

namespace BelriZo.Business.Reports.AccessReport
{
	public interface IReportBuilder
	{
		ReportNode Build(IList<IAccessRow> accessRows);
	}
}
