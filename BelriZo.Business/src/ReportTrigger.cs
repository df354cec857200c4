/*
 * Describes a scheduled report as flat properties. FromDataModel builds it from a stored trigger
 * and its processor, taking the cron expression from the trigger and every other value from the
 * processor's ReportEmailParameters. Type-specific options are copied only for the report types
 * that use them and are cleared otherwise. The remaining parameters are copied whatever the type.
 */
using System;
using System.Collections.Generic;
using BelriZo.Business.Reports.AllAccessReport;
using BelriZo.Business.Reports.CredentialAccessReport;
using BelriZo.Business.Data;

namespace BelriZo.Business
{
    public class ReportTrigger
    {
        public Guid ProcessorId { get; set; }

        public ReportType Type { get; set; }

        public string CronExpression { get; set; }

        public List<Guid> RecipientRoles { get; set; }

        public List<Guid> RecipientUsers { get; set; }

        public Guid? UserId { get; set; }

        public Guid? RoleId { get; set; }

        public int? DateDaysOffset { get; set; }

        public int? StrengthThreshold { get; set; }

        public bool ShowExpired { get; set; }

        public int? DaysOld { get; set; }

        public decimal? AttachmentSize { get; set; }

        public int? FromDateDaysOffset { get; set; }

        public int? ToDateDaysOffset { get; set; }

        public string AuditUserName { get; set; }

        public Guid StartFolderId { get; set; }

        public AllAccessColumns AccessColumns { get; set; }

        public Guid CredentialId { get; set; }

        public CredentialAccessDuration Duration { get; set; }

        public DateTimeOffset StartDate { get; set; }

        public DateTimeOffset EndDate { get; set; }

        public Guid CurrentUserId { get; set; }

        public string ActiveUserName { get; set; }

        public static ReportTrigger FromDataModel(IScheduledTrigger trigger, IProcessorInstance processor)
        {
            // Only trigger is checked; processor is dereferenced without a check.
            if (trigger == null) { throw new ArgumentNullException("trigger"); }
            var reportTrigger = new ReportTrigger();
            // ParameterObject must be ReportEmailParameters, otherwise the cast throws
            // InvalidCastException.
            var parameters = (ReportEmailParameters)processor.ParameterObject;
            reportTrigger.ProcessorId = processor.Id;
            reportTrigger.Type = parameters.Type;
            reportTrigger.CronExpression = trigger.CronExpression;
            reportTrigger.RecipientRoles = parameters.RecipientRoles;
            reportTrigger.RecipientUsers = parameters.RecipientUsers;
            reportTrigger.ActiveUserName = parameters.ActiveUserName;
            // Options that do not belong to the report type are cleared. For example, a RoleAccess
            // report keeps RoleId and gets a null UserId even if its parameters carry one.
            reportTrigger.UserId = reportTrigger.Type == ReportType.UserAccess ? parameters.UserId : (Guid?)null;
            reportTrigger.RoleId = reportTrigger.Type == ReportType.RoleAccess ? parameters.RoleId : (Guid?)null;
            reportTrigger.DateDaysOffset = reportTrigger.Type == ReportType.AllAccess ? parameters.DateDaysOffset: (int?)null;
            reportTrigger.StrengthThreshold = reportTrigger.Type == ReportType.PasswordStrength ? parameters.StrengthThreshold : (int?)null;
            // ShowExpired is not nullable, so reports other than PasswordStrength get false.
            reportTrigger.ShowExpired = reportTrigger.Type == ReportType.PasswordStrength ? parameters.ShowExpired : false;
            reportTrigger.DaysOld = reportTrigger.Type == ReportType.PasswordAge ? parameters.DaysOld : (int?)null;
            reportTrigger.AttachmentSize = reportTrigger.Type == ReportType.Attachment ? parameters.AttachmentSize : (decimal?)null;
            // The date range offsets apply to both AccessFrequency and PasswordAccess reports.
            reportTrigger.FromDateDaysOffset = reportTrigger.Type == ReportType.AccessFrequency || reportTrigger.Type == ReportType.PasswordAccess ? parameters.FromDateDaysOffset : (int?)null;
            reportTrigger.ToDateDaysOffset = reportTrigger.Type == ReportType.AccessFrequency || reportTrigger.Type == ReportType.PasswordAccess ? parameters.ToDateDaysOffset : (int?)null;
            // For other types this is an empty string, not null.
            reportTrigger.AuditUserName = reportTrigger.Type == ReportType.PasswordAccess ? parameters.AuditUsername : String.Empty;
            // From here on, values are copied for every report type, whether or not that type
            // reads them.
            reportTrigger.StartFolderId = parameters.StartFolderId;
            reportTrigger.AccessColumns = parameters.AccessColumns;
            reportTrigger.CredentialId = parameters.CredentialId;
            reportTrigger.Duration = parameters.Duration;
            // StartDate and EndDate are converted from the stored parameters through
            // TimeHelper.ParseRoundtrip.
            reportTrigger.StartDate = TimeHelper.ParseRoundtrip(parameters.StartDate);
            reportTrigger.EndDate = TimeHelper.ParseRoundtrip(parameters.EndDate);
            reportTrigger.CurrentUserId = parameters.CurrentUserId;
            return reportTrigger;
        }
    }
}
