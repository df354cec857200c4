namespace BelriZo.Localization {
    using System;
    using System.Globalization;
    using System.Resources;
    
    
    /// <summary>
    /// The designer class's header, which the slices of this class lack, and the keys the business layer and the web
    /// site read that no slice holds. The resources themselves are generated at build time from the keys (see the project).
    /// </summary>
    public partial class BelriZo_Website_Resources {
        
        private static ResourceManager resourceMan;
        
        private static CultureInfo resourceCulture;
        
        internal BelriZo_Website_Resources() {
        }
        
        public static ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new ResourceManager("BelriZo.Localization.BelriZo_Website_Resources", typeof(BelriZo_Website_Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        public static CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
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
        
        public static string Setting_RdpSsoAddress {
            get {
                return ResourceManager.GetString("Setting_RdpSsoAddress", resourceCulture);
            }
        }
        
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
        
        public static string PasswordStrengthError {
            get {
                return ResourceManager.GetString("PasswordStrengthError", resourceCulture);
            }
        }
        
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
    }
}
