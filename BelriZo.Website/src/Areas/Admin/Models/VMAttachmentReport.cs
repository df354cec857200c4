/*
 * View models for the attachment report: overall totals, plus one row per attached file for the
 * grid.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace BelriZo.Website.Areas.Admin.Models
{
	public class VMAttachmentReport
	{
		public int NumberOfAttachedFiles { get; set; }

		/// <summary>
		/// Total size is a long, while the size on each grid row is a decimal.
		/// </summary>
		public long SizeOfAttachedFiles { get; set; }

		public decimal InitialMinimumSize { get; set; }
	}

	public class VMAttachmentReport_GridAttachment
	{
		public Guid Id { get; set; }

		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "Path")]
		public string FullPath { get; set; }

		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "Filename")]
		public string AttachmentName { get; set; }

		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "ReportAttachmentSize")]
		public decimal Size { get; set; }
	}
}
