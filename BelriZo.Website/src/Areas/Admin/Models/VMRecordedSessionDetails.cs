/*
 * Turns a recorded session's business details into display strings for an admin view. The
 * constructor copies the identity, type, credential and user fields, formats the byte count as
 * size text, and formats start and end times. The duration is set only when both times are
 * present; otherwise Length stays null.
 */
using System;
using System.Linq;
using System.Web;
using BelriZo.Localization;
using System.ComponentModel.DataAnnotations;

using Kendo.Mvc;
using Kendo.Mvc.UI;
using Kendo.Mvc.UI.Fluent;
using BelriZo.Business;
using BelriZo.Business.Data;
using Credential = BelriZo.Business.Credential;
using BelriZo.Business.SessionRecording;

namespace BelriZo.Website.Areas.Admin.Models {
	public class VMRecordedSessionDetails {

		/// <summary>
		/// Private, so views and model binding cannot read it; only the constructor sets it.
		/// </summary>
		private Guid Id { get; set; }

		[Display(ResourceType =typeof(BelriZo_Website_Resources), Name = "RecordingSessionTypeLabel")]
		public ProxySessionType? Type { get; set; }

		public Credential Credential { get; set; }

		[Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "RecordingEntryNameLabel")]
		public string CredentialName { get; set; }

		[Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "User")]
		public string Username { get; set; }

		[Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "RecordingFileSizeLabel")]
		public string Size { get; set; }

		[Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "RecordingStartLabel")]
		public string TimeStarted { get; set; }

		[Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "RecordingEndLabel")]
		public string TimeEnded { get; set; }

		[Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "RecordingSessionDurationLabel")]
		public string Length {get;set;}

		/// <summary>
		/// Construct the view model from a RecordedSessionDetails blObj
		/// </summary>
		public VMRecordedSessionDetails(RecordedSessionDetails blObj) {
			this.Id = blObj.Id;
			this.Type = blObj.Type;
			this.CredentialName = blObj.CredentialName;
			this.Credential = blObj.Credential;
			this.Username = blObj.Username;
			this.Size = Pleasant.Formatters.SizeFormatter.ByteSize(blObj.DataLength, 2, true);
			// A missing start time becomes an empty string; "hh" is a 12-hour hour shown with AM/PM,
			// so 1:05 PM shows as 01:05 PM.
			this.TimeStarted = blObj.TimeStarted.HasValue ? blObj.TimeStarted.Value.ToString("MMMM dd, yyyy hh:mm:ss tt") : "";
			this.TimeEnded = blObj.TimeEnded.HasValue ? blObj.TimeEnded.Value.ToString("MMMM dd, yyyy hh:mm:ss tt") : "";
			// Either time missing leaves Length null rather than empty.
			if (blObj.TimeStarted != null && blObj.TimeEnded != null)
			{
				TimeSpan totalTime = new Pleasant.Core.Dtz(blObj.TimeEnded.Value) - new Pleasant.Core.Dtz(blObj.TimeStarted.Value);
				// The colons are escaped and "hh" is the TimeSpan's Hours part (0-23), so days are
				// dropped: 1 day 2h 3m 4s shows as 02:03:04, and a negative span prints without a
				// sign.
				this.Length = totalTime.ToString("hh\\:mm\\:ss");
			}
		}
	}
}
