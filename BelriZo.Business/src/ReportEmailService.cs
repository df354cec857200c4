/*
 * Produces everything an automatic report email needs: the recipient addresses, a link back to the
 * web page, a subject line, an HTML body and, for one report type, a CSV attachment. It also hands
 * finished messages to a template processor for sending. A caller builds one ReportEmailParameters
 * and passes it to GetReportUrl, GetSubjectLine, GetReportHtml and GetReportAttachment.
 * GetReportHtml switches on the report type, turns day offsets into dates relative to now, and
 * calls a private generator. Each generator pulls rows from its injected business-layer dependency
 * and writes inline-styled HTML into a StringBuilder. Apart from the dependencies set in the
 * constructor, the shown methods keep no state between calls.
 */
using NHibernate.Linq;
using BelriZo.Business.Data;
using BelriZo.Business.Reports;
using BelriZo.Business.Reports.AccessFrequencyReport;
using BelriZo.Business.Reports.AccessReport;
using BelriZo.Business.Reports.AllAccessReport;
using BelriZo.Business.Reports.AttachmentReport;
using BelriZo.Business.Reports.CredentialAccessReport;
using BelriZo.Business.Reports.EnrollmentReport;
using BelriZo.Business.Reports.LoadReport;
using BelriZo.Business.Reports.PasswordReports;
using BelriZo.Business.Reports.PasswordStrengthReport;
using BelriZo.Business.Reports.RoleReport;
using BelriZo.Business.Templates;
using Pleasant;
using Pleasant.Core;
using MelveTec;
using Pleasant.Extensions;
using Pleasant.Formatters;
using Pleasant.IO;
using Pleasant.Logging;
using Pleasant.Processing;
using Pleasant.Templating;
using BelriZo.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using Castle.Core.Internal;

namespace BelriZo.Business
{
    /// <summary>
    /// Report email service: a switch on ReportType picks the URL, the HTML generator and the
    /// attachment. Adding a report type means adding a case to GetReportUrl and GetReportHtml, and
    /// to GetReportAttachment if it has one. Without that, the type falls through to the default
    /// branch and yields an empty string, or a null attachment.
    /// </summary>
    public class ReportEmailService : IReportEmailService
    {
        /// <summary>
        /// Held as Lazy so the processing engine is not built when the service is constructed; it
        /// is created only when something reads Value.
        /// </summary>
        protected readonly Lazy<IProcessingEngine> _engine;
        /// <summary>
        /// One static logger is shared by every instance. It records invalid recipients and invalid
        /// report ids; in those cases the methods return partial data or null instead of throwing.
        /// </summary>
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Processor that renders and sends the queued report messages; SendReport is the only
        /// shown method that uses it.
        /// </summary>
        protected SecureEmailTemplateProcesssor _emailTemplateProcessor;

        protected IPasswordReportsBusinessLayer _passwordReportsBusinessLayer;

        protected IAttachmentReportBusinessLayer _attachmentReportBusinessLayer;

        protected IPasswordStrengthReportBusinessLayer _passwordStrengthReportBusinessLayer;

        protected IAccessFrequencyReportBusinessLayer _accessFrequencyReportBusinessLayer;

        protected ILoadReportBusinessLayer _loadReportBusinessLayer;

        protected IRoleReportBusinessLayer _roleReportBusinessLayer;

        protected IAccessReportBusinessLayer _accessReportBusinessLayer;

        protected IAllAccessReportBusinessLayer _allAccessReportBusinessLayer;

        protected ICredentialAccessReportBusinessLayer _credentialAccessReportBusinessLayer;

        protected IEnrollmentReportBusinessLayer _enrollmentReportBusinessLayer;

        /// <summary>
        /// Registry passed to the all-access report generator, which needs it alongside the data
        /// context to build the CSV export.
        /// </summary>
        protected IDatabaseEngineRegistry _registry;

        /// <summary>
        /// Static and shared by every instance and by any caller that references it. It pairs the
        /// email layout type with the AutoReportMessageData template type by type-name strings, so
        /// SendReport does not rebuild them on each call.
        /// </summary>
        public static readonly TemplateProcessorParameters DefaultTemplateProcessorParameter = new TemplateProcessorParameters
        {
            TemplateLayoutType = typeof(EmailTemplateLayout).SimpleAssemblyQualifiedName(),
            TemplateDataType = typeof(AutoReportMessageTemplateData).SimpleAssemblyQualifiedName()
        };

        /// <summary>
        /// All thirteen dependencies are required; each guard below throws ArgumentNullException
        /// naming the offending parameter before any field is assigned. A partly built service is
        /// therefore never observable.
        /// </summary>
        public ReportEmailService(
            Lazy<IProcessingEngine> engine,
            SecureEmailTemplateProcesssor emailTemplateProcessor,
            IPasswordReportsBusinessLayer psReportBl,
            IAttachmentReportBusinessLayer arbl,
            IPasswordStrengthReportBusinessLayer strengthReportBusinessLayer,
            IAccessFrequencyReportBusinessLayer accessFrequencyReportBusinessLayer,
            ILoadReportBusinessLayer loadReportBusinessLayer,
            IRoleReportBusinessLayer roleReportBusinessLayer,
            IAccessReportBusinessLayer accessReportBusinessLayer,
            IAllAccessReportBusinessLayer allAccessReportBusinessLayer,
            ICredentialAccessReportBusinessLayer credentialAccessReportBusinessLayer,
            IEnrollmentReportBusinessLayer enrollmentReportBusinessLayer,
            IDatabaseEngineRegistry registry)
        {
            // Guards run in parameter order, so when several arguments are null the exception
            // names the first one checked.
            if (engine == null)
                throw new ArgumentNullException("engine");
            if (emailTemplateProcessor == null)
                throw new ArgumentNullException("emailTemplateProcessor");
            if (psReportBl == null)
                throw new ArgumentNullException("psReportBl");
            if (arbl == null)
                throw new ArgumentNullException("arbl");
            if (strengthReportBusinessLayer == null)
                throw new ArgumentNullException("strengthReportBusinessLayer");
            if (accessFrequencyReportBusinessLayer == null)
                throw new ArgumentNullException("accessFrequencyReportBusinessLayer");
            if (loadReportBusinessLayer == null)
                throw new ArgumentNullException("loadReportBusinessLayer");
            if (roleReportBusinessLayer == null)
                throw new ArgumentNullException("roleReportBusinessLayer");
            if (accessFrequencyReportBusinessLayer == null)
                throw new ArgumentNullException("accessReportBusinessLayer");
            if (allAccessReportBusinessLayer == null)
                throw new ArgumentNullException("allAccessReportBusinessLayer");
            if (credentialAccessReportBusinessLayer == null)
                throw new ArgumentNullException("credentialAccessReportBusinessLayer");
            if (enrollmentReportBusinessLayer == null)
                throw new ArgumentNullException("enrollmentReportBusinessLayer");
            if (registry == null)
                throw new ArgumentNullException("registry");

            // Assignment happens only after every guard has passed, so the generators below can
            // use any of these fields without null checks of their own.
            _engine = engine;
            _emailTemplateProcessor = emailTemplateProcessor;
            _passwordReportsBusinessLayer = psReportBl;
            _attachmentReportBusinessLayer = arbl;
            _passwordStrengthReportBusinessLayer = strengthReportBusinessLayer;
            _accessFrequencyReportBusinessLayer = accessFrequencyReportBusinessLayer;
            _loadReportBusinessLayer = loadReportBusinessLayer;
            _roleReportBusinessLayer = roleReportBusinessLayer;
            _accessReportBusinessLayer = accessReportBusinessLayer;
            _allAccessReportBusinessLayer = allAccessReportBusinessLayer;
            _credentialAccessReportBusinessLayer = credentialAccessReportBusinessLayer;
            _enrollmentReportBusinessLayer = enrollmentReportBusinessLayer;
            _registry = registry;
        }

        /// <summary>
        /// Generate and send email alerts for automatically generated reports
        /// </summary>
        /// <param name="messages">
        /// List of ReportMessage objects containing report configuration data
        /// </param>
        public void SendReport(IEnumerable<AutoReportMessageData> messages)
        {
            // An empty sequence sends nothing and logs nothing. A null sequence makes Any throw
            // ArgumentNullException. The sequence is enumerated by Any and by Count, and again by
            // the processor, so it should be a re-enumerable collection rather than a one-shot
            // query.
            if (messages.Any())
            {
                // Count is logged before sending, so the log shows how many messages were
                // attempted even if the processor fails midway.
                Log.InfoFormat("{0} automatic report message(s) being sent", messages.Count());

                // The processor reads the messages through a data-source factory wrapping the same
                // sequence, paired with the shared default layout and data types.
                _emailTemplateProcessor.Execute(ReportEmailService.DefaultTemplateProcessorParameter,
                    new SimpleEnumerableDataSourceFactory<AutoReportMessageData>(messages));
            }
        }

        /// <summary>
        /// Returns the distinct email addresses reachable from the given roles and users. Role
        /// members come from each matched role and the roles reached through ParentRoles; direct
        /// users are added as given. Unknown ids are dropped and only logged, so the result may
        /// cover fewer recipients than asked for.
        /// </summary>
        public IList<string> GetEmailAddresses(IList<Guid> roleIds, IList<Guid> userIds)
        {
            // Both queries and the role traversal run inside one DataScope. The final ToList
            // materialises the addresses before the scope is disposed, so no lazy navigation
            // happens after the session closes.
            using (var s = new DataScope())
            {
                // The Contains over the id list becomes part of the query, so only roles whose Id
                // appears in roleIds are loaded; duplicate ids still load each role once.
                var roles = s.Repository
                    .Linq<IRole>()
                    .Where(r => roleIds.Contains(r.Id))
                    .ToList();

                var users = s.Repository
                    .Linq<IUser>()
                    .Where(u => userIds.Contains(u.Id))
                    .ToList();

                // validate inputs
                if (roles.Count < roleIds.Count)
                {
                    // The check compares loaded rows with requested ids. For example, roleIds {A,
                    // B, B} with both roles existing loads 2 rows against 3 ids, so duplicate ids
                    // also trigger this error even though nothing is missing.
                    Log.Error("Report has invalid recipient roles");
                }
                if (users.Count < userIds.Count)
                {
                    Log.Error("Report has invalid recipient users");
                }

                // Follows ParentRoles from each matched role with the cyclic-safe recursive
                // expansion, then gathers each role's DirectUsers and their Email values. A user
                // reachable through several roles yields the same address more than once here.
                var recurrsiveRolesDestinations = roles.SelectManyRecursiveCyclic(r => r.ParentRoles)
                    .SelectMany(r => r.DirectUsers)
                    .Select(u => u.Email);

                // Addresses of users picked directly, kept separate so they are included even when
                // the user is in none of the chosen roles.
                var directUserDestinations = users.Select(u => u.Email);

                // Distinct uses the default string comparer, which is ordinal and case-sensitive,
                // so "A@x" and "a@x" both survive; a null Email on several users collapses to one
                // null entry.
                var destinations = recurrsiveRolesDestinations.Concat(directUserDestinations).Distinct().ToList();

                return destinations;

            }
        }

        /// <summary>
        /// Builds the web link for the same report the email body shows, by appending a path and
        /// query string to BaseUrl. Types not listed return an empty string rather than throwing.
        /// </summary>
        public string GetReportUrl(ReportEmailParameters parameters)
        {
            // Each case reads only the parameters its report needs; the other fields of parameters
            // are ignored for that type.
            switch (parameters.Type)
            {
                case ReportType.AllSettings:
                    return parameters.BaseUrl + "/Admin/AllSettingsReport";
                case ReportType.UserAccess:
                    return parameters.BaseUrl + "/Admin/UserAccessReport/ViewReport/" + parameters.UserId;
                case ReportType.RoleAccess:
                    return parameters.BaseUrl + "/Admin/RoleAccessReport/ViewReport/" + parameters.RoleId;
                case ReportType.PasswordExpiry:
                    {
                        // DateDaysOffset is nullable and read with Value, so a null offset throws
                        // InvalidOperationException for this report type. An offset of 7 means
                        // seven days from now; a negative offset points into the past.
                        var expiryDateByPass = DateTimeOffset.Now.AddDays(parameters.DateDaysOffset.Value);
                        // Format "yyyy/MM/dd H:mm tt" uses the 24-hour H together with the AM/PM
                        // designator, so a quarter past two in the afternoon renders as 14:15 PM.
                        // UrlEncode turns the spaces into plus signs and the slashes into %2f.
                        string url2 = parameters.BaseUrl + "/Admin/PasswordExpiryReport?dateTimePicker=" + HttpUtility.UrlEncode(expiryDateByPass.ToString("yyyy/MM/dd H:mm tt"));
                        return url2;
                    }
                case ReportType.PasswordStrength:
                    // string.Concat renders the bool ShowExpired as True or False and the
                    // threshold in its default integer form, for example
                    // ShowExpired=False&Strength=40.
                    return string.Concat(parameters.BaseUrl, @"/Admin/PasswordStrengthReport?ShowExpired=", parameters.ShowExpired, "&Strength=", parameters.StrengthThreshold);
                case ReportType.PasswordAge:
                    // DaysOld and AttachmentSize are appended with their default ToString, so a
                    // decimal size such as 2.5 keeps its current-culture decimal separator.
                    return parameters.BaseUrl + "/Admin/PasswordAgeReport?agePicker=" + parameters.DaysOld;
                case ReportType.Attachment:
                    return parameters.BaseUrl + "/Admin/AttachmentReport?minSize=" + parameters.AttachmentSize;
                case ReportType.PasswordAccess:
                    // Both ends of the window come from day offsets relative to now, and both
                    // offsets must be set or Value throws. The username is appended as given,
                    // while the two dates are URL-encoded.
                    return parameters.BaseUrl + "/Admin/PasswordAccessReport?Username=" + parameters.AuditUsername + "&Start=" + HttpUtility.UrlEncode(DateTimeOffset.Now.AddDays(parameters.FromDateDaysOffset.Value).ToString("yyyy/MM/dd H:mm tt")) + "&End=" + HttpUtility.UrlEncode(DateTimeOffset.Now.AddDays(parameters.ToDateDaysOffset.Value).ToString("yyyy/MM/dd H:mm tt"));
                case ReportType.AccessFrequency:
                    // Uses the same from/to offsets and date format as the PasswordAccess case, so
                    // the web page opens on the same window the body was built from, give or take
                    // the moment each Now is read.
                    return parameters.BaseUrl + "/Admin/AccessFrequencyReport?datePickerStart=" + HttpUtility.UrlEncode(DateTimeOffset.Now.AddDays(parameters.FromDateDaysOffset.Value).ToString("yyyy/MM/dd H:mm tt")) + "&datePickerEnd=" + HttpUtility.UrlEncode(DateTimeOffset.Now.AddDays(parameters.ToDateDaysOffset.Value).ToString("yyyy/MM/dd H:mm tt"));
                case ReportType.AllAccess:
                    return parameters.BaseUrl + "/Admin/AllAccessReport";
                case ReportType.CredentialAccess:
                    // StartDate and EndDate are optional: each query pair is added only when its
                    // value is non-null. Credential id and duration are always present.
                    return parameters.BaseUrl + "/Admin/CredentialAccessHistoryReport/ShowReport?credentialId=" + parameters.CredentialId + "&duration=" + parameters.Duration + (parameters.StartDate == null ? "" : "&startDate=" + parameters.StartDate) + (parameters.EndDate == null ? "" : "&endDate=" + parameters.EndDate);
                case ReportType.Load:
                    return parameters.BaseUrl + "/Admin/LoadReport";
                case ReportType.Role:
                    return parameters.BaseUrl + "/Admin/RoleReport";
                case ReportType.Enrollment:
                    return parameters.BaseUrl + "/Admin/EnrollmentReport";
                // Unknown or new report types get an empty link instead of an exception, so adding
                // a type without a case here silently produces a blank URL.
                default:
                    return "";
            }
        }

        /// <summary>
        /// Subject is a fixed product prefix, the display name of the report type and the current
        /// local time.
        /// </summary>
        public string GetSubjectLine(ReportEmailParameters parameters)
        {
            // DateTime.Now is local server time, with the same 24-hour-plus-AM/PM format used for
            // report dates.
            return string.Format("Contoso Password Server {0} - {1}", parameters.Type.GetDisplayName(), DateTime.Now.ToString("yyyy/MM/dd H:mm tt"));
        }

        /// <summary>
        /// Returns the HTML body for the requested report type, or an empty string for unknown
        /// types. The UserAccess, RoleAccess, AllAccess and CredentialAccess generators return null
        /// when their id does not exist, so callers must accept a null body.
        /// </summary>
        public string GetReportHtml(ReportEmailParameters parameters)
        {
            // The data context carries who is running the report and from which session. The
            // business layers receive it with each query; GenerateAllSettingsReport and
            // GenerateAllAccessReport do not take it.
            var ctx = new BelriZoDataContext(parameters.CurrentUserId, parameters.ActiveUserName, parameters.IpAddress, parameters.SessionId, parameters.SessionType);
            switch (parameters.Type)
            {
                case ReportType.AllSettings:
                    return GenerateAllSettingsReport();
                case ReportType.UserAccess:
                    return GenerateUserAccessReport(parameters.UserId, ctx);
                case ReportType.RoleAccess:
                    return GenerateRoleAccessReport(parameters.RoleId, ctx);
                case ReportType.PasswordExpiry:
                    // Computed from DateDaysOffset in the same way as GetReportUrl, so the body
                    // and link describe the same cut-off, each read at its own instant of Now.
                    DateTimeOffset expiryDateByPass = DateTimeOffset.Now.AddDays(parameters.DateDaysOffset.Value);
                    return GeneratePasswordExpiryReport(expiryDateByPass, ctx);
                case ReportType.PasswordStrength:
                    return GeneratePasswordStrengthReport(parameters.StrengthThreshold, parameters.ShowExpired, ctx);
                case ReportType.PasswordAge:
                    return GeneratePasswordAgeReport(parameters.DaysOld, ctx);
                case ReportType.Attachment:
                    return GenerateAttachmentReport(parameters.AttachmentSize, ctx);
                case ReportType.PasswordAccess:
                    var username = parameters.AuditUsername;
                    // The PasswordAccess and AccessFrequency cases need both offsets set; a null
                    // offset throws here before any report data is read.
                    var startDate = DateTimeOffset.Now.AddDays(parameters.FromDateDaysOffset.Value);
                    var endDate = DateTimeOffset.Now.AddDays(parameters.ToDateDaysOffset.Value);
                    return GeneratePasswordAccessReport(username, startDate, endDate, ctx);
                case ReportType.AccessFrequency:
                    var fromDate = DateTimeOffset.Now.AddDays(parameters.FromDateDaysOffset.Value);
                    var toDate = DateTimeOffset.Now.AddDays(parameters.ToDateDaysOffset.Value);
                    return GenerateAccessFrequencyReport(fromDate, toDate, ctx);
                case ReportType.AllAccess:
                    // Only validates the start folder and returns a short note; the actual rows
                    // are produced as a CSV by GetReportAttachment.
                    return GenerateAllAccessReport(parameters.StartFolderId);
                case ReportType.CredentialAccess:
                    var credId = parameters.CredentialId;
                    var duration = parameters.Duration;
                    // Start and end arrive as round-trip date strings on parameters and are parsed
                    // here, while GetReportUrl passes the raw strings into the link.
                    var start = TimeHelper.ParseRoundtrip(parameters.StartDate);
                    var end = TimeHelper.ParseRoundtrip(parameters.EndDate);
                    return GenerateCredentialAccessReport(parameters.BaseUrl, credId, duration, start, end, ctx);
                case ReportType.Load:
                    return GenerateLoadReport(ctx);
                case ReportType.Role:
                    return GenerateRoleReport(ctx);
                case ReportType.Enrollment:
                    return GenerateEnrollmentReport(ctx);
                // Same empty-string fallback as GetReportUrl for types with no generator.
                default:
                    return "";
            }
        }


        /// <summary>
        /// Only the AllAccess type has an attachment; every other type, or an all-access report
        /// that comes back null, yields null.
        /// </summary>
        public FileWrapper GetReportAttachment(ReportEmailParameters parameters)
        {
            var ctx = new BelriZoDataContext(parameters.CurrentUserId, parameters.ActiveUserName, parameters.IpAddress, parameters.SessionId, parameters.SessionType);
            // The all-access data is delivered as a file because it is exported as CSV rather than
            // rendered into the HTML body.
            if (parameters.Type == ReportType.AllAccess)
            {
                // Uses the start folder and the requested AccessColumns; Guid.Empty as a start
                // folder is not rejected here.
                var report = _allAccessReportBusinessLayer.GenerateReport(ctx, _registry, parameters.StartFolderId, parameters.AccessColumns);
                if (report == null)
                    return null;
                // Encoding.UTF8.GetBytes emits no byte-order mark, so the file starts directly
                // with the CSV text.
                byte[] content = Encoding.UTF8.GetBytes(report);
                return new FileWrapper("all_access_report.csv", content);
            }
            return null;
        }

        /// <summary>
        /// Wraps a label and a bolded value in a div, adding an inline color when one is given.
        /// Neither label nor text is escaped here; FormatStringSetting escapes its value before
        /// calling in.
        /// </summary>
        private static string DoFormatSetting(string label, string text, string color)
        {
            // A null color selects the uncolored template, which integer and string settings use;
            // only booleans pass Green or Red.
            if (color == null)
            {
                return string.Format("<div>{0} <span style='font-weight: bold'>{1}</span></div>",
                    label,
                    text);
            }
            else
            {
                return string.Format("<div>{0} <span style='font-weight: bold; color: {1}'>{2}</span></div>",
                    label,
                    color,
                    text);
            }
        }

        /// <summary>
        /// Renders a boolean as Yes in green or No in red. When skip is true it returns an empty
        /// string, and the caller's AppendLine still writes a blank line.
        /// </summary>
        private static string FormatBoolSetting(string label, bool val, bool skip = false)
        {
            return skip ? "" : DoFormatSetting(label, val ? "Yes" : "No", val ? "Green" : "Red");
        }

        /// <summary>
        /// Integers are written with their default ToString and no color.
        /// </summary>
        private static string FormatIntSetting(string label, int val)
        {
            return DoFormatSetting(label, val.ToString(), null);
        }

        /// <summary>
        /// The value must be non-null, since Replace is called on it directly.
        /// </summary>
        private static string FormatStringSetting(string label, string val)
        {
            // The ampersand is replaced first; otherwise the &lt; produced for "<" would become
            // &amp;lt;. For example "a<b&c" becomes "a&lt;b&amp;c".
            return DoFormatSetting(label,
                val.Replace("&", "&amp;")
                   .Replace("<", "&lt;")
                   .Replace(">", "&gt;"),
                null);
        }

        /// <summary>
        /// Builds one HTML page describing every configured setting, read from a new
        /// SettingsReport. The page runs through general settings, logging categories, directory
        /// connections, access levels, roles, client config, user policies and user configuration.
        /// Each section is its own fieldset appended in that fixed order.
        /// </summary>
        private string GenerateAllSettingsReport()
        {
            var stringBuilder = new StringBuilder();

            // SettingsReport is constructed here without a data context, so it is not tied to the
            // user requesting the report.
            var report = new SettingsReport();

            // The global section is one fluent chain. WarnExternalLinks passes skip when homepage
            // links are not clickable, so that line is omitted in that case.
            stringBuilder
                .AppendLine(string.Format("<h1>{0}</h1>", BelriZo_Website_Resources.AllSettingsReport))
                .AppendLine(string.Format("<div>Contoso Password Server Version: {0}</div><br/>", report.Version))
                .AppendLine("<fieldset>")
                    .AppendLine(string.Format("<legend>{0}</legend>", BelriZo_Website_Resources.GlobalSettings))
                    .AppendLine(string.Format("<h3>{0}</h3>", BelriZo_Website_Resources.SettingsGeneral))
                    .AppendLine(FormatBoolSetting(BelriZo_Website_Resources.MakeHomePageLinksClickable, report.ClickableHomepageLinks))
                    .AppendLine(FormatBoolSetting(BelriZo_Website_Resources.WarnExternalLinks, report.WarnLinks, !report.ClickableHomepageLinks))
                    .AppendLine(FormatBoolSetting(BelriZo_Website_Resources.HideClientDownloadTab, report.HideDownloadTabForNonLoggedIn))
                    .AppendLine(FormatBoolSetting(BelriZo_Website_Resources.HideProxyServerTab, report.HideProxyTabForNonLoggedIn))
                    .AppendLine(FormatBoolSetting(BelriZo_Website_Resources.ShowSuggestionImproveButton, report.ShowSuggestionsInput))
                    .AppendLine(FormatBoolSetting(BelriZo_Website_Resources.ShowNewsFeedOnLoginPage, report.EnableLoginNewsFeed))
                    .AppendLine(FormatBoolSetting(BelriZo_Website_Resources.ShowNewsFeedOnLicensePage, report.EnableLicenseNewsFeed))
                    .AppendLine(FormatBoolSetting(BelriZo_Website_Resources.ShowVersionInformationInFooterAndOnLoginPage, report.EnableVersioningInfo))
                    .AppendLine(FormatIntSetting(BelriZo_Website_Resources.UserAlertThreshold, report.UserAlertThreshold))
                    .AppendLine(FormatIntSetting(BelriZo_Website_Resources.ResetUserAlertThreshold, report.ResetUserAlertThreshold))
                    .AppendLine(string.Format("<h3>{0}</h3>", BelriZo_Website_Resources.SystemLanguage))
                    .AppendLine(FormatStringSetting(BelriZo_Website_Resources.LanguageLock, report.LockLanguage))
                    .AppendLine(string.Format("<h3>{0}</h3>", BelriZo_Website_Resources.PrivateFolders))
                    .AppendLine(FormatBoolSetting(BelriZo_Website_Resources.AutoCreateFoldersForADUsersMessage, report.AutomaticallyCreatePrivateFoldersForImports))
                    .AppendLine(FormatStringSetting(BelriZo_Website_Resources.DefaultAccessLevelSetPrivateFolders, report.DefaultPrivateFolderAccessLevel.Name))
                    .AppendLine(string.Format("<h3>{0}</h3>", BelriZo_Website_Resources.SettingsSSO))
                    .AppendLine(FormatStringSetting(BelriZo_Website_Resources.PasswordProxyDomainName, report.ProxyDomainName))
                    .AppendLine(FormatIntSetting(BelriZo_Website_Resources.PasswordProxySshPort, report.SshProxyPort))
                    .AppendLine(FormatStringSetting(BelriZo_Website_Resources.Setting_RdpSsoAddress, report.RdpProxyAddress))
                    .AppendLine(FormatBoolSetting(BelriZo_Website_Resources.OfflineAccessWarningAck, report.AckOfflineAccess))
                    .AppendLine("</fieldset><br/>");

            // The logging fieldset is opened here and closed by the literal that opens the
            // directories fieldset.
            stringBuilder
                .AppendLine("<fieldset>")
                .AppendLine(string.Format("<legend>{0}</legend>", BelriZo_Website_Resources.LoggingSettings));

            // Categories and their subcategories are sorted by key so the section order is stable
            // between runs regardless of dictionary order.
            foreach (var cat in report.LoggingSettingsCategoryDictionary.OrderBy(c => c.Key))
            {
                stringBuilder.AppendFormat("<h3>{0}</h3>", cat.Key);

                // Each logging member shows as Enabled in green or Disabled in red, using the
                // localized words for the state.
                foreach (var item in cat.Value.Members)
                {
                    stringBuilder.AppendFormat(" <div>{0} : <span style='font-weight: bold; color: {1}'>{2}</span></div>", item.Name, item.Value ? "Green" : "Red", item.Value ? BelriZo_Website_Resources.Enabled : BelriZo_Website_Resources.Disabled);
                }

                // The div opened here wraps all subcategories of the current category and is
                // closed once they are written.
                stringBuilder.Append("<div>");
                // Subcategories are listed under a smaller heading inside the category, with the
                // same member layout as top-level members.
                foreach (var subcat in cat.Value.SubCategoryDictionary.OrderBy(c => c.Key))
                {
                    stringBuilder.AppendFormat("<h5>{0}</h5><div>", subcat.Key);

                    foreach (var item in subcat.Value.Members)
                    {
                        stringBuilder.AppendFormat(" <div>{0} : <span style='font-weight: bold; color: {1}'>{2}</span></div>", item.Name, item.Value ? "Green" : "Red", item.Value ? BelriZo_Website_Resources.Enabled : BelriZo_Website_Resources.Disabled);
                    }
                }
                stringBuilder.Append("</div>");
            }

            // This literal closes the logging fieldset and opens the directory section; the legend
            // is fixed English text, not a localized resource.
            stringBuilder.Append("</fieldset><br/><fieldset><legend>Active Directories</legend>");
            foreach (var dir in report.ActiveDirectories)
            {
                // The verbatim template has seventeen placeholders, indexed 0 to 16, for one
                // directory. Each boolean feeds two arguments, a color and a word, so adding a
                // field means renumbering every later index. The template ends inside an open list
                // that the loops below fill and then close.
                stringBuilder.AppendFormat(@"<h3>{0}</h3>
        <div>
            Authentication Type: <span style='font-weight: bold'>{1}</span>
        </div>
        <div>
            Alias: <span style='font-weight: bold'>{2}</span>
        </div>
        <div>
            Host: <span style='font-weight: bold'>{3}</span>
        </div>
        <div>
            Port: <span style='font-weight: bold'>{4}</span>
        </div>
        <div>
            Use SSL: <span style='font-weight: bold; color: {5}'>{6}</span>
        </div>
        <div>
            Allow Default Credentials: <span style='font-weight: bold; color: {7}'>{8}</span>
        </div>
        <div>
            Admin User Name: <span style='font-weight: bold'>{9}</span>
        </div>
        <div>
            <h4>Schema:</h4>
            <ul>
                <li>Base Distinguished Name: <span style='font-weight: bold'>{10}</span></li>
                <li>User Relative Distinguished Name: <span style='font-weight: bold'>{11}</span></li>
                <li>Group Relative Distinguished Name: <span style='font-weight: bold'>{12}</span></li>
                <li>User Object Class: <span style='font-weight: bold'>{13}</span></li>
                <li>Group Object Class: <span style='font-weight: bold'>{14}</span></li>
                <li>Password Field: <span style='font-weight: bold'>{15}</span></li>
                <li>Password Format: <span style='font-weight: bold'>{16}</span></li>
                <li>Additional User Filters:
                    <ul>",
                    dir.Name,
                    dir.AuthType,
                    dir.Alias,
                    dir.Host,
                    dir.Port,
                    dir.UseSsl ? "Green" : "Red",
                    dir.UseSsl ? "Enabled" : "Disabled",
                    dir.AllowDefaultCredentials ? "Green" : "Red",
                    dir.AllowDefaultCredentials ? "Enabled" : "Disabled",
                    dir.AdminUserName,
                    dir.BaseDN,
                    dir.UserRDN,
                    dir.GroupRDN,
                    dir.UserObjectClass,
                    dir.GroupObjectClass,
                    dir.PasswordField,
                    dir.PasswordSendFormat);

                // User filters are written as list items inside the list left open by the template
                // above.
                foreach (var filter in dir.UserFilters)
                {
                    stringBuilder.AppendFormat("<li><span style='font-weight: bold'>{0}</span></li>",
                        filter);
                }

                // Closes the user filter list and opens the group filter list, so the nesting
                // depends on this exact sequence.
                stringBuilder.Append("</ul></li><li>Additional Group Filters:<ul>");
                foreach (var filter in dir.GroupFilters)
                {
                    stringBuilder.AppendFormat("<li><span style='font-weight: bold'>{0}</span></li>",
                        filter);
                }
                stringBuilder.Append("</ul></li><li>Field Mappings:<ul>");
                foreach (var field in dir.FieldMappings)
                {
                    stringBuilder.AppendFormat("<li><span style='font-weight: bold'>{0}</span> mapped to <span style='font-weight: bold'>{1}</span></li>", field.Key, field.Value);
                }
                stringBuilder.Append("</ul></li></ul></div>");
            }

            // Each access level lists only the permission names set to true, joined with commas; a
            // level with none shows empty brackets.
            stringBuilder.Append("</fieldset><fieldset><legend>Access Levels</legend>");

            foreach (var al in report.AccessLevels)
            {
                // TruePermissions.Keys is joined in the dictionary's enumeration order, with no
                // sorting.
                stringBuilder.AppendFormat("<div>Access Level <span style='font-weight: bold'>{0}</span> has the following permissions set to true: [<span style='font-weight: bold'>{1}</span>]</div>",
                    al.Name,
                    string.Join(",", al.TruePermissions.Keys));
            }

            stringBuilder.Append("</fieldset><fieldset><legend>Roles</legend>");
            // Role names, subroles and permissions are HTML-encoded after joining, so commas stay
            // as separators and any markup in a name is shown as text.
            foreach (var role in report.Roles)
            {
                stringBuilder.AppendFormat("<div>Role <span style='font-weight: bold'>{0}</span> is defined with Subroles [<span style='font-weight: bold'>{1}</span>] and Permissions [<span style='font-weight: bold'>{2}</span>]</div>",
                    HttpUtility.HtmlEncode(role.Name),
                    HttpUtility.HtmlEncode(string.Join(",", role.SubRoles)),
                    HttpUtility.HtmlEncode(string.Join(",", role.Permissions)));
            }

            stringBuilder.Append("</fieldset><fieldset><legend>Client Config</legend>");
            // Client configuration files, user rules and role rules all share one fieldset,
            // written in that order.
            foreach (var file in report.ConfigurationFiles)
            {
                stringBuilder.AppendFormat("<div>Client Configuration File [<span style='font-weight: bold'>{0}</span>] is stored in the database.</div>",
                    HttpUtility.HtmlEncode(file.FileName));
            }

            // User rules map a username to a configuration file name; both are HTML-encoded.
            foreach (var rule in report.UserRules)
            {
                stringBuilder.AppendFormat("<div>Client Configuration User Rule set for <span style='font-weight: bold'>{0}</span> to use config file <span style='font-weight: bold'>{1}</span>.</div>",
                    HttpUtility.HtmlEncode(rule.Username),
                    HttpUtility.HtmlEncode(rule.ConfigurationFile));
            }

            // In the role rule line, the bold span covers the role name and the config file text
            // together; only the sort order has a span of its own.
            foreach (var rule in report.RoleRules)
            {
                stringBuilder.AppendFormat("<div>Client Configuration Role Rule set for <span style='font-weight: bold'>{0} to use config file {1}</span> with sort order <span style='font-weight: bold'>{2}</span>.</div>",
                    HttpUtility.HtmlEncode(rule.RoleName),
                    HttpUtility.HtmlEncode(rule.ConfigurationFile),
                    rule.SortOrder);
            }

            // One block per user policy, each followed by the users and roles it applies to.
            stringBuilder.Append("</fieldset><fieldset><legend>User Policies</legend>");
            foreach (var policy in report.UsersPolicies)
            {
                // Sixteen placeholders, indexed 0 to 15. Nullable limits print None when unset,
                // and a null lockout duration prints User Disabled. The default policy gets
                // "(Default)" after its name. The template ends inside an open div that the
                // applied-users list completes.
                stringBuilder.AppendFormat(@"<h3>{0}</h3>
        <div>
            Password Minimum Length: <span style='font-weight: bold'>{1}</span>
        </div>
        <div>
            Password Maximum Length: <span style='font-weight: bold'>{2}</span>
        </div>
        <div>
            Password Minimum Uppercase Characters: <span style='font-weight: bold'>{3}</span>
        </div>
        <div>
            Password Minimum Lowercase Characters: <span style='font-weight: bold'>{4}</span>
        </div>
        <div>
            Password Minimum Digits: <span style='font-weight: bold'>{5}</span>
        </div>
        <div>
            Password Minimum Special: <span style='font-weight: bold'>{6}</span>
        </div>
        <div>
            Password Combination: At least <span style='font-weight: bold'>{7}</span> of the above types
        </div>
        <div>
            Lockout Enabled: <span style='font-weight: bold; color: {8}'>{9}</span>
        </div>
        <div>
            Maximum Consecutive Failures: <span style='font-weight: bold'>{10}</span>
        </div>
        <div>
            Lockout Duration: <span style='font-weight: bold'>{11}</span>
        </div>
        <div>
            Two Factor Authentication: <span style='font-weight: bold; color: {12}'>{13}</span>
        </div>
        <div>
            Two Factor Remember Browsers: <span style='font-weight: bold; color: {14}'>{15}</span>
        </div>
        <div>
            Users that this policy directly applies to:",
                    policy.IsDefaultPolicy ? policy.Name + " (Default)" : policy.Name,
                    policy.MinLength.HasValue ? policy.MinLength.Value.ToString() : "None",
                    policy.MaxLength.HasValue ? policy.MaxLength.Value.ToString() : "None",
                    policy.MinUpperCase.HasValue ? policy.MinUpperCase.Value.ToString() : "None",
                    policy.MinLowerCase.HasValue ? policy.MinLowerCase.Value.ToString() : "None",
                    policy.MinDigits.HasValue ? policy.MinDigits.Value.ToString() : "None",
                    policy.MinSpecial.HasValue ? policy.MinSpecial.Value.ToString() : "None",
                    policy.Combination.HasValue ? policy.Combination.Value.ToString() : "None",
                    policy.LockoutEnabled ? "Green" : "Red",
                    policy.LockoutEnabled ? "Enabled" : "Disabled",
                    policy.MaxFailuresBeforeLockout,
                    policy.LockoutDuration.HasValue ? policy.LockoutDuration.Value.ToString() : "User Disabled",
                    policy.TwoFactorRequired ? "Green" : "Red",
                    policy.TwoFactorRequired ? "Enabled" : "Disabled",
                    policy.AllowRemember ? "Green" : "Red",
                    policy.AllowRemember ? "Enabled" : "Disabled");

                // IsNullOrEmpty from Castle.Core.Internal treats a null collection like an empty
                // one, so both show None instead of throwing.
                if (policy.AppliedUsers.IsNullOrEmpty())
                {
                    stringBuilder.Append("<span style='font-weight: bold'>None</span>");
                }
                else
                {
                    stringBuilder.Append("<ul>");
                    foreach (var user in policy.AppliedUsers)
                    {
                        stringBuilder.AppendFormat("<li><span style='font-weight: bold'>{0}</span></li>", HttpUtility.HtmlEncode(user));
                    }
                    stringBuilder.Append("</ul>");
                }
                // Closes the applied-users div and opens the applied-roles div, which is closed
                // after the role list.
                stringBuilder.Append("</div><div>Roles that this policy applies to: ");

                if (policy.AppliedRoles.IsNullOrEmpty())
                {
                    stringBuilder.Append("<span style='font-weight: bold'>None</span>");
                }
                else
                {
                    stringBuilder.Append("<ul>");
                    foreach (var role in policy.AppliedRoles)
                    {
                        stringBuilder.AppendFormat("<li><span style='font-weight: bold'>{0}</span></li>", HttpUtility.HtmlEncode(role));
                    }
                    stringBuilder.Append("</ul>");
                }
                stringBuilder.Append("</div>");

            }

            // Opens the users configuration fieldset and leaves a bold span open for the default
            // roles that follow.
            stringBuilder.AppendFormat(@"</fieldset>
<fieldset>
    <legend>Users Configuration</legend>
    <div>
        Email Confirmation For New Accounts: <span style='font-weight: bold; color: {0}'>{1}</span>
    </div>
    <div>
        Manual Confirmation For New Accounts: <span style='font-weight: bold; color: {2}'>{3}</span>
    </div>
    <div>
        User Default Roles: <span style='font-weight: bold'>",
                report.UsersConfig.EmailConfirmationRequired ? "Green" : "Red",
                report.UsersConfig.EmailConfirmationRequired ? "Enabled" : "Disabled",
                report.UsersConfig.ManualConfirmationRequired ? "Green" : "Red",
                report.UsersConfig.ManualConfirmationRequired ? "Enabled" : "Disabled");

            // With no initial roles the text "No Default" fills the open span; otherwise a list of
            // encoded role names is written inside it.
            if (report.UsersConfig.InitialRoles.IsNullOrEmpty())
            {
                stringBuilder.Append("No Default");
            }
            else
            {
                stringBuilder.Append("<ul>");
                foreach (var role in report.UsersConfig.InitialRoles)
                {
                    stringBuilder.AppendFormat("<li><span style='font-weight: bold'>{0}</span></li>", HttpUtility.HtmlEncode(role.Name));
                }
                stringBuilder.Append("</ul>");
            }
            // Closes the span, div and fieldset opened by the users configuration template.
            stringBuilder.Append(@"</span></div></fieldset>");

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Lists the credentials the business layer reports as expired by the given date, one row
        /// each, under a header showing that date.
        /// </summary>
        private string GeneratePasswordExpiryReport(DateTimeOffset date, BelriZoDataContext ctx)
        {
            string reportHtml;
            // The whole table is built inside the DataScope and copied to reportHtml before the
            // scope is disposed.
            using (var s = new DataScope())
            {
                IUser activeUser = s.Repository.Single<IUser>(ctx.ActiveUserId);

                // Filtering by date is done by the business layer with the caller's context; this
                // method only formats what it returns.
                IList<Credential> creds = _passwordReportsBusinessLayer.GetCredentialsForUserExpiredBy(ctx, date);

                var stringBuilder = new StringBuilder();

                stringBuilder.AppendFormat(@"<h2>Password Expiry Report</h2>

<p>
    Showing passwords that are expired by {0}
</p>

<table border='1' style='width: 100%;'>
    <thead>
        <tr>
            <th>Expiry Date</th>
            <th>Path</th>
            <th>Title</th>
            <th>Username</th>
            <th>Url</th>
            <th>Notes</th>
        </tr>
    </thead>
    <tbody>",
                date.ToString("yyyy/MM/dd H:mm tt"));

                // A credential without an expiry date gets an empty first cell; every text column
                // is HTML-encoded.
                foreach (var c in creds)
                {
                    stringBuilder.AppendFormat(@"<tr>
                        <td>{0}</td>
                        <td>{1}</td>
                        <td>{2}</td>
                        <td>{3}</td>
                        <td>{4}</td>
                        <td>{5}</td>
                        </tr>",
                        c.Expires.HasValue ? c.Expires.Value.ToString("yyyy/MM/dd H:mm tt") : "",
                        HttpUtility.HtmlEncode(c.Path),
                        HttpUtility.HtmlEncode(c.Name),
                        HttpUtility.HtmlEncode(c.Username),
                        HttpUtility.HtmlEncode(c.Url),
                        HttpUtility.HtmlEncode(c.Notes));
                }

                stringBuilder.Append("</tbody></table>");

                reportHtml = stringBuilder.ToString();
            }

            return reportHtml;
        }

        /// <summary>
        /// Lists credentials at or below the strength threshold, with the expired ones included
        /// when showExpired is set.
        /// </summary>
        private string GeneratePasswordStrengthReport(int strengthVal, bool showExpired, BelriZoDataContext ctx)
        {
            // The business layer returns a map from credential to its strength, so the threshold
            // and expiry filters are applied there rather than here.
            IDictionary<Credential, PasswordStrength> parameters = _passwordStrengthReportBusinessLayer.StrengthReportGetCredentials(ctx, showExpired, strengthVal);

            var stringBuilder = new StringBuilder();

            // The second placeholder adds a note only when expired passwords are included;
            // otherwise it inserts an empty string.
            stringBuilder.AppendFormat(@"<h2>Password Strength Report</h2>

<p>
    Showing passwords with password strength less than or equal to: {0}
</p>
{1}

<table border='1' style='width: 100%;'>
    <thead>
        <tr>
            <th>Path</th>
            <th>Title</th>
            <th>Username</th>
            <th>Strength</th>
        </tr>
    </thead>
    <tbody>",
            strengthVal,
            showExpired ? "<p>Showing expired passwords.</p>" : "");

            // Rows follow the dictionary's enumeration order, and each strength is read back by
            // key as its NumericalStrength.
            foreach (var c in parameters.Keys)
            {
                stringBuilder.AppendFormat(@"<tr>
                        <td>{0}</td>
                        <td>{1}</td>
                        <td>{2}</td>
                        <td>{3}</td>
                        </tr>",
                    HttpUtility.HtmlEncode(c.Path),
                    HttpUtility.HtmlEncode(c.Name),
                    HttpUtility.HtmlEncode(c.Username),
                    parameters[c].NumericalStrength);
            }

            stringBuilder.Append("</tbody></table>");

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Lists credentials older than daysBack days, as returned by the business layer, with
        /// their age in days first.
        /// </summary>
        private string GeneratePasswordAgeReport(int daysBack, BelriZoDataContext ctx)
        {
            // The age filter is applied in the business layer; this method only formats the rows
            // it gets back.
            IList<PasswordAgeReportInfo> parameters = _passwordReportsBusinessLayer.GetCredentialsAge(ctx, daysBack);

            var stringBuilder = new StringBuilder();

            stringBuilder.AppendFormat(@"<h2>Password Age Report</h2>

<p>
    Showing passwords older than {0} days.
</p>

<table border='1' style='width: 100%;'>
    <thead>
        <tr>
            <th>Age (In Days)</th>
            <th>Path</th>
            <th>Title</th>
            <th>Username</th>
            <th>Url</th>
        </tr>
    </thead>
    <tbody>",
             daysBack);

            foreach (var c in parameters)
            {
                stringBuilder.AppendFormat(@"<tr>
                        <td>{0}</td>
                        <td>{1}</td>
                        <td>{2}</td>
                        <td>{3}</td>
                        <td>{4}</td>
                        </tr>",
                    c.DaysOld,
                    HttpUtility.HtmlEncode(c.Path),
                    HttpUtility.HtmlEncode(c.Name),
                    HttpUtility.HtmlEncode(c.Username),
                    HttpUtility.HtmlEncode(c.Url));
            }

            stringBuilder.Append("</tbody></table>");

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Shows the total count and size of all attachments, then lists attachments at least
        /// attachmentSize megabytes large, where a megabyte is 1,000,000 bytes.
        /// </summary>
        private string GenerateAttachmentReport(decimal attachmentSize, BelriZoDataContext ctx)
        {
            var stringBuilder = new StringBuilder();

            // Totals cover every attached file, not just the ones that pass the size filter below.
            int totalNumberOfAttachedFiles = _attachmentReportBusinessLayer.GetNumberOfAttachedFiles(ctx);
            long totalSizeOfAttachedFiles = _attachmentReportBusinessLayer.GetSizeOfAttachedFiles(ctx);

            // Each attachment gets its credential path looked up and its size taken from
            // FileData.Length before the filter runs. With attachmentSize 2.5 the cut-off is
            // 2,500,000 bytes, so a 2,400,000-byte file is left out. A size of 0 keeps every file.
            var files = _attachmentReportBusinessLayer.GetAttachments(ctx).Select(m => new VMAttachmentReport
            {
                Id = m.Id,
                FullPath = _attachmentReportBusinessLayer.GetCredentialPath(ctx, m.CredentialObjectId),
                AttachmentName = m.FileName,
                Size = m.FileData.Length
            }).Where(m => m.Size >= (attachmentSize * 1000000)).ToList();              // Convert MB to bytes by multiplying with 1 000 000

            // The header shows the requested size as the decimal given, and the total size through
            // SizeFormatter with the same settings used for each row.
            stringBuilder.AppendFormat(@"<h2>Attachment Report</h2>
<p>Total number of attached files: {0}</p><p>Total size of attached files: {1}</p><p>Showing files that are at least: {2} MB</p>
<table border='1' style='width: 100%;'><thead><tr><th>Path</th><th>Attachment Name</th><th>Size</th></tr></thead><tbody>",
                totalNumberOfAttachedFiles,
                SizeFormatter.ByteSize(totalSizeOfAttachedFiles, 3, true),
                attachmentSize);

            // Path and name are HTML-encoded; sizes are formatted to match the total shown in the
            // header.
            foreach (var report in files)
            {
                stringBuilder.AppendFormat("<tr><td>{0}</td><td>{1}</td><td>{2}</td></tr>",
                    HttpUtility.HtmlEncode(report.FullPath),
                    HttpUtility.HtmlEncode(report.AttachmentName),
                    SizeFormatter.ByteSize(report.Size, 3, true));
            }

            stringBuilder.Append("</tbody></table>");

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Lists credential accesses by one user between start and end, with modification details
        /// for each credential.
        /// </summary>
        private string GeneratePasswordAccessReport(string username, DateTimeOffset start, DateTimeOffset end, BelriZoDataContext ctx)
        {
            // The start is converted to a local time and moved to its StartOfDay value, while the
            // end keeps its time of day. The query therefore covers from the start of the first
            // day up to the exact end moment.
            var startDate = start.ToDtzLocal().StartOfDay;
            // Dtz end of the window, passed unchanged to the business layer.
            Dtz endDate = end.ToDtzLocal();

            IList<PasswordAccessReportInfo> model = _passwordReportsBusinessLayer.GetCredentialsAccess(ctx, username, startDate, endDate);

            var stringBuilder = new StringBuilder();

            // The header shows only the dates (yyyy/MM/dd) of the original start and end, not the
            // adjusted start.
            stringBuilder.AppendFormat("<h2>User Access History Report</h2>\r\n\r\n<p> Showing passwords accessed by {0}, between {1} and {2}\r\n                \r\n" + @"<table border='1' style='width: 100%;'>
    <thead>
        <tr>
            <th>Title</th>
            <th>Path</th>
            <th>Username</th>
            <th>Url</th>
            <th>Access Type</th>
            <th>Access Date</th>
            <th>Password Last Modified Date</th>
            <th>Password Last Modified By</th>
        </tr>
    </thead>
    <tbody>",
               HttpUtility.HtmlEncode(username),
               start.ToString("yyyy/MM/dd"),
               end.ToString("yyyy/MM/dd"));

            foreach (var c in model)
            {
                stringBuilder.AppendFormat(@"<tr>
                        <td>{0}</td>
                        <td>{1}</td>
                        <td>{2}</td>
                        <td>{3}</td>
                        <td>{4}</td>
                        <td>{5}</td>
                        <td>{6}</td>
                        <td>{7}</td>
                        </tr>",
                     HttpUtility.HtmlEncode(c.Name),
                     HttpUtility.HtmlEncode(c.Path),
                     HttpUtility.HtmlEncode(c.Username),
                     HttpUtility.HtmlEncode(c.Url),
                     HttpUtility.HtmlEncode(c.AuditEventName),
                     c.AccessDate,
                     c.PasswordLastModifiedDate,
                     HttpUtility.HtmlEncode(c.PasswordLastModifiedBy));
            }

            stringBuilder.Append("</tbody></table>");

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Counts each user's password actions between fromDate and toDate, one row per user with a
        /// total and a column per action type.
        /// </summary>
        private string GenerateAccessFrequencyReport(DateTimeOffset fromDate, DateTimeOffset toDate, BelriZoDataContext ctx)
        {
            // The dates are passed unchanged; any rounding to whole days is left to the business
            // layer.
            IList<UserAccessFrequency> frequencyReport = _accessFrequencyReportBusinessLayer.GetUsersAccessFrequency(ctx, fromDate, toDate);

            var stringBuilder = new StringBuilder();

            stringBuilder.AppendFormat(@"<h2>Access Frequency Report</h2>

<p>
    Showing access frequency report from {0} to {1}.
</p>

<table border='1' style='width: 100%;'>
    <thead>
        <tr>
            <th>Full Name</th>
            <th>Username</th>
            <th>Total</th>
            <th>Proxy</th>
            <th>Read</th>
            <th>Update</th>
            <th>Create</th>
            <th>Delete</th>
            <th>Move</th>
            <th>OfflineSync</th>
        </tr>
    </thead>
    <tbody>",
                fromDate.ToString("yyyy/MM/dd H:mm tt"),
                toDate.ToString("yyyy/MM/dd H:mm tt"));

            foreach (var result in frequencyReport)
            {
                stringBuilder.AppendFormat(@"<tr>
                        <td>{0}</td>
                        <td>{1}</td>
                        <td>{2}</td>
                        <td>{3}</td>
                        <td>{4}</td>
                        <td>{5}</td>
                        <td>{6}</td>
                        <td>{7}</td>
                        <td>{8}</td>
                        <td>{9}</td>
                        </tr>",
                    HttpUtility.HtmlEncode(result.FullName),
                    HttpUtility.HtmlEncode(result.Username),
                    result.NumberOfPasswordAccess,
                    result.NumberOfProxyAccess,
                    result.NumberOfPasswordFetched,
                    result.NumberOfPasswordUpdated,
                    result.NumberOfPasswordCreated,
                    result.NumberOfPasswordDeleted,
                    result.NumberOfPasswordMoved,
                    result.NumberOfOfflineSync);
            }

            stringBuilder.Append("</tbody></table>");

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Checks the start folder and returns a placeholder body, because the report content goes
        /// out as an attachment instead.
        /// </summary>
        private string GenerateAllAccessReport(Guid startId)
        {
            using (DataScope s = new DataScope())
            {
                // Guid.Empty skips the lookup and is accepted. Any other id must match an existing
                // folder, or the error is logged and null is returned.
                if (startId != Guid.Empty && s.Repository.SingleOrDefault<ICredentialGroup>(startId) == null)
                {
                    Log.Error("Report has invalid start folder id");
                    return null;
                }
                // The same fixed message is returned for every valid start folder.
                return "<p> Please see the attached document for the generated report </p>";
            }
        }

        /// <summary>
        /// Shows the access history of one credential over the given duration, with a direct link
        /// to the item, or returns null when the credential does not exist.
        /// </summary>
        private string GenerateCredentialAccessReport(string baseUrl, Guid credentialId, CredentialAccessDuration duration, DateTimeOffset startDate, DateTimeOffset endDate, BelriZoDataContext dataContext)
        {
            // The existence check uses its own short DataScope, disposed before the report is
            // built; the business layer gets only the id and context.
            using (DataScope s = new DataScope())
            {
                if (s.Repository.SingleOrDefault<ICredential>(credentialId) == null)
                {
                    Log.Error("Report has invalid credential id");
                    return null;
                }
            }

            // The direct link is built from the same BaseUrl as the report link and points at the
            // item in the web client.
            string itemUrl = baseUrl + "/WebClient/Main?itemId=" + credentialId;
            // Duration and both dates go to the business layer; which dates are used depends on
            // the duration.
            IList<CredentialAccessReportInfo> result = _credentialAccessReportBusinessLayer.GenerateReport(dataContext, credentialId, duration, startDate, endDate);

            var stringBuilder = new StringBuilder();

            stringBuilder.AppendFormat("<h1>{0}</h1>", BelriZo_Website_Resources.CredentialAccessReport);
            // The localized note takes four format arguments: bold open and close tags, and link
            // open and close tags around a relative logging-settings address.
            stringBuilder.AppendFormat("<p><b>{0}: </b>{1}</p>",
                BelriZo_Website_Resources.Note,
                string.Format(BelriZo_Website_Resources.CredentialAccessReportNote,
                "<b>",
                "</b>",
                "<a href=\"Logging/Settings\">",
                "</a>"));
            stringBuilder.AppendFormat("<p><b>{0}: </b>{1}</p>",
                BelriZo_Website_Resources.DirectLink,
                string.Format("<a href='{0}'>{0}</a>", itemUrl));
            stringBuilder.AppendFormat("<p><b>{0}: </b>{1}</p>", BelriZo_Website_Resources.Duration, duration.GetDisplayName());

            // The start and end dates are shown only when the duration uses them, so a duration
            // without a start date prints no Start line.
            if (duration.HasStartDate())
            {
                stringBuilder.AppendFormat("<p><b>{0}: </b>{1}</p>",
                BelriZo_Website_Resources.StartDate,
                TimeHelper.ToDateOnly(startDate));
            }

            if (duration.HasEndDate())
            {
                stringBuilder.AppendFormat("<p><b>{0}: </b>{1}</p>",
                BelriZo_Website_Resources.EndDate,
                TimeHelper.ToDateOnly(endDate));
            }

            stringBuilder.Append("<table border='1' style='width: 100%;'>");

            stringBuilder.AppendFormat("<thead><tr><th>{0}</th><th>{1}</th><th>{2}</th><th>{3}</th></tr></thead><tbody>",
                BelriZo_Website_Resources.DateSlashTime,
                BelriZo_Website_Resources.User,
                BelriZo_Website_Resources.EventType,
                BelriZo_Website_Resources.Status);

            foreach (var a in result)
            {
                // A missing date or status gives an empty cell. Dates and statuses use their
                // default ToString, and only the username is HTML-encoded.
                stringBuilder.AppendFormat("<tr><td>{0}</td><td>{1}</td><td>{2}</td><td>{3}</td></tr>",
                    !a.Date.HasValue ? "" : a.Date.Value.ToString(),
                    HttpUtility.HtmlEncode(a.Username),
                    a.Event,
                    !a.Status.HasValue ? "" : a.Status.Value.ToString());
            }

            stringBuilder.Append("</tbody></table>");

            return stringBuilder.ToString();
        }
        /// <summary>
        /// Collects counts and averages from the load report business layer and lays them out in
        /// four fieldsets: users and passwords, log activity, attachments, and the last five
        /// errors.
        /// </summary>
        private string GenerateLoadReport(BelriZoDataContext dataContext)
        {
            int numberOfUsers = _loadReportBusinessLayer.GetUsersCount(dataContext);
            int numberOfRoles = _loadReportBusinessLayer.GetRolesCount(dataContext);
            int numberOfFolders = _loadReportBusinessLayer.GetFoldersCount(dataContext);
            int numberOfCredentials = _loadReportBusinessLayer.GetCredentialsCount(dataContext);
            decimal averageNumberOfFoldersPerUser = _loadReportBusinessLayer.GetAverageNumberOfFoldersPerUser(dataContext);
            decimal averageNumberOfCredentialsPerUser = _loadReportBusinessLayer.GetAverageNumberOfCredentialsPerUser(dataContext);

            int numberOfAuditEvents = _loadReportBusinessLayer.GetNumberOfAuditEvents(dataContext);
            var dateOfFirstAuditEvent = _loadReportBusinessLayer.GetDateOfFirstAuditEvent(dataContext);

            // 30 is the day window for the averages; a null event identifier means every
            // credential access event is counted rather than one kind.
            decimal averageCredentialAccessPerDay = _loadReportBusinessLayer.GetAverageCredentialAccessPerDay(dataContext, 30, null);

            // Each following call narrows the same 30-day average to one audit event identifier:
            // fetched, created, updated, deleted or moved.
            decimal averagePasswordFetchedPerDay = _loadReportBusinessLayer.GetAverageCredentialAccessPerDay(dataContext, 30, AuditEventBase.PasswordFetchedIdentifier);
            decimal averagePasswordCreatedPerDay = _loadReportBusinessLayer.GetAverageCredentialAccessPerDay(dataContext, 30, AuditEventBase.CredentialCreatedIdentifier);
            decimal averagePasswordUpdatedPerDay = _loadReportBusinessLayer.GetAverageCredentialAccessPerDay(dataContext, 30, AuditEventBase.CredentialUpdatedIdentifier);
            decimal averagePasswordDeletedPerDay = _loadReportBusinessLayer.GetAverageCredentialAccessPerDay(dataContext, 30, AuditEventBase.CredentialDeletedIdentifier);
            decimal averagePasswordMovedPerDay = _loadReportBusinessLayer.GetAverageCredentialAccessPerDay(dataContext, 30, AuditEventBase.CredentialMovedIdentifier);

            int totalNumberOfAttachedFiles = _loadReportBusinessLayer.GetNumberOfAttachedFiles(dataContext);
            long totalSizeOfAttachedFiles = _loadReportBusinessLayer.GetSizeOfAttachedFiles(dataContext);

            int numberOfProxyAccesses = _loadReportBusinessLayer.GetNumberOfProxyCredentialEvents(dataContext);

            // The last five errors are projected to just the four fields the page shows and
            // materialised with ToList before rendering.
            var errorLogs = _loadReportBusinessLayer.GetLastNError(5)
                .Select(x => new { x.Module, x.Message, x.Exception, x.RecordCreatedAt }).ToList();

            var stringBuilder = new StringBuilder();

            stringBuilder.AppendFormat(@"<h1>Load Report</h1>

    <p>Note: This report will not work properly if any of the events are turned off in <a href=""Logging/Settings"">logging settings.</a></p>



    <fieldset>
        <legend>User & Password Reports</legend>
        <div>
            Total number of users: <span style='font-weight: bold'>{0}</span>
        </div>
        <div>
            Total number of roles: <span style='font-weight: bold'>{1}</span>
        </div>
        <div>
            Total number of folders: <span style='font-weight: bold'>{2}</span>
        </div>
        <div>
            Total number of passwords: <span style='font-weight: bold'>{3}</span>
        </div>
        <div>
            Average number of folders a user has access to: <span style='font-weight: bold'>{4}</span>
        </div>
        <div>
            Average number of passwords a user has access to: <span style='font-weight: bold'>{5}</span>
        </div>

    </fieldset>
    <br/>",
                numberOfUsers,
                numberOfRoles,
                numberOfFolders,
                numberOfCredentials,
                string.Format("{0:0.0}", averageNumberOfFoldersPerUser),
                string.Format("{0:0.0}", averageNumberOfCredentialsPerUser));

            // Averages are pre-formatted with "{0:0.0}", so 2.46 shows as 2.5. A missing
            // first-event date turns that line red with an explanatory message instead of a date.
            stringBuilder.AppendFormat(@"<fieldset>
        <legend>Log Reports</legend>
        <div>
            Date of first log entry: <span style='font-weight: bold; color: {0}'> {1}</span>
        </div>
        <div>
            Total number of log entries: <span style='font-weight: bold'>{2}</span>
        </div>
        <div>
            Total number of proxy accesses: <span style='font-weight: bold'>{3}</span>
        </div>

        <div>
            Average password accessed per day (last 30 days): <span style='font-weight: bold'>{4}</span>
            <ul>
                <li>Average password fetched per day (last 30 days): <span style='font-weight: bold'>{5}</span></li>
                <li>Average password created per day (last 30 days): <span style='font-weight: bold'>{6}</span></li>
                <li>Average password updated per day (last 30 days): <span style='font-weight: bold'>{7}</span></li>
                <li>Average password deleted per day (last 30 days): <span style='font-weight: bold'>{8}</span></li>
                <li>Average password moved per day (last 30 days): <span style='font-weight: bold'>{9}</span></li>
            </ul>
        </div>


    </fieldset>",
                dateOfFirstAuditEvent.HasValue ? "Black" : "Red",
                dateOfFirstAuditEvent.HasValue ? dateOfFirstAuditEvent.Value.ToString("yyyy/MM/dd HH:mm tt") : "First log entry has no associated date!",
                numberOfAuditEvents,
                numberOfProxyAccesses,
                string.Format("{0:0.0}", averageCredentialAccessPerDay),
                string.Format("{0:0.0}", averagePasswordFetchedPerDay),
                string.Format("{0:0.0}", averagePasswordCreatedPerDay),
                string.Format("{0:0.0}", averagePasswordUpdatedPerDay),
                string.Format("{0:0.0}", averagePasswordDeletedPerDay),
                string.Format("{0:0.0}", averagePasswordMovedPerDay));

            stringBuilder.AppendFormat(@"    <fieldset>
        <legend>Attached Files Reports</legend>
        <div>
            Total number of attached files: <span style='font-weight: bold'>{0}</span>
        </div>
        <div>
            Total size of attached files: <span style='font-weight: bold'>{1}</span>
        </div>

    </fieldset>
    <br/>
    <fieldset>
        <legend>Error Reports (Last five errors)</legend>", totalNumberOfAttachedFiles,
                string.Format("{0}", SizeFormatter.ByteSize(totalSizeOfAttachedFiles, 3, true)));

            // Null and empty are both treated as no errors, so the fieldset always has content.
            if (errorLogs == null || errorLogs.Count == 0)
            {
                stringBuilder.Append("<div>No errors found.</div>");
            }
            else
            {
                foreach (var errorLog in errorLogs)
                {
                    // RecordCreatedAt is read with Value, so an error row without a timestamp
                    // throws here; the module, message and exception text are HTML-encoded.
                    stringBuilder.AppendFormat(@"<div>
                    <b>Time: </b>{0}
                </div>
                <div>
                    <b>Module: </b>{1}
                </div>
                <div>
                    <b>Message: </b>{2}
                </div>
                <div>
                    <b>Exception: </b>
                    <div>{3}</div>
                </div>
                <br/>", errorLog.RecordCreatedAt.Value.ToString("yyyy/MM/dd HH:mm tt"), HttpUtility.HtmlEncode(errorLog.Module), HttpUtility.HtmlEncode(errorLog.Message), HttpUtility.HtmlEncode(errorLog.Exception));
                }
            }

            stringBuilder.Append("</fieldset>");

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Lists each role with its direct and inherited users in one table, using rowspans so the
        /// role name and each inheritance label span their user rows.
        /// </summary>
        private string GenerateRoleReport(BelriZoDataContext ctx)
        {
            RoleReportInfo roleReportInfo = _roleReportBusinessLayer.GetRoleReportInfo(ctx);

            var stringBuilder = new StringBuilder();

            stringBuilder.Append(@"<h2>Role Report</h2>

<table border='1' style='width: 100%;'>
    <thead>
        <tr>
            <th>Role</th>
            <th>Inheritance</th>
            <th>Username</th>
            <th>Display Name</th>
        </tr>
    </thead>
    <tbody>");

            foreach (var role in roleReportInfo.Roles)
            {
                // An empty group still takes one row with "---" placeholders, so each role always
                // has at least two rows.
                bool noDirectUsers = !role.DirectUsers.Any();
                bool noInheritedUsers = !role.InheritedUsers.Any();

                int numDirectUsers = role.DirectUsers.Count;
                int numInheritedUsers = role.InheritedUsers.Count;
                int totalUsers = numDirectUsers + numInheritedUsers;

                // Rowspans count rows, not users. For example, 3 direct users and 0 inherited give
                // 3 direct rows, 1 inherited row, a role cell spanning 4, and a total of 3 users.
                int numDirectRows = noDirectUsers ? 1 : numDirectUsers;
                int numInheritedRows = noInheritedUsers ? 1 : numInheritedUsers;
                int totalRows = numDirectRows + numInheritedRows;

                // The first row carries the role cell, the Direct cell and the first direct user,
                // so the loop below must skip that user.
                stringBuilder.AppendFormat(@"<tbody>
        <tr>
            <td rowspan='{0}'>{1} (total: {2})</td>
            <td rowspan='{3}'>Direct (total: {4})</td>
            <td>{5}</td>
            <td>{6}</td>
        </tr>", totalRows, HttpUtility.HtmlEncode(role.RoleName), totalUsers,
        numDirectRows, numDirectUsers,
        noDirectUsers ? "---" : HttpUtility.HtmlEncode(role.DirectUsers[0].UserName),
        noDirectUsers ? "---" : HttpUtility.HtmlEncode(role.DirectUsers[0].DisplayName));

                // Skip(1) avoids repeating the user already written in the first row; with no
                // users this adds nothing.
                foreach (var user in role.DirectUsers.Skip(1))
                {
                    stringBuilder.AppendFormat("<tr><td>{0}</td><td>{1}</td></tr>",
                        HttpUtility.HtmlEncode(user.UserName),
                        HttpUtility.HtmlEncode(user.DisplayName));
                }

                // The Inherited label row carries the first inherited user or the placeholder,
                // mirroring the direct section.
                stringBuilder.AppendFormat(@"<tr>
                    <td rowspan='{0}'>Inherited (total: {1})</td>
                    <td>{2}</td>
                    <td>{3}</td>
                    </tr>",
                numInheritedRows,
                numInheritedUsers,
                noInheritedUsers ? "---" : HttpUtility.HtmlEncode(role.InheritedUsers[0].UserName),
                noInheritedUsers ? "---" : HttpUtility.HtmlEncode(role.InheritedUsers[0].DisplayName));

                foreach (var user in role.InheritedUsers.Skip(1))
                {
                    stringBuilder.AppendFormat("<tr><td>{0}</td><td>{1}</td></tr>",
                        HttpUtility.HtmlEncode(user.UserName),
                        HttpUtility.HtmlEncode(user.DisplayName));
                }

                stringBuilder.Append("</tbody>");
            }

            stringBuilder.Append("</table>");

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Renders the access tree of one user, or returns null when the id does not match a user.
        /// </summary>
        private string GenerateUserAccessReport(Guid userId, BelriZoDataContext ctx)
        {
            string userDisplayName;
            string userName;


            // The display name and username are copied out inside the scope so they can be used
            // after it is disposed.
            using (DataScope s = new DataScope())
            {
                IUser user = s.Repository.SingleOrDefault<IUser>(userId);
                if (user == null)
                {
                    Log.Error("Report has invalid user id");
                    return null;
                }
                userDisplayName = user.DisplayName;
                userName = user.UserName;
            }

            // The tree comes from the access report business layer with the caller's context; the
            // user was already checked to exist.
            ReportNode model = _accessReportBusinessLayer.GetAccessTreeForUser(ctx, userId);

            var stringBuilder = new StringBuilder();

            stringBuilder.AppendFormat("<h2>User Access Report for User '{0}' ({1})</h2>",
                HttpUtility.HtmlEncode(userDisplayName),
                HttpUtility.HtmlEncode(userName));

            // The username, not the display name, goes into the User/Role column of every node's
            // table.
            RenderNode(model, stringBuilder, userName);

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Same structure as the user report, but for a role, with a legend explaining the [F] and
        /// [C] markers.
        /// </summary>
        private string GenerateRoleAccessReport(Guid roleId, BelriZoDataContext ctx)
        {
            string roleName;
            using (DataScope s = new DataScope())
            {
                IRole role = s.Repository.SingleOrDefault<IRole>(roleId);
                if (role == null)
                {
                    Log.Error("Report has invalid role id");
                    return null;
                }
                roleName = role.Name;
            }

            ReportNode model = _accessReportBusinessLayer.GetAccessTreeForRole(ctx, roleId);

            var stringBuilder = new StringBuilder();

            // The role name is HTML-encoded before it goes into the heading.
            stringBuilder.AppendFormat("<h2>Role Access Report for Role '{0}'</h2>" +
                "<p>[F] denotes a folder, [C] denotes a credential</p>",
                HttpUtility.HtmlEncode(roleName));

            RenderNode(model, stringBuilder, roleName);

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Writes one tree node as a list entry marked [F] for a folder or [C] for a credential,
        /// then recurses into its children. Each level opens a new nested list, so the HTML nesting
        /// depth equals the tree depth.
        /// </summary>
        private void RenderNode(ReportNode node, StringBuilder sb, string userOrRole)
        {
            sb.Append("<ul>");
            // Node name and effective permission are HTML-encoded; the permission is shown in
            // brackets after the name.
            sb.AppendFormat("<li style='list-style: none;'><span style='width: 100px;'>{0}</span> {1} <span>[</span>{2}<span>]</span>",
                node.IsCredentialGroup ? "[F]" : "[C]",
                HttpUtility.HtmlEncode(node.Name),
                HttpUtility.HtmlEncode(node.EffectivePermissionName));

            // Nodes whose effective permission is the literal "None" get no access table. Any
            // other name, including a differently cased "none", still gets one.
            if (node.EffectivePermissionName != "None")
            {
                sb.Append("<table border='1'><thead><tr><th>User/Role</th><th>Access</th><th>Access Set On</th></tr></thead>");
                sb.AppendFormat("<tbody><tr><td>{0}</td><td>{1}</td><td>{2}</td></tr></tbody></table>",
                    HttpUtility.HtmlEncode(userOrRole),
                    HttpUtility.HtmlEncode(node.EffectivePermissionName),
                    HttpUtility.HtmlEncode(node.Name));
            }

            // Children are rendered in the order the tree stores them, each with the same user or
            // role name.
            foreach (var child in node.Children)
            {
                RenderNode(child, sb, userOrRole);
            }

            sb.Append("</ul>");
        }

        /// <summary>
        /// Lists each user's enrollment state: challenge policy and whether they are enrolled, can
        /// enroll themselves, and have questions, email and two-factor configured. All headers and
        /// yes/no values are localized.
        /// </summary>
        private string GenerateEnrollmentReport(BelriZoDataContext ctx)
        {
            var sb = new StringBuilder();
            IList<UserEnrollmentInfo> enrollment = _enrollmentReportBusinessLayer.GetUserEnrollmentInfo(ctx);
            sb.AppendFormat("<h2>{0}</h2>", BelriZo_Website_Resources.EnrollmentReport);
            sb.AppendLine();
            sb.AppendLine("<table border='1'>");
            sb.AppendFormat("<thead><tr><th>{0}</th><th>{1}</th><th>{2}</th><th>{3}</th><th>{4}</th><th>{5}</th><th>{6}</th><th>{7}</th></tr></thead>",
                BelriZo_Website_Resources.UsernameWithSpace,
                BelriZo_Website_Resources.FullName,
                BelriZo_Website_Resources.EnrollmentReportChallengePolicy,
                BelriZo_Website_Resources.EnrollmentReportEnrolled,
                BelriZo_Website_Resources.EnrollmentReportEnrollSelf,
                BelriZo_Website_Resources.EnrollmentReportAnswered,
                BelriZo_Website_Resources.EnrollmentReportEmail,
                BelriZo_Website_Resources.EnrollmentReportTwoFactor);
            sb.AppendLine("<tbody>");
            foreach (var info in enrollment)
            {
                // Names are HTML-encoded; the challenge policy uses its default ToString, and the
                // five flags go through BoolToYesNo.
                sb.AppendFormat("<tr><td>{0}</td><td>{1}</td><td>{2}</td><td>{3}</td><td>{4}</td><td>{5}</td><td>{6}</td><td>{7}</td></tr>",
                    HttpUtility.HtmlEncode(info.UserName),
                    HttpUtility.HtmlEncode(info.FullName),
                    info.ChallengePolicy,
                    BoolToYesNo(info.Enrolled),
                    BoolToYesNo(info.CanEnroll),
                    BoolToYesNo(info.QuestionsConfig),
                    BoolToYesNo(info.EmailConfig),
                    BoolToYesNo(info.TwoFactorConfig));
                sb.AppendLine();
            }
            sb.AppendLine("</tbody></table>");

            return sb.ToString();
        }

        /// <summary>
        /// Uses the localized Yes and No resources, unlike the fixed English words
        /// FormatBoolSetting writes.
        /// </summary>
        private static string BoolToYesNo(bool value)
        {
            return value ? BelriZo_Website_Resources.Yes : BelriZo_Website_Resources.No;
        }

        /// <summary>
        /// One row of the attachment report, built inside the query so the size filter can read
        /// Size before rows are rendered.
        /// </summary>
        private class VMAttachmentReport
        {
            public Guid Id { get; set; }
            public string FullPath { get; set; }
            public string AttachmentName { get; set; }
            /// <summary>
            /// long holds the byte count taken from the attachment data's length, which is compared
            /// with the decimal megabyte threshold.
            /// </summary>
            public long Size { get; set; }
        }
    }
}
