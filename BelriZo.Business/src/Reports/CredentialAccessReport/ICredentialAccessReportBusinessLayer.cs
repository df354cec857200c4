/*
 * Declares the time spans a credential access report can cover, and a report layer. The layer
 * lists the access levels under a credential group and builds per-credential access rows for the
 * chosen span.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using BelriZo.Business.Data;
using Pleasant.Logging;
using Pleasant.Core;
using Pleasant.Processing;

namespace BelriZo.Business.Reports.CredentialAccessReport
{
	/// <summary>
	/// Each Display Name is a resource key looked up in BelriZo_Website_Resources, so every member
	/// needs a matching entry there for its label to show.
	/// </summary>
	public enum CredentialAccessDuration
	{
		[Display(Name = "LastMonth", ResourceType = typeof(Localization.BelriZo_Website_Resources))]
		LastMonth,
		[Display(Name = "Last3Months", ResourceType = typeof(Localization.BelriZo_Website_Resources))]
		Last3Months,
		[Display(Name = "Last6Months", ResourceType = typeof(Localization.BelriZo_Website_Resources))]
		Last6Months,
		[Display(Name = "Last12Months", ResourceType = typeof(Localization.BelriZo_Website_Resources))]
		Last12Months,
		[Display(Name = "CustomStartOnly", ResourceType = typeof(Localization.BelriZo_Website_Resources))]
		CustomStartOnly,
		[Display(Name = "CustomStartAndEnd", ResourceType = typeof(Localization.BelriZo_Website_Resources))]
		CustomStartAndEnd
	}
	public interface ICredentialAccessReportBusinessLayer
	{
		/// <summary>
		/// credentialGroupId is nullable, so the call can be made without a group.
		/// </summary>
		IList<CredentialAccessLevel> ReadNextCredentialAccessLevel(BelriZoDataContext context, Guid? credentialGroupId);
		/// <summary>
		/// GenerateReport takes the duration together with start and end values. DateTimeOffset is
		/// a struct, so callers pass a value even when the duration is one of the fixed spans.
		/// </summary>
		IList<CredentialAccessReportInfo> GenerateReport(BelriZoDataContext context, Guid credentialId, CredentialAccessDuration duration, DateTimeOffset start, DateTimeOffset end);
    }
}
