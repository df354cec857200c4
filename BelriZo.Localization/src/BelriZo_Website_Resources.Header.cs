namespace BelriZo.Localization {
    using System;
    using System.Globalization;
    using System.Resources;
    
    
    /// <summary>
    /// The designer class's header, which the slices of this class lack, and the keys the business layer and the web
    /// site read that no slice holds. The resources themselves are generated at build time from the keys (see the project).
    /// </summary>
    public partial class BelriZo_Website_Resources {
        
        /// <summary>
        /// Null until ResourceManager is first read, then reused for every lookup.
        /// </summary>
        private static ResourceManager resourceMan;
        
        /// <summary>
        /// Null by default, which makes GetString use the calling thread's CurrentUICulture.
        /// </summary>
        private static CultureInfo resourceCulture;
        
        /// <summary>
        /// Internal, so code outside this assembly cannot create an instance. Every member is
        /// static anyway.
        /// </summary>
        internal BelriZo_Website_Resources() {
        }
        
        /// <summary>
        /// The base name must match the embedded resource's manifest name, or the first lookup
        /// throws MissingManifestResourceException.
        /// </summary>
        public static ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    // Lookups start in this assembly, and satellite assemblies for other cultures
                    // are resolved relative to it.
                    resourceMan = new ResourceManager("BelriZo.Localization.BelriZo_Website_Resources", typeof(BelriZo_Website_Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        /// Static, so setting it changes the lookup culture for every caller on every thread.
        /// </summary>
        public static CultureInfo Culture {
            get {
                return resourceCulture;
            }
            // Setting null returns lookups to each thread's CurrentUICulture.
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// Every getter passes its own name as the key. GetString returns null when neither the
        /// chosen culture nor its fallbacks hold that key.
        /// </summary>
        public static string AccessLevels {
            get {
                return ResourceManager.GetString("AccessLevels", resourceCulture);
            }
        }
        
        public static string Advanced {
            get {
                return ResourceManager.GetString("Advanced", resourceCulture);
            }
        }
        
        public static string AllSettingsReport {
            get {
                return ResourceManager.GetString("AllSettingsReport", resourceCulture);
            }
        }
        
        /// <summary>
        /// Keys are matched exactly, underscores and case included, because IgnoreCase is left at
        /// its default.
        /// </summary>
        public static string Archive_Error_CannotArchiveRoot {
            get {
                return ResourceManager.GetString("Archive_Error_CannotArchiveRoot", resourceCulture);
            }
        }
        
        public static string Archive_Error_NotEnabled {
            get {
                return ResourceManager.GetString("Archive_Error_NotEnabled", resourceCulture);
            }
        }
        
        public static string AutoCreateFoldersForADUsersMessage {
            get {
                return ResourceManager.GetString("AutoCreateFoldersForADUsersMessage", resourceCulture);
            }
        }
        
        public static string ClientIPContainsInvalidEntries {
            get {
                return ResourceManager.GetString("ClientIPContainsInvalidEntries", resourceCulture);
            }
        }
        
        public static string ClientIPOverlapsOtherPolicies {
            get {
                return ResourceManager.GetString("ClientIPOverlapsOtherPolicies", resourceCulture);
            }
        }
        
        /// <summary>
        /// A title key and its PermissionDescription key are separate entries, so each translates
        /// and falls back on its own.
        /// </summary>
        public static string DatabaseBackupPermissionDescription {
            get {
                return ResourceManager.GetString("DatabaseBackupPermissionDescription", resourceCulture);
            }
        }
        
        public static string DatabaseRestorePermissionDescription {
            get {
                return ResourceManager.GetString("DatabaseRestorePermissionDescription", resourceCulture);
            }
        }
        
        public static string DenyAccessToLoopbackIpNotPermitted {
            get {
                return ResourceManager.GetString("DenyAccessToLoopbackIpNotPermitted", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looked up again on every read. Nothing is cached here except the manager itself.
        /// </summary>
        public static string Duration {
            get {
                return ResourceManager.GetString("Duration", resourceCulture);
            }
        }
        
        public static string EmailSubscription {
            get {
                return ResourceManager.GetString("EmailSubscription", resourceCulture);
            }
        }
        
        public static string EmailSubscriptionPermissionDescription {
            get {
                return ResourceManager.GetString("EmailSubscriptionPermissionDescription", resourceCulture);
            }
        }
        
        public static string Enabled {
            get {
                return ResourceManager.GetString("Enabled", resourceCulture);
            }
        }
        
        public static string EndDate {
            get {
                return ResourceManager.GetString("EndDate", resourceCulture);
            }
        }
        
        /// <summary>
        /// The EnrollmentReport keys are independent entries. A culture can translate some of them
        /// and fall back for the rest.
        /// </summary>
        public static string EnrollmentReport {
            get {
                return ResourceManager.GetString("EnrollmentReport", resourceCulture);
            }
        }
        
        public static string EnrollmentReportAnswered {
            get {
                return ResourceManager.GetString("EnrollmentReportAnswered", resourceCulture);
            }
        }
        
        public static string EnrollmentReportChallengePolicy {
            get {
                return ResourceManager.GetString("EnrollmentReportChallengePolicy", resourceCulture);
            }
        }
        
        public static string EnrollmentReportEmail {
            get {
                return ResourceManager.GetString("EnrollmentReportEmail", resourceCulture);
            }
        }
        
        public static string EnrollmentReportEnrollSelf {
            get {
                return ResourceManager.GetString("EnrollmentReportEnrollSelf", resourceCulture);
            }
        }
        
        public static string EnrollmentReportEnrolled {
            get {
                return ResourceManager.GetString("EnrollmentReportEnrolled", resourceCulture);
            }
        }
        
        public static string EnrollmentReportTwoFactor {
            get {
                return ResourceManager.GetString("EnrollmentReportTwoFactor", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns the message text only. No permission check happens in this getter.
        /// </summary>
        public static string Error_UserDoesNotHavePermission {
            get {
                return ResourceManager.GetString("Error_UserDoesNotHavePermission", resourceCulture);
            }
        }
        
        public static string EventType {
            get {
                return ResourceManager.GetString("EventType", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns label text for the key, not any user's name, despite sharing a name with
        /// UserBase.FullName.
        /// </summary>
        public static string FullName {
            get {
                return ResourceManager.GetString("FullName", resourceCulture);
            }
        }
        
        public static string GlobalSettings {
            get {
                return ResourceManager.GetString("GlobalSettings", resourceCulture);
            }
        }
        
        public static string HideClientDownloadTab {
            get {
                return ResourceManager.GetString("HideClientDownloadTab", resourceCulture);
            }
        }
        
        public static string HideProxyServerTab {
            get {
                return ResourceManager.GetString("HideProxyServerTab", resourceCulture);
            }
        }
        
        public static string LanguageLock {
            get {
                return ResourceManager.GetString("LanguageLock", resourceCulture);
            }
        }
        
        /// <summary>
        /// License and LicensePermissionDescription are separate keys and may translate
        /// differently.
        /// </summary>
        public static string License {
            get {
                return ResourceManager.GetString("License", resourceCulture);
            }
        }
        
        public static string LicensePermissionDescription {
            get {
                return ResourceManager.GetString("LicensePermissionDescription", resourceCulture);
            }
        }
        
        public static string LicenseStatus {
            get {
                return ResourceManager.GetString("LicenseStatus", resourceCulture);
            }
        }
        
        public static string Logging {
            get {
                return ResourceManager.GetString("Logging", resourceCulture);
            }
        }
        
        public static string LoggingSettings {
            get {
                return ResourceManager.GetString("LoggingSettings", resourceCulture);
            }
        }
        
        public static string MakeHomePageLinksClickable {
            get {
                return ResourceManager.GetString("MakeHomePageLinksClickable", resourceCulture);
            }
        }
        
        /// <summary>
        /// No and None are separate keys with separate translations.
        /// </summary>
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        public static string Note {
            get {
                return ResourceManager.GetString("Note", resourceCulture);
            }
        }
        
        public static string OfflineAccessWarningAck {
            get {
                return ResourceManager.GetString("OfflineAccessWarningAck", resourceCulture);
            }
        }
        
        public static string PasswordAgeReport {
            get {
                return ResourceManager.GetString("PasswordAgeReport", resourceCulture);
            }
        }
        
        public static string PasswordArchive {
            get {
                return ResourceManager.GetString("PasswordArchive", resourceCulture);
            }
        }
        
        public static string PasswordChangeConnectionFailure {
            get {
                return ResourceManager.GetString("PasswordChangeConnectionFailure", resourceCulture);
            }
        }
        
        public static string PasswordChangeFailure {
            get {
                return ResourceManager.GetString("PasswordChangeFailure", resourceCulture);
            }
        }
        
        public static string PasswordExpiryReport {
            get {
                return ResourceManager.GetString("PasswordExpiryReport", resourceCulture);
            }
        }
        
        public static string PasswordExpiryReportPermissionDescription {
            get {
                return ResourceManager.GetString("PasswordExpiryReportPermissionDescription", resourceCulture);
            }
        }
        
        public static string PasswordProxyDomainName {
            get {
                return ResourceManager.GetString("PasswordProxyDomainName", resourceCulture);
            }
        }
        
        public static string PrivateFoldersPermissionDescription {
            get {
                return ResourceManager.GetString("PrivateFoldersPermissionDescription", resourceCulture);
            }
        }
        
        public static string ResetUserAlertThreshold {
            get {
                return ResourceManager.GetString("ResetUserAlertThreshold", resourceCulture);
            }
        }
        
        public static string ResetUsers {
            get {
                return ResourceManager.GetString("ResetUsers", resourceCulture);
            }
        }
        
        public static string ResetUsersPermissionDescription {
            get {
                return ResourceManager.GetString("ResetUsersPermissionDescription", resourceCulture);
            }
        }
        
        public static string RestoreDatabase {
            get {
                return ResourceManager.GetString("RestoreDatabase", resourceCulture);
            }
        }
        
        public static string RoleAccessReport {
            get {
                return ResourceManager.GetString("RoleAccessReport", resourceCulture);
            }
        }
        
        public static string RoleAccessReportPermissionDescription {
            get {
                return ResourceManager.GetString("RoleAccessReportPermissionDescription", resourceCulture);
            }
        }
        
        /// <summary>
        /// Setting_RdpSsoAddress, Setting_RdpSsoIp and Setting_RdpSsoPort are three separate keys,
        /// listed apart in this file.
        /// </summary>
        public static string Setting_RdpSsoAddress {
            get {
                return ResourceManager.GetString("Setting_RdpSsoAddress", resourceCulture);
            }
        }
        
        /// <summary>
        /// Settings is its own key. The Settings-prefixed keys below do not derive from it.
        /// </summary>
        public static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }
        
        public static string SettingsAdvancedFolders {
            get {
                return ResourceManager.GetString("SettingsAdvancedFolders", resourceCulture);
            }
        }
        
        public static string SettingsAdvancedFoldersPermissionDescription {
            get {
                return ResourceManager.GetString("SettingsAdvancedFoldersPermissionDescription", resourceCulture);
            }
        }
        
        public static string SettingsAppearance {
            get {
                return ResourceManager.GetString("SettingsAppearance", resourceCulture);
            }
        }
        
        public static string SettingsAppearancePermissionDescription {
            get {
                return ResourceManager.GetString("SettingsAppearancePermissionDescription", resourceCulture);
            }
        }
        
        public static string SettingsEmail {
            get {
                return ResourceManager.GetString("SettingsEmail", resourceCulture);
            }
        }
        
        public static string SettingsEmailPermissionDescription {
            get {
                return ResourceManager.GetString("SettingsEmailPermissionDescription", resourceCulture);
            }
        }
        
        public static string SettingsGeneral {
            get {
                return ResourceManager.GetString("SettingsGeneral", resourceCulture);
            }
        }
        
        public static string SettingsGeneralPermissionDescription {
            get {
                return ResourceManager.GetString("SettingsGeneralPermissionDescription", resourceCulture);
            }
        }
        
        public static string SettingsSSO {
            get {
                return ResourceManager.GetString("SettingsSSO", resourceCulture);
            }
        }
        
        public static string SettingsSSOPermissionDescription {
            get {
                return ResourceManager.GetString("SettingsSSOPermissionDescription", resourceCulture);
            }
        }
        
        public static string ShowNewsFeedOnLicensePage {
            get {
                return ResourceManager.GetString("ShowNewsFeedOnLicensePage", resourceCulture);
            }
        }
        
        public static string ShowNewsFeedOnLoginPage {
            get {
                return ResourceManager.GetString("ShowNewsFeedOnLoginPage", resourceCulture);
            }
        }
        
        public static string ShowSuggestionImproveButton {
            get {
                return ResourceManager.GetString("ShowSuggestionImproveButton", resourceCulture);
            }
        }
        
        public static string ShowVersionInformationInFooterAndOnLoginPage {
            get {
                return ResourceManager.GetString("ShowVersionInformationInFooterAndOnLoginPage", resourceCulture);
            }
        }
        
        public static string SsoServerStatus {
            get {
                return ResourceManager.GetString("SsoServerStatus", resourceCulture);
            }
        }
        
        public static string SsoServerStatusPermissionDescription {
            get {
                return ResourceManager.GetString("SsoServerStatusPermissionDescription", resourceCulture);
            }
        }
        
        public static string StartDate {
            get {
                return ResourceManager.GetString("StartDate", resourceCulture);
            }
        }
        
        public static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }
        
        public static string SysLogSettings {
            get {
                return ResourceManager.GetString("SysLogSettings", resourceCulture);
            }
        }
        
        public static string SysLogSettingsPermissionDescription {
            get {
                return ResourceManager.GetString("SysLogSettingsPermissionDescription", resourceCulture);
            }
        }
        
        public static string SystemLanguage {
            get {
                return ResourceManager.GetString("SystemLanguage", resourceCulture);
            }
        }
        
        public static string UserAccessReportPermissionDescription {
            get {
                return ResourceManager.GetString("UserAccessReportPermissionDescription", resourceCulture);
            }
        }
        
        /// <summary>
        /// Any placeholders in the text are filled in by callers. This getter returns the raw
        /// resource string.
        /// </summary>
        public static string PasswordStrengthError {
            get {
                return ResourceManager.GetString("PasswordStrengthError", resourceCulture);
            }
        }
        
        /// <summary>
        /// A second run of properties starts here. A name repeated in this class or in any slice of
        /// it fails to compile.
        /// </summary>
        public static string AccessFrequencyReport {
            get {
                return ResourceManager.GetString("AccessFrequencyReport", resourceCulture);
            }
        }
        
        public static string AccessLevelPrivateFolderDefault {
            get {
                return ResourceManager.GetString("AccessLevelPrivateFolderDefault", resourceCulture);
            }
        }
        
        public static string AccessReports {
            get {
                return ResourceManager.GetString("AccessReports", resourceCulture);
            }
        }
        
        public static string ActiveDirectoryLDAP {
            get {
                return ResourceManager.GetString("ActiveDirectoryLDAP", resourceCulture);
            }
        }
        
        public static string AllAccessReport {
            get {
                return ResourceManager.GetString("AllAccessReport", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Answers keys each carry one message. Callers pick which one to show, and nothing
        /// here links them.
        /// </summary>
        public static string AnswersNoChallengePolicyError {
            get {
                return ResourceManager.GetString("AnswersNoChallengePolicyError", resourceCulture);
            }
        }
        
        public static string AnswersNotEnoughAnsweredError {
            get {
                return ResourceManager.GetString("AnswersNotEnoughAnsweredError", resourceCulture);
            }
        }
        
        public static string AnswersParsingError {
            get {
                return ResourceManager.GetString("AnswersParsingError", resourceCulture);
            }
        }
        
        public static string AnswersResetAccountLocked {
            get {
                return ResourceManager.GetString("AnswersResetAccountLocked", resourceCulture);
            }
        }
        
        public static string AnswersResetAuthenticationError {
            get {
                return ResourceManager.GetString("AnswersResetAuthenticationError", resourceCulture);
            }
        }
        
        public static string AnswersResetDirectoryFailure {
            get {
                return ResourceManager.GetString("AnswersResetDirectoryFailure", resourceCulture);
            }
        }
        
        public static string AnswersResetEmailedFurtherInstructions {
            get {
                return ResourceManager.GetString("AnswersResetEmailedFurtherInstructions", resourceCulture);
            }
        }
        
        public static string AnswersResetInvalidPassword {
            get {
                return ResourceManager.GetString("AnswersResetInvalidPassword", resourceCulture);
            }
        }
        
        public static string AnswersResetLockedOutError {
            get {
                return ResourceManager.GetString("AnswersResetLockedOutError", resourceCulture);
            }
        }
        
        public static string AnswersResetNoChallengePolicyError {
            get {
                return ResourceManager.GetString("AnswersResetNoChallengePolicyError", resourceCulture);
            }
        }
        
        public static string AnswersResetNotEnrolledError {
            get {
                return ResourceManager.GetString("AnswersResetNotEnrolledError", resourceCulture);
            }
        }
        
        public static string AnswersResetPasswordDoesNotMeetRequirements {
            get {
                return ResourceManager.GetString("AnswersResetPasswordDoesNotMeetRequirements", resourceCulture);
            }
        }
        
        public static string AnswersResetProblem {
            get {
                return ResourceManager.GetString("AnswersResetProblem", resourceCulture);
            }
        }
        
        public static string AnswersResetSuccessful {
            get {
                return ResourceManager.GetString("AnswersResetSuccessful", resourceCulture);
            }
        }
        
        public static string AnswersResetsDisabledError {
            get {
                return ResourceManager.GetString("AnswersResetsDisabledError", resourceCulture);
            }
        }
        
        public static string AttachmentReport {
            get {
                return ResourceManager.GetString("AttachmentReport", resourceCulture);
            }
        }
        
        public static string AvailableEnterprise {
            get {
                return ResourceManager.GetString("AvailableEnterprise", resourceCulture);
            }
        }
        
        /// <summary>
        /// Backup is a distinct key from the Backup-prefixed entries. Each is looked up by its full
        /// name.
        /// </summary>
        public static string Backup {
            get {
                return ResourceManager.GetString("Backup", resourceCulture);
            }
        }
        
        public static string BackupConfigErrorMessage {
            get {
                return ResourceManager.GetString("BackupConfigErrorMessage", resourceCulture);
            }
        }
        
        public static string BackupConfigSaveErrorMessage {
            get {
                return ResourceManager.GetString("BackupConfigSaveErrorMessage", resourceCulture);
            }
        }
        
        public static string BackupConfigSaveSuccessMessage {
            get {
                return ResourceManager.GetString("BackupConfigSaveSuccessMessage", resourceCulture);
            }
        }
        
        public static string BackupNotInDemoMessage {
            get {
                return ResourceManager.GetString("BackupNotInDemoMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each ChallengePolicy error is its own entry, so a missing translation affects only that
        /// message.
        /// </summary>
        public static string ChallengePolicyInvalidMinAnsweredError {
            get {
                return ResourceManager.GetString("ChallengePolicyInvalidMinAnsweredError", resourceCulture);
            }
        }
        
        public static string ChallengePolicyInvalidNotEnoughQuestionsError {
            get {
                return ResourceManager.GetString("ChallengePolicyInvalidNotEnoughQuestionsError", resourceCulture);
            }
        }
        
        public static string ChallengePolicyInvalidQuestionError {
            get {
                return ResourceManager.GetString("ChallengePolicyInvalidQuestionError", resourceCulture);
            }
        }
        
        public static string ChallengePolicyInvalidSettingsError {
            get {
                return ResourceManager.GetString("ChallengePolicyInvalidSettingsError", resourceCulture);
            }
        }
        
        public static string EditChallengePolicy {
            get {
                return ResourceManager.GetString("EditChallengePolicy", resourceCulture);
            }
        }
        
        /// <summary>
        /// Email and EmailAddress are separate keys and may translate differently.
        /// </summary>
        public static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }
        
        public static string EmailSubscriptionCouldNotReachServer {
            get {
                return ResourceManager.GetString("EmailSubscriptionCouldNotReachServer", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key matches the property name character for character. Changing either one alone
        /// makes the lookup return null.
        /// </summary>
        public static string EmailSubscriptionSaveToSeverFailed {
            get {
                return ResourceManager.GetString("EmailSubscriptionSaveToSeverFailed", resourceCulture);
            }
        }
        
        public static string EmailTemplates {
            get {
                return ResourceManager.GetString("EmailTemplates", resourceCulture);
            }
        }
        
        public static string Entries {
            get {
                return ResourceManager.GetString("Entries", resourceCulture);
            }
        }
        
        public static string ErrorWithRequestMessage {
            get {
                return ResourceManager.GetString("ErrorWithRequestMessage", resourceCulture);
            }
        }
        
        public static string Home {
            get {
                return ResourceManager.GetString("Home", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns message text only. The HTTP context itself is not checked here.
        /// </summary>
        public static string HttpContextMustBeValid {
            get {
                return ResourceManager.GetString("HttpContextMustBeValid", resourceCulture);
            }
        }
        
        public static string LicenseUpdateUnableToUpdateKeyError {
            get {
                return ResourceManager.GetString("LicenseUpdateUnableToUpdateKeyError", resourceCulture);
            }
        }
        
        public static string LoadReport {
            get {
                return ResourceManager.GetString("LoadReport", resourceCulture);
            }
        }
        
        public static string LoggedEvents {
            get {
                return ResourceManager.GetString("LoggedEvents", resourceCulture);
            }
        }
        
        public static string LoggingExportError {
            get {
                return ResourceManager.GetString("LoggingExportError", resourceCulture);
            }
        }
        
        public static string Manage {
            get {
                return ResourceManager.GetString("Manage", resourceCulture);
            }
        }
        
        public static string ManageDirectories {
            get {
                return ResourceManager.GetString("ManageDirectories", resourceCulture);
            }
        }
        
        public static string ManageLoginResets {
            get {
                return ResourceManager.GetString("ManageLoginResets", resourceCulture);
            }
        }
        
        public static string ManagePolicies {
            get {
                return ResourceManager.GetString("ManagePolicies", resourceCulture);
            }
        }
        
        public static string ManageResetUsers {
            get {
                return ResourceManager.GetString("ManageResetUsers", resourceCulture);
            }
        }
        
        public static string ManageRoles {
            get {
                return ResourceManager.GetString("ManageRoles", resourceCulture);
            }
        }
        
        public static string ManageUsers {
            get {
                return ResourceManager.GetString("ManageUsers", resourceCulture);
            }
        }
        
        public static string ManualBackupErrorMessage {
            get {
                return ResourceManager.GetString("ManualBackupErrorMessage", resourceCulture);
            }
        }
        
        public static string ManualBackupSuccessfulMessage {
            get {
                return ResourceManager.GetString("ManualBackupSuccessfulMessage", resourceCulture);
            }
        }
        
        public static string NoPermissionUseProxy {
            get {
                return ResourceManager.GetString("NoPermissionUseProxy", resourceCulture);
            }
        }
        
        public static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }
        
        public static string NotificationTriggers {
            get {
                return ResourceManager.GetString("NotificationTriggers", resourceCulture);
            }
        }
        
        public static string OtherReports {
            get {
                return ResourceManager.GetString("OtherReports", resourceCulture);
            }
        }
        
        public static string PasswordAccessReport {
            get {
                return ResourceManager.GetString("PasswordAccessReport", resourceCulture);
            }
        }
        
        public static string PasswordProfiles {
            get {
                return ResourceManager.GetString("PasswordProfiles", resourceCulture);
            }
        }
        
        public static string ResetUserNoChallengePolicyError {
            get {
                return ResourceManager.GetString("ResetUserNoChallengePolicyError", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key string is kept exactly as written. Renaming the property must not change the
        /// key, or lookups return null.
        /// </summary>
        public static string RestUserLanguageUpdated {
            get {
                return ResourceManager.GetString("RestUserLanguageUpdated", resourceCulture);
            }
        }
        
        public static string RoleReport {
            get {
                return ResourceManager.GetString("RoleReport", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns message text only. No session state is examined here.
        /// </summary>
        public static string SessionStateMustBeValidActive {
            get {
                return ResourceManager.GetString("SessionStateMustBeValidActive", resourceCulture);
            }
        }
        
        public static string SsoSessionRecording {
            get {
                return ResourceManager.GetString("SsoSessionRecording", resourceCulture);
            }
        }
        
        public static string SuccessfullySaved {
            get {
                return ResourceManager.GetString("SuccessfullySaved", resourceCulture);
            }
        }
        
        public static string SysLogConfig {
            get {
                return ResourceManager.GetString("SysLogConfig", resourceCulture);
            }
        }
        
        /// <summary>
        /// Property order in this file has no effect, since each getter looks up by its key alone.
        /// </summary>
        public static string Access {
            get {
                return ResourceManager.GetString("Access", resourceCulture);
            }
        }
        
        public static string AccessExpires {
            get {
                return ResourceManager.GetString("AccessExpires", resourceCulture);
            }
        }
        
        public static string AccessLevel {
            get {
                return ResourceManager.GetString("AccessLevel", resourceCulture);
            }
        }
        
        public static string AccessReportCredentialCount {
            get {
                return ResourceManager.GetString("AccessReportCredentialCount", resourceCulture);
            }
        }
        
        public static string AccessReportFolderCount {
            get {
                return ResourceManager.GetString("AccessReportFolderCount", resourceCulture);
            }
        }
        
        public static string AccessReportUsername {
            get {
                return ResourceManager.GetString("AccessReportUsername", resourceCulture);
            }
        }
        
        public static string AccessSetOn {
            get {
                return ResourceManager.GetString("AccessSetOn", resourceCulture);
            }
        }
        
        public static string Action {
            get {
                return ResourceManager.GetString("Action", resourceCulture);
            }
        }
        
        public static string AddEntries {
            get {
                return ResourceManager.GetString("AddEntries", resourceCulture);
            }
        }
        
        public static string AddFolders {
            get {
                return ResourceManager.GetString("AddFolders", resourceCulture);
            }
        }
        
        public static string Address {
            get {
                return ResourceManager.GetString("Address", resourceCulture);
            }
        }
        
        public static string AllowResets {
            get {
                return ResourceManager.GetString("AllowResets", resourceCulture);
            }
        }
        
        public static string ChallengePolicyAffectedUserPolicies {
            get {
                return ResourceManager.GetString("ChallengePolicyAffectedUserPolicies", resourceCulture);
            }
        }
        
        public static string ChallengePolicyEnabled {
            get {
                return ResourceManager.GetString("ChallengePolicyEnabled", resourceCulture);
            }
        }
        
        public static string ChallengePolicyEnrolled {
            get {
                return ResourceManager.GetString("ChallengePolicyEnrolled", resourceCulture);
            }
        }
        
        public static string ClientIPRange {
            get {
                return ResourceManager.GetString("ClientIPRange", resourceCulture);
            }
        }
        
        public static string DefaultAction {
            get {
                return ResourceManager.GetString("DefaultAction", resourceCulture);
            }
        }
        
        public static string DoNotExpire {
            get {
                return ResourceManager.GetString("DoNotExpire", resourceCulture);
            }
        }
        
        public static string EmailAuth {
            get {
                return ResourceManager.GetString("EmailAuth", resourceCulture);
            }
        }
        
        public static string EncryptionFilePath {
            get {
                return ResourceManager.GetString("EncryptionFilePath", resourceCulture);
            }
        }
        
        /// <summary>
        /// Separate from EndDate, so the two are independent entries.
        /// </summary>
        public static string EndDate_CanLeaveBlank {
            get {
                return ResourceManager.GetString("EndDate_CanLeaveBlank", resourceCulture);
            }
        }
        
        public static string ExpireAfter {
            get {
                return ResourceManager.GetString("ExpireAfter", resourceCulture);
            }
        }
        
        public static string ExpireOn {
            get {
                return ResourceManager.GetString("ExpireOn", resourceCulture);
            }
        }
        
        public static string Expires {
            get {
                return ResourceManager.GetString("Expires", resourceCulture);
            }
        }
        
        public static string ExpiryDate {
            get {
                return ResourceManager.GetString("ExpiryDate", resourceCulture);
            }
        }
        
        public static string Filename {
            get {
                return ResourceManager.GetString("Filename", resourceCulture);
            }
        }
        
        public static string HostType {
            get {
                return ResourceManager.GetString("HostType", resourceCulture);
            }
        }
        
        public static string Hours {
            get {
                return ResourceManager.GetString("Hours", resourceCulture);
            }
        }
        
        public static string Inherits {
            get {
                return ResourceManager.GetString("Inherits", resourceCulture);
            }
        }
        
        public static string IpFilterPolicies {
            get {
                return ResourceManager.GetString("IpFilterPolicies", resourceCulture);
            }
        }
        
        public static string Last12Months {
            get {
                return ResourceManager.GetString("Last12Months", resourceCulture);
            }
        }
        
        public static string Last3Months {
            get {
                return ResourceManager.GetString("Last3Months", resourceCulture);
            }
        }
        
        public static string Last6Months {
            get {
                return ResourceManager.GetString("Last6Months", resourceCulture);
            }
        }
        
        public static string LastMonth {
            get {
                return ResourceManager.GetString("LastMonth", resourceCulture);
            }
        }
        
        public static string LatestRevisionNumber {
            get {
                return ResourceManager.GetString("LatestRevisionNumber", resourceCulture);
            }
        }
        
        public static string LockoutMaxAttempts {
            get {
                return ResourceManager.GetString("LockoutMaxAttempts", resourceCulture);
            }
        }
        
        public static string Message {
            get {
                return ResourceManager.GetString("Message", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns message text only. The emptiness check itself is made elsewhere.
        /// </summary>
        public static string MessageCannotBeEmpty {
            get {
                return ResourceManager.GetString("MessageCannotBeEmpty", resourceCulture);
            }
        }
        
        public static string MinAnswersToReset {
            get {
                return ResourceManager.GetString("MinAnswersToReset", resourceCulture);
            }
        }
        
        public static string MinQuestionsToEnroll {
            get {
                return ResourceManager.GetString("MinQuestionsToEnroll", resourceCulture);
            }
        }
        
        public static string ModifiedAt {
            get {
                return ResourceManager.GetString("ModifiedAt", resourceCulture);
            }
        }
        
        public static string ModifiedBy {
            get {
                return ResourceManager.GetString("ModifiedBy", resourceCulture);
            }
        }
        
        public static string MoveEntries {
            get {
                return ResourceManager.GetString("MoveEntries", resourceCulture);
            }
        }
        
        public static string MoveFolders {
            get {
                return ResourceManager.GetString("MoveFolders", resourceCulture);
            }
        }
        
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        public static string Notes {
            get {
                return ResourceManager.GetString("Notes", resourceCulture);
            }
        }
        
        public static string Notification {
            get {
                return ResourceManager.GetString("Notification", resourceCulture);
            }
        }
        
        public static string NotificationTrigger {
            get {
                return ResourceManager.GetString("NotificationTrigger", resourceCulture);
            }
        }
        
        public static string OneAtATimeQuestions {
            get {
                return ResourceManager.GetString("OneAtATimeQuestions", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns label text only, with no link to any stored user password.
        /// </summary>
        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        public static string RestoreEncryptionKey {
            get {
                return ResourceManager.GetString("RestoreEncryptionKey", resourceCulture);
            }
        }
        
        public static string RestoreEncryptionKeyDescription {
            get {
                return ResourceManager.GetString("RestoreEncryptionKeyDescription", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key matches the property name exactly as spelled. Both must change together or the
        /// lookup returns null.
        /// </summary>
        public static string RestoreEncyptionKeyLengthError {
            get {
                return ResourceManager.GetString("RestoreEncyptionKeyLengthError", resourceCulture);
            }
        }
        
        public static string Role {
            get {
                return ResourceManager.GetString("Role", resourceCulture);
            }
        }
        
        public static string Roles {
            get {
                return ResourceManager.GetString("Roles", resourceCulture);
            }
        }
        
        public static string Setting_RdpSsoIp {
            get {
                return ResourceManager.GetString("Setting_RdpSsoIp", resourceCulture);
            }
        }
        
        public static string Setting_RdpSsoPort {
            get {
                return ResourceManager.GetString("Setting_RdpSsoPort", resourceCulture);
            }
        }
        
        public static string SettingsBackgroundColor {
            get {
                return ResourceManager.GetString("SettingsBackgroundColor", resourceCulture);
            }
        }
        
        public static string SettingsEnableUserFavourites {
            get {
                return ResourceManager.GetString("SettingsEnableUserFavourites", resourceCulture);
            }
        }
        
        public static string SettingsStartingFolderLock {
            get {
                return ResourceManager.GetString("SettingsStartingFolderLock", resourceCulture);
            }
        }
        
        /// <summary>
        /// The underscore is part of the key, so this entry differs from the Settings keys without
        /// one.
        /// </summary>
        public static string Settings_EnableArchive {
            get {
                return ResourceManager.GetString("Settings_EnableArchive", resourceCulture);
            }
        }
        
        public static string ShowAccessExpiry {
            get {
                return ResourceManager.GetString("ShowAccessExpiry", resourceCulture);
            }
        }
        
        public static string ShowAccessLevelID {
            get {
                return ResourceManager.GetString("ShowAccessLevelID", resourceCulture);
            }
        }
        
        public static string ShowAccessLevelName {
            get {
                return ResourceManager.GetString("ShowAccessLevelName", resourceCulture);
            }
        }
        
        public static string ShowCredentialObjectID {
            get {
                return ResourceManager.GetString("ShowCredentialObjectID", resourceCulture);
            }
        }
        
        public static string ShowCredentialObjectName {
            get {
                return ResourceManager.GetString("ShowCredentialObjectName", resourceCulture);
            }
        }
        
        public static string ShowFilesAtLeastMB {
            get {
                return ResourceManager.GetString("ShowFilesAtLeastMB", resourceCulture);
            }
        }
        
        public static string ShowPasswordsThatHaveExpired {
            get {
                return ResourceManager.GetString("ShowPasswordsThatHaveExpired", resourceCulture);
            }
        }
        
        public static string ShowPasswordsWithStrengthLessThanEqualTo {
            get {
                return ResourceManager.GetString("ShowPasswordsWithStrengthLessThanEqualTo", resourceCulture);
            }
        }
        
        public static string ShowSuggestionImproveButtonMessage {
            get {
                return ResourceManager.GetString("ShowSuggestionImproveButtonMessage", resourceCulture);
            }
        }
        
        public static string ShowUserName {
            get {
                return ResourceManager.GetString("ShowUserName", resourceCulture);
            }
        }
        
        public static string SortOrder {
            get {
                return ResourceManager.GetString("SortOrder", resourceCulture);
            }
        }
        
        public static string SshKeyMd5Label {
            get {
                return ResourceManager.GetString("SshKeyMd5Label", resourceCulture);
            }
        }
        
        public static string SshKeySha1Label {
            get {
                return ResourceManager.GetString("SshKeySha1Label", resourceCulture);
            }
        }
        
        public static string StartingFolderPrivateFolder {
            get {
                return ResourceManager.GetString("StartingFolderPrivateFolder", resourceCulture);
            }
        }
        
        public static string StartingFolderRoot {
            get {
                return ResourceManager.GetString("StartingFolderRoot", resourceCulture);
            }
        }
        
        public static string StartingFolderUserFavourites {
            get {
                return ResourceManager.GetString("StartingFolderUserFavourites", resourceCulture);
            }
        }
        
        public static string Tags {
            get {
                return ResourceManager.GetString("Tags", resourceCulture);
            }
        }
        
        public static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
        
        public static string Alias {
            get {
                return ResourceManager.GetString("Alias", resourceCulture);
            }
        }
        
        public static string BackupEnableAutomatic {
            get {
                return ResourceManager.GetString("BackupEnableAutomatic", resourceCulture);
            }
        }
        
        public static string BackupEncryptionKey {
            get {
                return ResourceManager.GetString("BackupEncryptionKey", resourceCulture);
            }
        }
        
        public static string BackupEncryptionKeyDescription {
            get {
                return ResourceManager.GetString("BackupEncryptionKeyDescription", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns message text only. No key length is checked in this getter.
        /// </summary>
        public static string BackupEncryptionKeyLengthError {
            get {
                return ResourceManager.GetString("BackupEncryptionKeyLengthError", resourceCulture);
            }
        }
        
        /// <summary>
        /// Translated per culture like the other entries, so the text can differ between cultures.
        /// </summary>
        public static string BackupFileNamePrefix {
            get {
                return ResourceManager.GetString("BackupFileNamePrefix", resourceCulture);
            }
        }
        
        public static string BackupFileNamePrefixDescription {
            get {
                return ResourceManager.GetString("BackupFileNamePrefixDescription", resourceCulture);
            }
        }
        
        public static string BackupFileNamePrefixError {
            get {
                return ResourceManager.GetString("BackupFileNamePrefixError", resourceCulture);
            }
        }
        
        public static string BackupFolderNameError {
            get {
                return ResourceManager.GetString("BackupFolderNameError", resourceCulture);
            }
        }
        
        public static string BackupFolderPath {
            get {
                return ResourceManager.GetString("BackupFolderPath", resourceCulture);
            }
        }
        
        public static string BackupFolderPathDescription {
            get {
                return ResourceManager.GetString("BackupFolderPathDescription", resourceCulture);
            }
        }
        
        public static string BackupInvalidNumberOfBackupsError {
            get {
                return ResourceManager.GetString("BackupInvalidNumberOfBackupsError", resourceCulture);
            }
        }
        
        public static string BackupNumberOfBackups {
            get {
                return ResourceManager.GetString("BackupNumberOfBackups", resourceCulture);
            }
        }
        
        public static string BackupSchedule {
            get {
                return ResourceManager.GetString("BackupSchedule", resourceCulture);
            }
        }
        
        public static string CannotHaveSlashName {
            get {
                return ResourceManager.GetString("CannotHaveSlashName", resourceCulture);
            }
        }
        
        public static string EmailAddress {
            get {
                return ResourceManager.GetString("EmailAddress", resourceCulture);
            }
        }
        
        public static string EmailMustBeValid {
            get {
                return ResourceManager.GetString("EmailMustBeValid", resourceCulture);
            }
        }
        
        public static string EmailsPerYear {
            get {
                return ResourceManager.GetString("EmailsPerYear", resourceCulture);
            }
        }
        
        public static string Facility {
            get {
                return ResourceManager.GetString("Facility", resourceCulture);
            }
        }
        
        public static string HostName {
            get {
                return ResourceManager.GetString("HostName", resourceCulture);
            }
        }
        
        /// <summary>
        /// MajorVersions and MinorVersions are separate keys with separate translations.
        /// </summary>
        public static string MajorVersions {
            get {
                return ResourceManager.GetString("MajorVersions", resourceCulture);
            }
        }
        
        public static string MinorVersions {
            get {
                return ResourceManager.GetString("MinorVersions", resourceCulture);
            }
        }
        
        public static string SecurityAlerts {
            get {
                return ResourceManager.GetString("SecurityAlerts", resourceCulture);
            }
        }
    }
}
