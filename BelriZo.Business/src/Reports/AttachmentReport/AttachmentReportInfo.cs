/*
 * Describes one row of the attachment report: an id, the full path, the file name and the size.
 * The Display attributes take each column label from the localized website resources, so labels
 * change with the resource file and not with the property names.
 */
using System;
using System.ComponentModel.DataAnnotations;
using BelriZo.Localization;

namespace BelriZo.Business.Reports.AttachmentReport
{
    public class AttachmentReportInfo
    {
        public Guid Id { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Path")]
        public string FullPath { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Filename")]
        public string AttachmentName { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "ReportAttachmentSize")]
        public decimal Size { get; set; }
    }
}
