namespace BelriZo.Localization {
    using System;
    using System.Globalization;
    using System.Resources;
    
    
    /// <summary>
    /// The designer class's header, which the slices of this class lack, and the keys the business layer reads
    /// that no slice holds. The resources themselves are generated at build time from the keys (see the project).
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
    }
}
