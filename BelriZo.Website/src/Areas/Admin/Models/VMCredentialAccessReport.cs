/*
 * Form model for the credential access report. It holds the chosen credential, a duration choice
 * and an explicit start and end date. The constructor sets the defaults.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using BelriZo.Business.Reports.CredentialAccessReport;

namespace BelriZo.Website.Areas.Admin.Models
{
	public class VMCredentialAccessReport
	{
		public Guid CredentialId { get; set; }

		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "Duration")]
		public CredentialAccessDuration Duration { get; set; }

		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "StartDate")]
		public DateTimeOffset StartDate { get; set; }

		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "EndDate")]
		public DateTimeOffset EndDate { get; set; }

		/// <summary>
		/// Marked read-only for component-model consumers; it holds the credential's path as an
		/// array of ids.
		/// </summary>
		[ReadOnly(true)]
		public Guid[] CredentialPath { get; set; }

		/// <summary>
		/// Defaults to a one-month window ending now, matching the LastMonth duration.
		/// </summary>
		public VMCredentialAccessReport()
		{
			Duration = CredentialAccessDuration.LastMonth;
			
			// Reading Now once gives both dates the same instant, so the window is exactly one
			// calendar month.
			DateTimeOffset currentDateTime = DateTimeOffset.Now;
			// AddMonths keeps the day of the month when it can; if the previous month is shorter,
			// it uses that month's last day.
			StartDate = currentDateTime.AddMonths(-1);
			EndDate = currentDateTime;
		}
	}
}
