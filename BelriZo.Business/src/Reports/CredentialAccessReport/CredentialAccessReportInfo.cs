/*
 * Carries one report row: the audit event id, its time, the session user name, the event type name
 * and its status. The Display attributes give each column a localized label from the website
 * resources, while Id has none.
 */
using System;
using System.ComponentModel.DataAnnotations;
using BelriZo.Localization;

namespace BelriZo.Business.Reports.CredentialAccessReport
{
    public class CredentialAccessReportInfo
    {
        public Guid Id { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "DateSlashTime")]
        public DateTimeOffset? Date { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "User")]
        public string Username { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "EventType")]
        public string Event { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Status")]
        public AuditStatusEnum? Status { get; set; }
    }
}
