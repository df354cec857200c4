/*
 * Carries the settings for an emailed report from scheduling to ReportEmailProcessor, which hands
 * them to IReportEmailService to resolve recipients and build the link, subject, body and
 * attachment. Serializable marks the class for runtime serialization.
 */
using System;
using BelriZo.Business.Data;
using BelriZo.Business.Reports.AllAccessReport;
using BelriZo.Business.Reports.CredentialAccessReport;

namespace BelriZo.Business
{
    [Serializable]
    public class ReportEmailParameters
    {
        public ReportType Type { get; set; }
        /// <summary>
        /// RecipientRoles and RecipientUsers together go to GetEmailAddresses to produce the
        /// recipient list.
        /// </summary>
        public System.Collections.Generic.List<System.Guid> RecipientRoles { get; set; }
        public System.Collections.Generic.List<System.Guid> RecipientUsers { get; set; }
        public Guid UserId { get; set; }
        public Guid RoleId { get; set; }
        /// <summary>
        /// The offsets are nullable, so an unset value is distinct from zero days.
        /// </summary>
        public int? DateDaysOffset { get; set; }
        public int StrengthThreshold { get; set; }
        public bool ShowExpired { get; set; }
        public int DaysOld { get; set; }
        public decimal AttachmentSize { get; set; }
        public string AuditUsername { get; set; }
        public int? FromDateDaysOffset { get; set; }
        public int? ToDateDaysOffset { get; set; }
        public string BaseUrl { get; set; }
        public Guid StartFolderId { get; set; }
        public AllAccessColumns AccessColumns { get; set; }
        public Guid CredentialId { get; set; }
        public CredentialAccessDuration Duration { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public Guid CurrentUserId { get; set; }
        public string ActiveUserName { get; set; }
        public string IpAddress { get; set; }
        public string SessionId { get; set; }
        public AuditSessionType SessionType { get; set; }
    }
}
