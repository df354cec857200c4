/*
 * Defines one Permission subclass for each administrative capability, each keyed by a fixed GUID
 * string. Every class has the same shape: a public const Id, an Identifier override that returns
 * that constant, and Name and Description overrides that return fixed display text. Since Id is a
 * const string, it can be used in attribute arguments and switch cases. String == comparisons
 * against it are case-sensitive, so a lowercase form of the same GUID would not match. None of the
 * subclasses adds fields of its own.
 */
using System;
using Pleasant.Authorization;
using Pleasant.Logging;
using BelriZo.Business.Data;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Puts several separate areas of global settings under one identifier, so private folder
    /// defaults, link behaviour and SMTP configuration cannot be told apart through this class.
    /// </summary>
    public class GlobalSettingsPermission : Permission
    {
        public const string Id = "41C0DDAC-B766-4160-8645-2040D3F24C6F";

        public override string Identifier
        {
            get { return Id; }
        }

        public override string Name
        {
            get { return "Global Settings"; }
        }

        public override string Description
        {
            get { return "Allows the user to edit Global Settings such as Private Folder defaults, Web Client link behaviour, and SMTP Configuration."; }
        }
    }

    /// <summary>
    /// Covers the client configuration files that users download automatically. Its display name is
    /// the class name without the Permission suffix.
    /// </summary>
    public class ClientConfigPermission : Permission
    {
        public const string Id = "CDA531DA-6375-429B-9897-8F0001508585";

        public override string Identifier
        {
            get { return Id; }
        }

        public override string Name
        {
            get { return "Client Config"; }
        }

        public override string Description
        {
            get { return "Allows the user to set up KeePass client config files that will be automatically downloaded by users."; }
        }
    }

    /// <summary>
    /// Covers creating, editing and deleting access levels. Viewing the access levels report needs
    /// the separate AccessLevelsReportPermission.
    /// </summary>
    public class AccessLevelsPermission : Permission
    {
        public const string Id = "45CCE270-4E1D-4961-A1BD-1E3A62F2B53B";

        public override string Identifier
        {
            get { return Id; }
        }

        public override string Name
        {
            get { return "Access Levels"; }
        }

        public override string Description
        {
            get { return "Allows the user to create/edit/delete Access Levels."; }
        }
    }

    /// <summary>
    /// The display Name says "Notification Levels", while the class name and Description say
    /// notification trigger levels, so look it up by Id rather than by Name.
    /// </summary>
    public class NotificationTriggerPermission : Permission
    {
        public const string Id = "1081C691-9B4E-424E-8254-5B17921AE9A8";

        public override string Identifier
        {
            get { return Id; }
        }

        public override string Name
        {
            get { return "Notification Levels"; }
        }

        public override string Description
        {
            get { return "Allows the user to create/edit/delete Notification Trigger Levels."; }
        }
    }

    /// <summary>
    /// Covers require-comment triggers, with the same create, edit and delete scope that
    /// AccessLevelsPermission and NotificationTriggerPermission describe.
    /// </summary>
    public class CommentTriggerPermission : Permission
    {
        public const string Id = "1C7CC003-D871-474C-B846-7F64D3B9AFF4";

        public override string Identifier
        {
            get { return Id; }
        }

        public override string Name
        {
            get { return "Comment Triggers"; }
        }

        public override string Description
        {
            get { return "Allows the user to create/edit/delete Require-Comment Triggers."; }
        }
    }

    /// <summary>
    /// Only viewing the event logs. Changing how logging behaves belongs to
    /// EditLogSettingsPermission, which has its own identifier.
    /// </summary>
    public class ViewLoggedEventsPermission : Permission
    {
        public const string Id = "CA5D859F-6D8C-4AE6-95CC-D13324F1B582";

        public override string Identifier
        {
            get { return Id; }
        }

        public override string Name
        {
            get { return "View Logged Events"; }
        }

        public override string Description
        {
            get { return "Allows the user to view the system event logs."; }
        }
    }

    /// <summary>
    /// Write access to log settings, with an identifier distinct from ViewLoggedEventsPermission.
    /// </summary>
    public class EditLogSettingsPermission : Permission
    {
        public const string Id = "94B49245-7647-4496-A47B-F76B4729527A";

        public override string Identifier
        {
            get { return Id; }
        }

        public override string Name
        {
            get { return "Edit Log Settings"; }
        }

        public override string Description
        {
            get { return "Allows the user to edit the system event log settings."; }
        }
    }

    /// <summary>
    /// The description covers creating and editing password profiles and does not mention deleting
    /// them.
    /// </summary>
    public class EditPasswordProfilesPermission : Permission
    {
        public const string Id = "8818C787-5B6F-4E57-B985-297818DB923F";

        public override string Identifier
        {
            get { return Id; }
        }

        public override string Name
        {
            get { return "Edit Password Profiles"; }
        }

        public override string Description
        {
            get { return "Allows the user to create or edit password profiles."; }
        }
    }

    /// <summary>
    /// The class name speaks of downloads, while the displayed Name speaks of download instructions
    /// and the Description of the Client Download page.
    /// </summary>
    public class KeePassDownloadPermission : Permission
    {
        public const string Id = "3ECE24F1-101D-4715-86F1-517C84C4FFDF";

        public override string Identifier
        {
            get { return Id; }
        }

        public override string Name
        {
            get { return "View Client Download Instructions"; }
        }

        public override String Description
        {
            get { return "Allows the user to access the Client Download page."; }
        }
    }

    /// <summary>
    /// Opens the session recordings page, but by its Description each recorded session still needs
    /// its own grant before it can be viewed.
    /// </summary>
    public class ViewRecordedSessionsPermission : Permission
    {
        public const string Id = "C57E32FB-E607-4F4E-A697-56A2486105C6";

        public override string Identifier
        {
            get { return Id; }
        }

        public override string Name
        {
            get { return "View Recorded SSO Sessions"; }
        }

        public override String Description
        {
            get { return "Allows the user to access the SSO Session Recordings page and view Sessions for which they have been granted permission to."; }
        }
    }

    /// <summary>
    /// Every class in this file whose name ends in ReportPermission or ReportsPermission has a Name
    /// starting with "View", and each report has its own identifier.
    /// </summary>
    public class SettingsReportPermission : Permission
    {
        public const string Id = "DB479558-B936-4697-9CEE-90F6FF83C8EB";

        public override string Identifier
        {
            get { return Id; }
        }

        public override string Name
        {
            get { return "View Settings Report"; }
        }

        public override String Description
        {
            get { return "Allows the user to view the settings report."; }
        }
    }

    /// <summary>
    /// Covers the all-access report, which is kept apart from the per-credential and per-user
    /// access history reports below.
    /// </summary>
    public class AllAccessReportPermission : Permission
    {
        public const string Id = "B2D1783C-74AF-453D-A9F8-51F6146B433E";

        public override string Identifier
        {
            get { return Id; }
        }

        public override string Name
        {
            get { return "View All Access Report"; }
        }

        public override String Description
        {
            get { return "Allows the user to view the all-access report."; }
        }
    }

    /// <summary>
    /// The class name says credential access, while the displayed Name calls it the password access
    /// history report.
    /// </summary>
    public class CredentialAccessReportPermission : Permission
    {
        public const string Id = "A4A13E12-5B82-4F8F-97C2-7ACC3074F479";

        public override string Identifier
        {
            get { return Id; }
        }

        public override string Name
        {
            get { return "View Password Access History Report"; }
        }

        public override String Description
        {
            get { return "Allows the user to view the password access history report."; }
        }
    }

    /// <summary>
    /// Covers the access history report shown by user, a separate grant from
    /// CredentialAccessReportPermission.
    /// </summary>
    public class UserAccessHistoryReportPermission : Permission
    {
        public const string Id = "D399B5C0-2919-49D1-8D80-B898C191B329";

        public override string Identifier
        {
            get { return Id; }
        }

        public override string Name
        {
            get { return "View User Access History Report"; }
        }

        public override String Description
        {
            get { return "Allows the user to view the user access history report."; }
        }
    }

    /// <summary>
    /// Covers only viewing the access levels report. Editing access levels is governed by
    /// AccessLevelsPermission.
    /// </summary>
    public class AccessLevelsReportPermission : Permission
    {
        public const string Id = "83AF6B2D-C20F-4B1B-9B28-F794DB53F816";

        public override string Identifier
        {
            get { return Id; }
        }

        public override string Name
        {
            get { return "View Access Levels Report"; }
        }

        public override String Description
        {
            get { return "Allows the user to view the access levels report."; }
        }
    }

    /// <summary>
    /// One grant covers two reports, password expiry and password age, unlike the other report
    /// permissions, which each cover a single report.
    /// </summary>
    public class PasswordReportsPermission : Permission
    {
        public const string Id = "508F586A-9B95-469C-AD9A-C7088AD8118E";

        public override string Identifier
        {
            get { return Id; }
        }

        public override string Name
        {
            get { return "View Password Reports"; }
        }

        public override String Description
        {
            get { return "Allows the user to view the password expiry and age reports."; }
        }
    }

    /// <summary>
    /// Covers the access frequency report. Like the other report classes, it adds nothing beyond
    /// its identifier and text.
    /// </summary>
    public class AccessFrequencyReportPermission : Permission
    {
        public const string Id = "0C29942A-7418-46D8-A2CA-C73B086D7EC2";

        public override string Identifier
        {
            get { return Id; }
        }

        public override string Name
        {
            get { return "View Access Frequency Report"; }
        }

        public override String Description
        {
            get { return "Allows the user to view the access frequency report."; }
        }
    }

    /// <summary>
    /// Covers the load report.
    /// </summary>
    public class LoadReportPermission : Permission
    {
        public const string Id = "749FB9C1-C791-4AFF-8E77-AA517BA080E6";

        public override string Identifier
        {
            get { return Id; }
        }

        public override string Name
        {
            get { return "View Load Report"; }
        }

        public override String Description
        {
            get { return "Allows the user to view the load report."; }
        }
    }

    /// <summary>
    /// Covers the password strength report, which is separate from the expiry and age reports under
    /// PasswordReportsPermission.
    /// </summary>
    public class PasswordStrengthReportPermission : Permission
    {
        public const string Id = "65E37C1C-261C-41BF-BD1D-DE3B512611A1";

        public override string Identifier
        {
            get { return Id; }
        }

        public override string Name
        {
            get { return "View Password Strength Report"; }
        }

        public override String Description
        {
            get { return "Allows the user to view the password strength report."; }
        }
    }

    /// <summary>
    /// Puts two operations under one identifier: scheduling automated backups and restoring the
    /// database from a backup.
    /// </summary>
    public class DatabaseBackupRestorePermission : Permission
    {
        public const string Id = "525407E9-FCD0-4E21-B41F-21D783579E51";

        public override string Identifier
        {
            get { return Id; }
        }

        public override string Name
        {
            get { return "Backup and Restore Database"; }
        }

        public override String Description
        {
            get { return "Allows the user to schedule automated database backups and restore the database from a backup."; }
        }
    }

    /// <summary>
    /// Covers the role report.
    /// </summary>
    public class RoleReportPermission : Permission
    {
        public const string Id = "3C57B4A4-EACF-499B-8A0D-9A88ABBDD9D9";

        public override string Identifier
        {
            get { return Id; }
        }

        public override string Name
        {
            get { return "View Role Report"; }
        }

        public override String Description
        {
            get { return "Allows the user to view the role report."; }
        }
    }

    /// <summary>
    /// Covers the attachment report.
    /// </summary>
    public class AttachmentReportPermission : Permission
    {
        public const string Id = "B6C15E17-424E-4CAB-B316-EFBF4375B53F";

        public override string Identifier
        {
            get { return Id; }
        }

        public override string Name
        {
            get { return "View Attachment Report"; }
        }

        public override String Description
        {
            get { return "Allows the user to view the attachment report."; }
        }
    }

    /// <summary>
    /// Covers administering challenge policies. AuditEvent has ChallengePolicyId and
    /// ChallengePolicyName fields for the same kind of entity.
    /// </summary>
    public class ChallengePoliciesPermission : Permission
    {
        public const string Id = "F313AF1B-F6E4-41E8-9066-E6C860F3E3DB";

        public override string Identifier
        {
            get { return Id; }
        }

        public override string Name
        {
            get { return "Challenge Policies"; }
        }

        public override String Description
        {
            get { return "Allows the user to administer challenge policies."; }
        }
    }

    /// <summary>
    /// Not a report viewer: it covers triggers that email reports automatically, and its Name does
    /// not begin with "View".
    /// </summary>
    public class ReportSchedulePermission : Permission
    {
        public const string Id = "B261825E-BAFE-4635-AA2F-9A5F14DBB58D";

        public override string Identifier
        {
            get { return Id; }
        }

        public override string Name
        {
            get { return "Report Scheduling"; }
        }

        public override String Description
        {
            get { return "Allows the user to setup triggers for automatic emailing of reports."; }
        }
    }

    /// <summary>
    /// Covers the enrollment report.
    /// </summary>
    public class EnrollmentReportPermission : Permission
    {
        public const string Id = "E76ED395-3327-4CE5-95C4-B971572CA0B4";

        public override string Identifier
        {
            get { return Id; }
        }

        public override string Name
        {
            get { return "View Enrollment Report"; }
        }

        public override String Description
        {
            get { return "Allows the user to view the enrollment report."; }
        }
    }

    /// <summary>
    /// Covers editing system templates. Its overrides are declared with String instead of string,
    /// which is the same type in C#.
    /// </summary>
    public class TemplatePermission : Permission
    {
        public const string Id = "731FB1DA-6528-4377-9BD4-E5E463EE2E8C";

        public override String Identifier
        {
            get { return Id; }
        }

        public override String Name
        {
            get { return "Edit System Templates"; }
        }

        public override String Description
        {
            get { return "Allows the user to edit system templates."; }
        }
    }
}
