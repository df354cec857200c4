/*
 * Backs an admin screen that creates, edits and lists scheduled report triggers. The parameterless
 * constructor gives an empty form with every All Access column switched on. The model constructor
 * copies a stored ReportTrigger and looks up each referenced role, user, folder and credential
 * through DataScope.CurrentRepository. It keeps only the ids that still resolve and records a
 * count or flag for each one that does not, and it splits every signed day offset into a When
 * value and a non-negative size. AdditionalParametersStr and ErrorMessageStr turn that state into
 * HTML summary text. Validate checks the cron text, the recipients, the parameters the chosen Type
 * needs and the given user's permissions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.ComponentModel.DataAnnotations;
using BelriZo.Business;
using System.Web.Mvc;
using BelriZo.Website.Models;
using BelriZo.Localization;
using System.ComponentModel;
using BelriZo.Website.Areas.Admin.Models;
using Pleasant.Core;
using BeltaTor.Mvc.Localization;
using BelriZo.Business.Reports.CredentialAccessReport;
using BeltaTor.Model;
using BelriZo.Business.Data;
using MelveTec;
using Quartz;
using IUser = BelriZo.Business.Data.IUser;
using IRole = BelriZo.Business.Data.IRole;

namespace BelriZo.Website.Areas.Admin.Models {
    /// <summary>
    /// Carries the fields for every report type at once. The model constructor fills only the group
    /// for the current Type; the rest keep their defaults and are ignored by the string builders
    /// and Validate.
    /// </summary>
    public class VMReportTrigger {

        /// <summary>
        /// Here RecipientRoles, RecipientUsers and both name lists stay null, so RecipientRolesStr
        /// and RecipientUsersStr return "" and Validate treats the recipients as empty. AllAccessVm
        /// starts with all six columns on and StartingFolderId left at its default.
        /// </summary>
        public VMReportTrigger() {
            this.AllAccessVm = new VMAllAccessReport() {
                ShowAccessExpiry = true,
                ShowAccessLevelId = true,
                ShowAccessLevelName = true,
                ShowCredObjId = true,
                ShowCredObjName = true,
                ShowUserName = true,
            };
        }

        /// <summary>
        /// Every lookup goes through DataScope.CurrentRepository, so an active data scope is
        /// checked first and a plain Exception is thrown without one. bl and context are used only
        /// for the CredentialAccess path, and webClientMainUrl only for its link.
        /// </summary>
        public VMReportTrigger(ReportTrigger model, string webClientMainUrl, IBelriZoBusinessLayer bl, BelriZoDataContext context) {
            if(!DataScope.HasCurrentRepository)
                throw new Exception("Call from within a datascope");
            this.ProcessorId = model.ProcessorId;
            this.Type = model.Type;
            this.CronExpression = model.CronExpression;
            // The raw stored lists are copied first so the invalid counts below can be measured
            // against them. They are replaced with the resolved ids further down.
            this.RecipientRoles = model.RecipientRoles;
            this.RecipientUsers = model.RecipientUsers;
            // Each stored id is looked up on its own and lookups that return null are dropped. A
            // duplicated id resolves twice and stays twice. For example, 3 stored role ids with
            // one deleted role leave 2 entries.
            var recipientRoles = model.RecipientRoles.Select(m => DataScope.CurrentRepository.SingleOrDefault<IRole>(m)).Where(m => m != null).Select(m => new { m.Id, m.Name }).ToList();
            var recipientUsers = model.RecipientUsers.Select(m => DataScope.CurrentRepository.SingleOrDefault<IUser>(m)).Where(m => m != null).Select(m => new { m.Id, m.UserName }).ToList();
            this.RecipientRoleNames = recipientRoles.Select(m => m.Name).ToList();
            this.RecipientUserNames = recipientUsers.Select(m => m.UserName).ToList();
            this.CurrentUserId = model.CurrentUserId;
            this.ActiveUserName = model.ActiveUserName;
            // Stored count minus resolved count gives the number of stale references, for example
            // 3 - 2 = 1. This must run before RecipientRoles is overwritten on the next lines, or
            // the result would always be 0.
            this.NumInvalidRecipientRoles = this.RecipientRoles.Count - this.RecipientRoleNames.Count;
            this.NumInvalidRecipientUsers = this.RecipientUsers.Count - this.RecipientUserNames.Count;
            // Keeping only resolved ids means a trigger saved from this model drops references to
            // roles and users that no longer exist. The id lists stay in the same order and length
            // as the name lists.
            this.RecipientRoles = recipientRoles.Select(m => m.Id).ToList();
            this.RecipientUsers = recipientUsers.Select(m => m.Id).ToList();
            // Gives every report type a non-null AllAccessVm, since Validate and views read it.
            // The AllAccess case below replaces it with one built from the stored column flags.
            this.AllAccessVm = new VMAllAccessReport() {
                ShowAccessExpiry = true,
                ShowAccessLevelId = true,
                ShowAccessLevelName = true,
                ShowCredObjId = true,
                ShowCredObjName = true,
                ShowUserName = true,
            };

            // Types without a case here (Settings, Load, Role, Enrollment and any other value)
            // copy no type-specific parameters.
            switch(Type) {
                case ReportType.UserAccess:
                    // A null UserId means no user was chosen; it is not flagged and the name stays
                    // "". A non-null id that does not resolve sets HasInvalidUserId and clears
                    // UserId to null, so Validate then reports the user as missing.
                    var user = model.UserId != null ? DataScope.CurrentRepository.SingleOrDefault<IUser>(model.UserId) : null;
                    this.HasInvalidUserId = model.UserId != null && user == null;
                    this.UserNameForUserReport = user != null ? user.UserName : "";
                    this.UserId = !this.HasInvalidUserId ? model.UserId : default(Guid?);
                    break;
                case ReportType.RoleAccess:
                    // Same rule as the user case: a stale RoleId sets HasInvalidRoleId and leaves
                    // RoleId null, and a null RoleId is simply no selection.
                    var role = model.RoleId != null ? DataScope.CurrentRepository.SingleOrDefault<IRole>(model.RoleId) : null;
                    this.HasInvalidRoleId = model.RoleId != null && role == null;
                    this.RoleNameForRoleReport = role != null ? role.Name : "";
                    this.RoleId = !this.HasInvalidRoleId ? model.RoleId : default(Guid?);
                    break;
                case BelriZo.Business.ReportType.Expired:
                    // The stored offset is signed. For example, -7 becomes Before and 7, 10
                    // becomes After and 10, and 0 becomes Before and 0. A null offset gives Before
                    // and null, which Validate rejects.
                    this.PasswordExpirySpecifier = GetSpecifier(model.DateDaysOffset);
                    this.PasswordExpiryDateDaysOffset = GetAbs(model.DateDaysOffset);
                    break;
                case BelriZo.Business.ReportType.Strength:
                    this.StrengthThreshold = model.StrengthThreshold;
                    this.ShowExpired = model.ShowExpired;
                    break;
                case BelriZo.Business.ReportType.Age:
                    this.DaysOld = model.DaysOld;
                    break;
                case BelriZo.Business.ReportType.Attachment:
                    this.AttachmentSize = model.AttachmentSize;
                    break;
                case BelriZo.Business.ReportType.PasswordAccess:
                    this.PasswordAccessUserName = model.AuditUserName;
                    // Both ends of the access period are split the same way: positive offsets
                    // become After, everything else becomes Before.
                    this.PasswordAccessFromSpecifier = GetSpecifier(model.FromDateDaysOffset);
                    this.PasswordAccessFromDateDaysOffset = GetAbs(model.FromDateDaysOffset);
                    this.PasswordAccessToSpecifier = GetSpecifier(model.ToDateDaysOffset);
                    this.PasswordAccessToDateDaysOffset = GetAbs(model.ToDateDaysOffset);
                    break;
                case BelriZo.Business.ReportType.AccessFrequency:
                    this.AccessFrequencyFromSpecifier = GetSpecifier(model.FromDateDaysOffset);
                    this.AccessFrequencyFromDateDaysOffset = GetAbs(model.FromDateDaysOffset);
                    this.AccessFrequencyToSpecifier = GetSpecifier(model.ToDateDaysOffset);
                    this.AccessFrequencyToDateDaysOffset = GetAbs(model.ToDateDaysOffset);
                    break;
                case BelriZo.Business.ReportType.AllAccess:
                    // Guid.Empty means no folder was chosen. It is not looked up and not flagged;
                    // only a non-empty id that fails to resolve sets HasInvalidStartFolderId.
                    var folder = model.StartFolderId != Guid.Empty ? DataScope.CurrentRepository.SingleOrDefault<ICredentialGroup>(model.StartFolderId) : null;
                    this.HasInvalidStartFolderId = model.StartFolderId != Guid.Empty && folder == null;
                    // AccessColumns is tested bit by bit. For example, a value holding only
                    // UserName and Expires turns on ShowUserName and ShowAccessExpiry and leaves
                    // the other four off. A stale folder id gives StartingFolderId Guid.Empty.
                    this.AllAccessVm = new VMAllAccessReport() {
                        StartingFolderId = folder != null ? folder.Id : Guid.Empty,
                        ShowAccessExpiry = (model.AccessColumns & ReportTriggerAccessColumns.Expires) == ReportTriggerAccessColumns.Expires,
                        ShowAccessLevelId = (model.AccessColumns & ReportTriggerAccessColumns.AccessLevelId) == ReportTriggerAccessColumns.AccessLevelId,
                        ShowAccessLevelName = (model.AccessColumns & ReportTriggerAccessColumns.AccessLevelName) == ReportTriggerAccessColumns.AccessLevelName,
                        ShowCredObjId = (model.AccessColumns & ReportTriggerAccessColumns.CredentialItemId) == ReportTriggerAccessColumns.CredentialItemId,
                        ShowCredObjName = (model.AccessColumns & ReportTriggerAccessColumns.CredentialItemName) == ReportTriggerAccessColumns.CredentialItemName,
                        ShowUserName = (model.AccessColumns & ReportTriggerAccessColumns.UserName) == ReportTriggerAccessColumns.UserName,
                    };
                    this.StartingFolderName = folder != null ? folder.Name : "";
                    // Labels are added in a fixed order (entry name, entry id, user, access level
                    // name, access level id, expiry), whatever the bit order, and joined with ",
                    // ". If no column is selected, ColumnsString is "".
                    var columnsNameList = new List<string>();
                    if(this.AllAccessVm.ShowCredObjName) columnsNameList.Add(BelriZo_Website_Resources.ShowCredentialObjectName);
                    if(this.AllAccessVm.ShowCredObjId) columnsNameList.Add(BelriZo_Website_Resources.ShowCredentialObjectID);
                    if(this.AllAccessVm.ShowUserName) columnsNameList.Add(BelriZo_Website_Resources.ShowUserName);
                    if(this.AllAccessVm.ShowAccessLevelName) columnsNameList.Add(BelriZo_Website_Resources.ShowAccessLevelName);
                    if(this.AllAccessVm.ShowAccessLevelId) columnsNameList.Add(BelriZo_Website_Resources.ShowAccessLevelID);
                    if(this.AllAccessVm.ShowAccessExpiry) columnsNameList.Add(BelriZo_Website_Resources.ShowAccessExpiry);
                    this.ColumnsString = String.Join(", ", columnsNameList);
                    break;
                case BelriZo.Business.ReportType.CredentialAccess:
                    // Unlike the other cases, the id is looked up even when it is Guid.Empty. A
                    // missing credential sets the flag and leaves CredentialId as Guid.Empty and
                    // CredentialPath and CredentialLink as null, so Validate reports that no entry
                    // is selected.
                    this.HasInvalidCredentialId = DataScope.CurrentRepository.SingleOrDefault<ICredential>(model.CredentialId) == null;
                    if(!this.HasInvalidCredentialId) {
                        this.CredentialId = model.CredentialId;
                        this.CredentialPath = bl.GetCredentialPath(context, this.CredentialId);
                        // The link is the client URL with the credential id appended as the itemId
                        // query value.
                        this.CredentialLink = webClientMainUrl + "?itemId=" + this.CredentialId;
                    }
                    this.Duration = model.Duration;
                    // Both defaults come from one reading of Now. A duration with neither date
                    // fixed therefore covers exactly one calendar month ending at construction
                    // time.
                    var now = DateTimeOffset.Now;
                    this.StartDate = model.Duration.HasStartDate() ? model.StartDate : now.AddMonths(-1);
                    this.EndDate = model.Duration.HasEndDate() ? model.EndDate : now;
                    break;
            }
        }

        public Guid ProcessorId {
            get;
            set;
        }

        public ReportType Type {
            get;
            set;
        }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "ReportTriggerAdditionalParamaters")]
        public string AdditionalParametersStr {
            // The error text is appended after a <br/> whenever it is non-null. Unlike
            // ErrorMessageStr, this does not depend on ProcessorId.
            get {
                var parametersStr = this.BuildAdditionalParametersStr();
                var errorMessageStr = this.BuildErrorMessageStr();
                return parametersStr + (errorMessageStr == null ? "" : ("<br/>" + errorMessageStr));
            }
        }

        /// <summary>
        /// Returns HTML. Names taken from data are HtmlEncoded, while resource strings and numbers
        /// are inserted as is. Most nullable numbers are shown as 0 when null.
        /// </summary>
        private string BuildAdditionalParametersStr() {
            switch(this.Type) {
                case ReportType.UserAccess:
                    return String.Format("<b>{0}:</b> {1}", BeltaTor_Mvc_Resources.User, HttpUtility.HtmlEncode(this.UserNameForUserReport));
                case ReportType.RoleAccess:
                    return String.Format("<b>{0}:</b> {1}", BeltaTor_Mvc_Resources.Role, HttpUtility.HtmlEncode(this.RoleNameForRoleReport));
                case BelriZo.Business.ReportType.Expired:
                    // The bold and line-break tags are passed as format arguments, so the resource
                    // text decides where they appear around the offset and the Before/After value.
                    return String.Format(BelriZo_Website_Resources.ReportTriggerExpiryParameterString, "<b>", "</b>", this.PasswordExpiryDateDaysOffset, this.PasswordExpirySpecifier);
                case BelriZo.Business.ReportType.Strength:
                    // The expired flag is shown with the literal strings "Yes" or "No".
                    return String.Format(BelriZo_Website_Resources.ReportTriggerStrengthParameterString, "<b>", "</b>", "<br/>", this.StrengthThreshold ?? 0, this.ShowExpired ? "Yes" : "No");
                case BelriZo.Business.ReportType.Age:
                    return String.Format(BelriZo_Website_Resources.ReportTriggerAgeParameterString, "<b>", "</b>", this.DaysOld ?? 0);
                case BelriZo.Business.ReportType.Attachment:
                    return String.Format(BelriZo_Website_Resources.ReportTriggerAttachmentParameterString, "<b>", "</b>", this.AttachmentSize ?? 0);
                case BelriZo.Business.ReportType.PasswordAccess:
                    return String.Format(BelriZo_Website_Resources.ReportTriggerAccessParameterString, "<b>", "</b>", "<br/>", HttpUtility.HtmlEncode(this.PasswordAccessUserName), this.PasswordAccessFromDateDaysOffset ?? 0, this.PasswordAccessFromSpecifier, this.PasswordAccessToDateDaysOffset ?? 0, this.PasswordAccessToSpecifier);
                case BelriZo.Business.ReportType.AccessFrequency:
                    // These offsets are passed without "?? 0", so String.Format renders a null
                    // offset as an empty placeholder.
                    return String.Format(BelriZo_Website_Resources.ReportTriggerFrequencyParameterString, "<b>", "</b>", "<br/>", this.AccessFrequencyFromDateDaysOffset, this.AccessFrequencyFromSpecifier, this.AccessFrequencyToDateDaysOffset, this.AccessFrequencyToSpecifier);
                case BelriZo.Business.ReportType.AllAccess:
                    return String.Format(BelriZo_Website_Resources.ReportTriggerAllAccessParameterString, "<b>", "</b>", "<br/>", HttpUtility.HtmlEncode(this.StartingFolderName), HttpUtility.HtmlEncode(this.ColumnsString));
                case BelriZo.Business.ReportType.CredentialAccess:
                    // The start and end date lines appear only when the duration uses them, so a
                    // duration without fixed dates shows just the link and the duration name.
                    return String.Format("<b>{0}:</b> {1}", BelriZo_Website_Resources.DirectLink, HttpUtility.HtmlEncode(this.CredentialLink))
                        + String.Format("<br/><b>{0}:</b> {1}", BelriZo_Website_Resources.Duration, this.Duration.GetDisplayName())
                        + (this.Duration.HasStartDate() ? String.Format("<br/><b>{0}:</b> {1}", BelriZo_Website_Resources.StartDate, this.StartDate.ToDateOnly()) : "")
                        + (this.Duration.HasEndDate() ? String.Format("<br/><b>{0}:</b> {1}", BelriZo_Website_Resources.EndDate, this.EndDate.ToDateOnly()) : "");
                // These types, and any unlisted value such as Enrollment, fall through to the same
                // fixed text.
                case BelriZo.Business.ReportType.Settings:
                case BelriZo.Business.ReportType.Load:
                case BelriZo.Business.ReportType.Role:
                default:
                    return "No additional parameters";
            }
        }

        public string ErrorMessageStr {
            get {
                // Returns null while ProcessorId is Guid.Empty, as after the parameterless
                // constructor. Otherwise it builds the same text that AdditionalParametersStr
                // appends.
                return this.ProcessorId != Guid.Empty ? this.BuildErrorMessageStr() : null;
            }
        }

        /// <summary>
        /// Adds one label for each stale reference found by the model constructor, with a count for
        /// each recipient kind. For example, 2 missing roles and a missing folder give the
        /// RecipientRoles label followed by "(2)" and then ScopeOfReport - Folder. The result is
        /// wrapped in a red span, or is null when nothing was flagged.
        /// </summary>
        private string BuildErrorMessageStr() {
            List<string> errors = new List<string>();
            if(this.NumInvalidRecipientRoles > 0)
                errors.Add(String.Format("{0} ({1})", BelriZo_Website_Resources.RecipientRoles, this.NumInvalidRecipientRoles));
            if(this.NumInvalidRecipientUsers > 0)
                errors.Add(String.Format("{0} ({1})", BelriZo_Website_Resources.RecipientUsers, this.NumInvalidRecipientUsers));
            if(this.HasInvalidRoleId)
                errors.Add(BelriZo_Website_Resources.Role);
            if(this.HasInvalidUserId)
                errors.Add(BelriZo_Website_Resources.User);
            if(this.HasInvalidCredentialId)
                errors.Add(BelriZo_Website_Resources.ScopeOfReport + " - " + BelriZo_Website_Resources.Entry);
            if(this.HasInvalidStartFolderId)
                errors.Add(BelriZo_Website_Resources.ScopeOfReport + " - " + BelriZo_Website_Resources.Folder);
            return !errors.Any() ? null : ("<span style='color:red'><b>" + BelriZo_Website_Resources.Errors + ":</b> " + String.Join(", ", errors) + "</span>");
        }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "RecipientRoles")]
        public string RecipientRolesStr {
            get {
                // The name list is null only when the parameterless constructor was used and
                // nothing else set it. Each name is encoded and the names are separated by line
                // breaks.
                if(this.RecipientRoleNames == null)
                    return "";
                return String.Join("<br />", this.RecipientRoleNames.Select(m => HttpUtility.HtmlEncode(m)));
            }
        }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "RecipientUsers")]
        public string RecipientUsersStr {
            get {
                if(this.RecipientUserNames == null)
                    return "";
                return String.Join("<br />", this.RecipientUserNames.Select(m => HttpUtility.HtmlEncode(m)));
            }
        }

        /// <summary>
        /// Pairs with a non-negative day offset to stand for a signed one. GetSpecifier maps
        /// positive offsets to After and zero or negative ones to Before.
        /// </summary>
        public enum When {
            [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "ReportTriggerWhenBefore")]
            Before,
            [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "ReportTriggerWhenAfter")]
            After,
        }

        /// <summary>
        /// [Required] covers model binding. Validate also checks the text against Quartz's cron
        /// grammar.
        /// </summary>
        [Required(), Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "CronExpression")]
        public string CronExpression {
            get;
            set;
        }

        /// <summary>
        /// After the model constructor this holds only ids that resolved, in the same order as
        /// RecipientRoleNames.
        /// </summary>
        public List<Guid> RecipientRoles {
            get;
            set;
        }

        public List<Guid> RecipientUsers {
            get;
            set;
        }

        /// <summary>
        /// Display names for the resolved recipients, index-aligned with RecipientRoles after the
        /// model constructor.
        /// </summary>
        public List<string> RecipientRoleNames {
            get;
            set;
        }

        public List<string> RecipientUserNames {
            get;
            set;
        }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "RecipientRoles")]
        public IEnumerable<SelectListItem> RecipientRoleChoices {
            get;
            set;
        }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "RecipientUsers")]
        public IEnumerable<SelectListItem> RecipientUserChoices {
            get;
            set;
        }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "User")]
        public Guid? UserId {
            get;
            set;
        }

        /// <summary>
        /// Filled from the looked-up user and "" when there is none. Only the UserAccess summary
        /// reads it.
        /// </summary>
        public string UserNameForUserReport { // read only value
            get;
            set;
        }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Role")]
        public Guid? RoleId {
            get;
            set;
        }

        /// <summary>
        /// Filled from the looked-up role and "" when there is none. Only the RoleAccess summary
        /// reads it.
        /// </summary>
        public string RoleNameForRoleReport { // read only value

            get;
            set;
        }

        /// <summary>
        /// A report which only covers the passwords that have expired. 
        /// </summary>
        /// 
        public When PasswordExpirySpecifier {
            get;
            set;
        }

        /// <summary>
        /// Holds the size only; the direction is in PasswordExpirySpecifier. Validate requires it
        /// to be non-null for Expired triggers.
        /// </summary>
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "ReportTriggerExpiryOffset")]
        public int? PasswordExpiryDateDaysOffset {
            get;
            set;
        }

        /// <summary>
        /// A report which only covers the passwords that have the strength. 
        /// </summary>
        /// 
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "ShowPasswordsWithStrengthLessThanEqualTo")]
        public Nullable<int> StrengthThreshold {
            get;
            set;
        }
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "ShowPasswordsThatHaveExpired")]
        public bool ShowExpired {
            get;
            set;
        }

        /// <summary>
        /// A report which covers the passwords that are older than the ‘Days Old’ value 
        /// </summary>
        /// 

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "ReportTriggerPasswordAge")]
        public Nullable<int> DaysOld {
            get;
            set;
        }

        /// <summary>
        /// Shown as 0 in the summary when null. Validate does not require it for Attachment
        /// triggers.
        /// </summary>
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "ShowFilesAtLeastMB")]
        public Nullable<decimal> AttachmentSize {
            get;
            set;
        } // MB

        /// <summary>
        /// A report which shows the password access history of the user provided over the provided date period
        /// </summary>
        /// 

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "User")]
        public string PasswordAccessUserName {
            get;
            set;
        }

        /// <summary>
        /// Together with PasswordAccessFromDateDaysOffset this encodes the signed start offset,
        /// split by GetSpecifier and GetAbs.
        /// </summary>
        public When PasswordAccessFromSpecifier {
            get;
            set;
        }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "ReportTriggerStartOffset")]
        public Nullable<int> PasswordAccessFromDateDaysOffset {
            get;
            set;
        }

        /// <summary>
        /// Together with PasswordAccessToDateDaysOffset this encodes the signed end offset of the
        /// access period.
        /// </summary>
        public When PasswordAccessToSpecifier {
            get;
            set;
        }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "ReportTriggerEndOffset")]
        public Nullable<int> PasswordAccessToDateDaysOffset {
            get;
            set;
        }

        /// <summary>
        /// A report which shows the password access frequency over the provided date period
        /// </summary>
        /// 

        public When AccessFrequencyFromSpecifier {
            get;
            set;
        }

        /// <summary>
        /// Validate requires this and AccessFrequencyToDateDaysOffset for AccessFrequency triggers.
        /// The summary prints them without a 0 default.
        /// </summary>
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "ReportTriggerStartOffset")]
        public Nullable<int> AccessFrequencyFromDateDaysOffset {
            get;
            set;
        }

        /// <summary>
        /// Direction of the end offset for the frequency period. It is Before whenever the stored
        /// offset is null, zero or negative.
        /// </summary>
        public When AccessFrequencyToSpecifier {
            get;
            set;
        }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "ReportTriggerEndOffset")]
        public Nullable<int> AccessFrequencyToDateDaysOffset {
            get;
            set;
        }

        /// <summary>
        /// A report that details the levels of access for all passwords that are in a particular credential group.
        /// </summary>
        /// 

        public VMAllAccessReport AllAccessVm {
            get;
            set;
        }

        /// <summary>
        /// "" when no folder was chosen or the stored folder no longer resolves. It is HtmlEncoded
        /// in the summary.
        /// </summary>
        public string StartingFolderName {
            get;
            set;
        }

        /// <summary>
        /// Set only for AllAccess triggers and holds localized column labels joined by ", ".
        /// </summary>
        public string ColumnsString {
            get;
            set;
        }

        /// <summary>
        /// A report that details the access to a single entry over a chosen duration.
        /// </summary> 
        /// 
        public Guid CredentialId {
            get;
            set;
        }

        /// <summary>
        /// Set by the business layer only when the credential resolves, and null otherwise.
        /// </summary>
        [ReadOnly(true)]
        public Guid[] CredentialPath {
            get;
            set;
        }

        /// <summary>
        /// Built only for a resolved credential. It is HtmlEncoded before being put into the
        /// summary.
        /// </summary>
        [ReadOnly(true)]
        public String CredentialLink {
            get;
            set;
        }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Duration")]
        public CredentialAccessDuration Duration {
            get;
            set;
        }

        /// <summary>
        /// When the duration has no start date, the model constructor fills in one month before
        /// construction time. The summary shows the date only when the duration has a start date.
        /// </summary>
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "StartDate")]
        public DateTimeOffset StartDate {
            get;
            set;
        }

        /// <summary>
        /// When the duration has no end date, this is the construction time. It is shown only when
        /// the duration has an end date.
        /// </summary>
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "EndDate")]
        public DateTimeOffset EndDate {
            get;
            set;
        }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "ReportTriggerCreator")]
        public string ActiveUserName {
            get;
            set;
        }  // read only

        /// <summary>
        /// Copied unchanged from the stored trigger; nothing in this model reads it.
        /// </summary>
        public Guid CurrentUserId {
            get;
            set;
        }

        /// <summary>
        /// Number of stored recipient role ids that did not resolve, or 0 for a model built without
        /// a stored trigger.
        /// </summary>
        public int NumInvalidRecipientRoles {
            get;
            set;
        }

        public int NumInvalidRecipientUsers {
            get;
            set;
        }

        /// <summary>
        /// Set only for RoleAccess triggers whose stored RoleId no longer resolves. It adds the
        /// Role label to the error text.
        /// </summary>
        public bool HasInvalidRoleId {
            get;
            set;
        }

        public bool HasInvalidUserId {
            get;
            set;
        }

        /// <summary>
        /// For CredentialAccess it is true whenever the lookup returns null, including for a
        /// Guid.Empty id.
        /// </summary>
        public bool HasInvalidCredentialId {
            get;
            set;
        }

        /// <summary>
        /// Set only when a non-empty stored folder id does not resolve. An empty id is not flagged.
        /// </summary>
        public bool HasInvalidStartFolderId {
            get;
            set;
        }

        /// <summary>
        /// Runs every check and collects all failures instead of stopping at the first, so an empty
        /// list means the trigger is acceptable. Permission checks use currentUser and apply only
        /// to the current Type; for example, an Age trigger with no DaysOld and no password-report
        /// permission returns two messages.
        /// </summary>
        public List<string> Validate(IUser currentUser) {
            List<string> errors = new List<string>();

            // IsNullOrEmpty is checked first so that null or empty text never reaches the Quartz
            // parser.
            if(String.IsNullOrEmpty(this.CronExpression) || !Quartz.CronExpression.IsValidExpression(this.CronExpression)) {
                errors.Add(BelriZo_Website_Resources.ReportTriggerInvalidCronError);
            }

            // At least one recipient of either kind is needed, and a null list counts as empty.
            if((this.RecipientRoles == null || !this.RecipientRoles.Any()) && (this.RecipientUsers == null || !this.RecipientUsers.Any())) {
                errors.Add(BelriZo_Website_Resources.ReportTriggerNoRecipientsError);
            }

            if(this.Type == ReportType.Settings) {
                if(!currentUser.HasPermission(new SettingsReportPermission()))
                    errors.Add(BelriZo_Website_Resources.ReportTriggerNoSettingsPermissionError);
            }

            if(this.Type == ReportType.Load) {
                if(!currentUser.HasPermission(new LoadReportPermission()))
                    errors.Add(BelriZo_Website_Resources.ReportTriggerNoLoadPermissionError);
            }

            if(this.Type == ReportType.Role) {
                if(!currentUser.HasPermission(new RoleReportPermission()))
                    errors.Add(BelriZo_Website_Resources.ReportTriggerNoRolePermissionError);
            }

            if(this.Type == ReportType.Attachment) {
                if(!currentUser.HasPermission(new AttachmentReportPermission()))
                    errors.Add(BelriZo_Website_Resources.ReportTriggerNoAttachmentPermissionError);
            }

            if(this.Type == ReportType.UserAccess) {
                // Covers both a user that was never chosen and a stale one, which the model
                // constructor has already cleared to null.
                if(this.UserId == null || this.UserId == Guid.Empty)
                    errors.Add(BelriZo_Website_Resources.ReportTriggerAccessInvalidUserError);
                if(!currentUser.HasPermission(new AccessLevelsPermission()))
                    errors.Add(BelriZo_Website_Resources.ReportTriggerNoUserAccessPermissionError);
            }

            if(this.Type == ReportType.RoleAccess) {
                if(this.RoleId == null || this.RoleId == Guid.Empty)
                    errors.Add(BelriZo_Website_Resources.ReportTriggerAccessInvalidRoleError);
                if(!currentUser.HasPermission(new AccessLevelsPermission()))
                    errors.Add(BelriZo_Website_Resources.ReportTriggerNoRoleAccessPermissionError);
            }

            // Expired and Age triggers both require PasswordReportsPermission but report different
            // messages.
            if(this.Type == ReportType.Expired) {
                if(this.PasswordExpiryDateDaysOffset == null)
                    errors.Add(BelriZo_Website_Resources.ReportTriggerExpiryInvalidOffsetError);
                if(!currentUser.HasPermission(new PasswordReportsPermission())) {
                    errors.Add(BelriZo_Website_Resources.ReportTriggerNoExpiryPermissionError);
                }
            }

            if(this.Type == ReportType.Strength) {
                if(this.StrengthThreshold == null)
                    errors.Add(BelriZo_Website_Resources.ReportTriggerStrengthInvalidMaximumError);
                if(!currentUser.HasPermission(new PasswordStrengthReportPermission())) {
                    errors.Add(BelriZo_Website_Resources.ReportTriggerNoStrengthPermissionError);
                }
            }

            if(this.Type == ReportType.Age) {
                if(this.DaysOld == null)
                    errors.Add(BelriZo_Website_Resources.ReportTriggerAgeInvalidMinimumError);
                if(!currentUser.HasPermission(new PasswordReportsPermission())) {
                    errors.Add(BelriZo_Website_Resources.ReportTriggerNoAgePermissionError);
                }
            }

            if(this.Type == ReportType.AccessFrequency) {
                if(this.AccessFrequencyFromDateDaysOffset == null || this.AccessFrequencyToDateDaysOffset == null)
                    errors.Add(BelriZo_Website_Resources.ReportTriggerFrequencyInvalidOffsetsError);
                if(!currentUser.HasPermission(new AccessFrequencyReportPermission())) {
                    errors.Add(BelriZo_Website_Resources.ReportTriggerNoFrequencyPermissionError);
                }
            }

            if(this.Type == ReportType.PasswordAccess) {
                if(this.PasswordAccessUserName == null || this.PasswordAccessFromDateDaysOffset == null || this.PasswordAccessToDateDaysOffset == null)
                    errors.Add(BelriZo_Website_Resources.ReportTriggerPasswordAccessInvalidParameterError);
                if(!currentUser.HasPermission(new UserAccessHistoryReportPermission())) {
                    errors.Add(BelriZo_Website_Resources.ReportTriggerNoPasswordAccessPermissionError);
                }
            }

            if(this.Type == ReportType.AllAccess) {
                // Also catches a stale folder, because the model constructor then leaves
                // StartingFolderId as Guid.Empty.
                if(this.AllAccessVm.StartingFolderId == Guid.Empty)
                    errors.Add(BelriZo_Website_Resources.ReportTriggerAllAccessInvalidParameterError);
                if(!currentUser.HasPermission(new AllAccessReportPermission())) {
                    errors.Add(BelriZo_Website_Resources.ReportTriggerNoAllAccessPermissionError);
                }
            }

            if(this.Type == ReportType.CredentialAccess) {
                // A credential that failed to resolve leaves CredentialId as Guid.Empty, so it is
                // reported here as no entry selected.
                if(this.CredentialId == Guid.Empty)
                    errors.Add(BelriZo_Website_Resources.CredentialAccessReportSelectEntry);
                if(!currentUser.HasPermission(new CredentialAccessReportPermission())) {
                    errors.Add(BelriZo_Website_Resources.ReportTriggerNoCredentialAccessPermissionError);
                }
            }

            // Enrollment triggers have no parameters to check, only the permission.
            if(this.Type == ReportType.Enrollment) {
                if(!currentUser.HasPermission(new EnrollmentReportPermission())) {
                    errors.Add(BelriZo_Website_Resources.ReportTriggerNoEnrollmentPermissionError);
                }
            }

            return errors;
        }

        /// <summary>
        /// Null and zero both give Before, so an offset of 0 always appears as "0 Before".
        /// </summary>
        private static When GetSpecifier(Nullable<int> offset) {
            if(offset == null) return When.Before;
            return offset > 0 ? When.After : When.Before;
        }

        /// <summary>
        /// Null is kept so Validate can report the value as missing. Math.Abs throws
        /// OverflowException for int.MinValue.
        /// </summary>
        private static Nullable<int> GetAbs(Nullable<int> offset) {
            if(offset == null) return null;
            return Math.Abs(offset.Value);
        }
    }
}
