/*
 * Form model for the all-access report: it holds the starting folder and one checkbox per optional
 * column, and GetColumnsEnum folds the ticked boxes into a single AllAccessColumns flags value.
 */
using System;
using System.ComponentModel.DataAnnotations;
using BelriZo.Business.Reports.AllAccessReport;

namespace BelriZo.Website.Areas.Admin.Models
{
	public class VMAllAccessReport
	{
		/// <summary>
		/// Folder the report starts from; the column choices do not affect it.
		/// </summary>
		public Guid StartingFolderId { get; set; }

		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "ShowCredentialObjectName")]
		public bool ShowCredObjName { get; set; }

		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "ShowCredentialObjectID")]
		public bool ShowCredObjId { get; set; }

		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "ShowUserName")]
		public bool ShowUserName { get; set; }

		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "ShowAccessLevelName")]
		public bool ShowAccessLevelName { get; set; }

		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "ShowAccessLevelID")]
		public bool ShowAccessLevelId { get; set; }

		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "ShowAccessExpiry")]
		public bool ShowAccessExpiry { get; set; }

		/// <summary>
		/// Begins from None and ORs in one flag for each ticked box, so no ticks give None. The
		/// checks do not depend on each other, so their order does not change the result.
		/// </summary>
		public AllAccessColumns GetColumnsEnum()
		{
			AllAccessColumns columns = AllAccessColumns.None;
			// Credential object name and ID are separate flags and can be chosen independently.
			if (ShowCredObjName) { columns |= AllAccessColumns.CredObjName; }
			if (ShowCredObjId) { columns |= AllAccessColumns.CredObjId; }
			if (ShowUserName) { columns |= AllAccessColumns.UserName; }
			// The access level checkboxes map to the access level columns, AccessLevelName and
			// AccessLevelId.
			if (ShowAccessLevelName) { columns |= AllAccessColumns.AccessLevelName; }
			if (ShowAccessLevelId) { columns |= AllAccessColumns.AccessLevelId; }
			// For example, ticking user name and expiry gives UserName | AccessExpiry.
			if (ShowAccessExpiry) { columns |= AllAccessColumns.AccessExpiry; }
			return columns;
		}
	}
}
