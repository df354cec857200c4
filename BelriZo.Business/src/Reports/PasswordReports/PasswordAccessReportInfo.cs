/*
 * Read-only row for a password access report, pairing one credential with one audit event type and
 * the time of that access. The Display attributes take their captions from the website resource
 * class. The constructor copies the credential's identity, location, dates, permission flags and
 * comment prompts.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.IO;
using BelriZo.Business.Data;
using BelriZo.Localization;

namespace BelriZo.Business.Reports.PasswordReports
{
    
    [ReadOnly(true)]
    public class PasswordAccessReportInfo
    {
        public Guid Id { get; set; }
        public Guid ParentId { get; set; }
        
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Name")]
        public string Name { get; set; }
        
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Username")]
        public string Username { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "URL")]
        public string Url { get; set; }
        
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Path")]
        public string Path { get; set; }

        [Display(ResourceType =typeof(BelriZo_Website_Resources),Name="ReportPasswordAccessDate")]
        public DateTimeOffset AccessDate { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "ExpiryDate")]
        public DateTimeOffset? ExpireDate { get; set; }
        
        /// <summary>
        /// Not set by the constructor, so it stays false unless the caller assigns it.
        /// </summary>
        public bool Expired { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "ReportPasswordModifiedDate")]
        public DateTimeOffset? PasswordLastModifiedDate { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "ReportPasswordModifiedBy")]
        public string PasswordLastModifiedBy { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "ReportAccessType")]
        public string AuditEventName { get; set; }

        public bool CanEdit { get; set; }

        public bool CanDelete { get; set; }

        public bool CanCopyPassword { get; set; }

        public bool AskForCommentOnViewPassword { get; set; }

        public bool AskForCommentOnModifyEntries { get; set; }

        /// <summary>
        /// Both credential and auditEvent are dereferenced, so neither may be null.
        /// </summary>
        public PasswordAccessReportInfo(Credential credential,IAuditEventType auditEvent, DateTimeOffset accessDate)
        {
            AuditEventName = auditEvent.Name;
            AccessDate = accessDate;
            Id = credential.Id;
            // ParentId holds the credential's group id, linking the row to its folder.
            ParentId = credential.CredentialGroupId;
            Name = credential.Name;
            Username = credential.Username;
            Url = credential.Url;
            // The modified date is taken from the credential's Created value.
            PasswordLastModifiedDate = credential.Created;
            ExpireDate = credential.Expires;
            CanEdit = credential.HasModifyEntriesAccess;
            CanDelete = credential.HasDeleteEntriesAccess;
            // Copy permission follows the credential's view-password access.
            CanCopyPassword = credential.HasViewEntryPasswordAccess;
            AskForCommentOnViewPassword = credential.AskForCommentOnViewPassword;
            AskForCommentOnModifyEntries = credential.AskForCommentOnModifyEntries;
        }
    }
}
