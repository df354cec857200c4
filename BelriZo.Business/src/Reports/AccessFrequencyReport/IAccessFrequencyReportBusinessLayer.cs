/*
 * Declares one report call that returns per-user access frequency for a time window, where either
 * end of the window may be null.
 */
using System;
using System.Collections.Generic;
using BelriZo.Business.Data;
using Pleasant.Core;
using Pleasant.Logging;

namespace BelriZo.Business.Reports.AccessFrequencyReport
{
	public interface IAccessFrequencyReportBusinessLayer
	{
		IList<UserAccessFrequency> GetUsersAccessFrequency(BelriZoDataContext dataContext, DateTimeOffset? timeStart, DateTimeOffset? timeEnd);
	}
}
