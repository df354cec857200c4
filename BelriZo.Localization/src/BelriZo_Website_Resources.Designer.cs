namespace BelriZo.Localization {
    public partial class BelriZo_Website_Resources {
        
        public static string ChallengePolicyMinCorrectTooltip {
            get {
                return ResourceManager.GetString("ChallengePolicyMinCorrectTooltip", resourceCulture);
            }
        }
        
        public static string ChallengePolicyOneAtATimeTooltip {
            get {
                return ResourceManager.GetString("ChallengePolicyOneAtATimeTooltip", resourceCulture);
            }
        }
        
        public static string ChallengePolicyQuestions {
            get {
                return ResourceManager.GetString("ChallengePolicyQuestions", resourceCulture);
            }
        }
        
        public static string ChallengePolicySelectedQuestions {
            get {
                return ResourceManager.GetString("ChallengePolicySelectedQuestions", resourceCulture);
            }
        }
        
        public static string ChallengePolicyTitle {
            get {
                return ResourceManager.GetString("ChallengePolicyTitle", resourceCulture);
            }
        }
        
        public static string ChallengePolicyTwoFactorTooltip1 {
            get {
                return ResourceManager.GetString("ChallengePolicyTwoFactorTooltip1", resourceCulture);
            }
        }
        
        public static string ChallengePolicyTwoFactorTooltip2 {
            get {
                return ResourceManager.GetString("ChallengePolicyTwoFactorTooltip2", resourceCulture);
            }
        }
        
        public static string ChallengePolicyUnenrolled {
            get {
                return ResourceManager.GetString("ChallengePolicyUnenrolled", resourceCulture);
            }
        }
        
        public static string ChallengePolicyValues {
            get {
                return ResourceManager.GetString("ChallengePolicyValues", resourceCulture);
            }
        }
        
        public static string ChallengeQuestionPolicies {
            get {
                return ResourceManager.GetString("ChallengeQuestionPolicies", resourceCulture);
            }
        }
        
        public static string ChallengeQuestionResetImages {
            get {
                return ResourceManager.GetString("ChallengeQuestionResetImages", resourceCulture);
            }
        }
        
        public static string ChallengeQuestionText {
            get {
                return ResourceManager.GetString("ChallengeQuestionText", resourceCulture);
            }
        }
        
        public static string ChallengeQuestionTitle {
            get {
                return ResourceManager.GetString("ChallengeQuestionTitle", resourceCulture);
            }
        }
        
        public static string ChallengeQuestionType {
            get {
                return ResourceManager.GetString("ChallengeQuestionType", resourceCulture);
            }
        }
        
        public static string ChallengeQuestionTypeImage {
            get {
                return ResourceManager.GetString("ChallengeQuestionTypeImage", resourceCulture);
            }
        }
        
        public static string ChallengeQuestionTypeText {
            get {
                return ResourceManager.GetString("ChallengeQuestionTypeText", resourceCulture);
            }
        }
        
        public static string Challenges {
            get {
                return ResourceManager.GetString("Challenges", resourceCulture);
            }
        }
        
        public static string Change {
            get {
                return ResourceManager.GetString("Change", resourceCulture);
            }
        }
        
        public static string ChangeFilters {
            get {
                return ResourceManager.GetString("ChangeFilters", resourceCulture);
            }
        }
        
        public static string ChangePassword {
            get {
                return ResourceManager.GetString("ChangePassword", resourceCulture);
            }
        }
        
        public static string ChangeYourPasswordLowerCase {
            get {
                return ResourceManager.GetString("ChangeYourPasswordLowerCase", resourceCulture);
            }
        }
        
        public static string ChangingDistinguishedNameMessage {
            get {
                return ResourceManager.GetString("ChangingDistinguishedNameMessage", resourceCulture);
            }
        }
        
        public static string ChangingEmailRequiresNewEmailConfirm {
            get {
                return ResourceManager.GetString("ChangingEmailRequiresNewEmailConfirm", resourceCulture);
            }
        }
        
        public static string ChangingGroupNameMessage {
            get {
                return ResourceManager.GetString("ChangingGroupNameMessage", resourceCulture);
            }
        }
        
        public static string ChangingUserNameAttributeMessage {
            get {
                return ResourceManager.GetString("ChangingUserNameAttributeMessage", resourceCulture);
            }
        }
        
        public static string CharacterHexEncoded {
            get {
                return ResourceManager.GetString("CharacterHexEncoded", resourceCulture);
            }
        }
        
        public static string CharacterHexEncodedYubi {
            get {
                return ResourceManager.GetString("CharacterHexEncodedYubi", resourceCulture);
            }
        }
        
        public static string CheckedUserEnableDisableTwoFactorAuth {
            get {
                return ResourceManager.GetString("CheckedUserEnableDisableTwoFactorAuth", resourceCulture);
            }
        }
        
        public static string CheckedUserGenerateSecretToken {
            get {
                return ResourceManager.GetString("CheckedUserGenerateSecretToken", resourceCulture);
            }
        }
        
        public static string CheckedUserSetKeyIdentity {
            get {
                return ResourceManager.GetString("CheckedUserSetKeyIdentity", resourceCulture);
            }
        }
        
        public static string CheckLogs {
            get {
                return ResourceManager.GetString("CheckLogs", resourceCulture);
            }
        }
        
        public static string ClassOfGroupObjectDirectory {
            get {
                return ResourceManager.GetString("ClassOfGroupObjectDirectory", resourceCulture);
            }
        }
        
        public static string ClassOfUserObjectDirectory {
            get {
                return ResourceManager.GetString("ClassOfUserObjectDirectory", resourceCulture);
            }
        }
        
        public static string Clear {
            get {
                return ResourceManager.GetString("Clear", resourceCulture);
            }
        }
        
        public static string ClearPassword {
            get {
                return ResourceManager.GetString("ClearPassword", resourceCulture);
            }
        }
        
        public static string ClearPasswordExpiry {
            get {
                return ResourceManager.GetString("ClearPasswordExpiry", resourceCulture);
            }
        }
        
        public static string ClickAccessLevelSeeDerivesFrom {
            get {
                return ResourceManager.GetString("ClickAccessLevelSeeDerivesFrom", resourceCulture);
            }
        }
        
        public static string ClickHere {
            get {
                return ResourceManager.GetString("ClickHere", resourceCulture);
            }
        }
        
        public static string ClickLinkVerifyAccount {
            get {
                return ResourceManager.GetString("ClickLinkVerifyAccount", resourceCulture);
            }
        }
        
        public static string ClickSaveSettingsWhenDone {
            get {
                return ResourceManager.GetString("ClickSaveSettingsWhenDone", resourceCulture);
            }
        }
        
        public static string ClientConfig {
            get {
                return ResourceManager.GetString("ClientConfig", resourceCulture);
            }
        }
        
        public static string ClientConfigCacheExpiry {
            get {
                return ResourceManager.GetString("ClientConfigCacheExpiry", resourceCulture);
            }
        }
        
        public static string ClientConfigCacheExpiryDescription {
            get {
                return ResourceManager.GetString("ClientConfigCacheExpiryDescription", resourceCulture);
            }
        }
        
        public static string ClientConfigDefaultUpdated {
            get {
                return ResourceManager.GetString("ClientConfigDefaultUpdated", resourceCulture);
            }
        }
        
        public static string ClientConfigDefaultUpdateError {
            get {
                return ResourceManager.GetString("ClientConfigDefaultUpdateError", resourceCulture);
            }
        }
        
        public static string ClientConfiguration {
            get {
                return ResourceManager.GetString("ClientConfiguration", resourceCulture);
            }
        }
        
        public static string ClientConfigurationFile {
            get {
                return ResourceManager.GetString("ClientConfigurationFile", resourceCulture);
            }
        }
        
        public static string ClientConfigurationRoleRule {
            get {
                return ResourceManager.GetString("ClientConfigurationRoleRule", resourceCulture);
            }
        }
        
        public static string ClientConfigurationUserRule {
            get {
                return ResourceManager.GetString("ClientConfigurationUserRule", resourceCulture);
            }
        }
        
        public static string ClientConfigUserDefaultValue {
            get {
                return ResourceManager.GetString("ClientConfigUserDefaultValue", resourceCulture);
            }
        }
        
        public static string ClientDownload {
            get {
                return ResourceManager.GetString("ClientDownload", resourceCulture);
            }
        }
        
        public static string Clients {
            get {
                return ResourceManager.GetString("Clients", resourceCulture);
            }
        }
        
        public static string ClientSetupDocsLowerCase {
            get {
                return ResourceManager.GetString("ClientSetupDocsLowerCase", resourceCulture);
            }
        }
        
        public static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        public static string CollapseAll {
            get {
                return ResourceManager.GetString("CollapseAll", resourceCulture);
            }
        }
        
        public static string CollapseAllFolders {
            get {
                return ResourceManager.GetString("CollapseAllFolders", resourceCulture);
            }
        }
        
        public static string Columns {
            get {
                return ResourceManager.GetString("Columns", resourceCulture);
            }
        }
        
        public static string CommentRequirements {
            get {
                return ResourceManager.GetString("CommentRequirements", resourceCulture);
            }
        }
        
        public static string CommentTrigger {
            get {
                return ResourceManager.GetString("CommentTrigger", resourceCulture);
            }
        }
        
        public static string CommentTriggerDescriptionMessage {
            get {
                return ResourceManager.GetString("CommentTriggerDescriptionMessage", resourceCulture);
            }
        }
        
        public static string CommentTriggerMenu {
            get {
                return ResourceManager.GetString("CommentTriggerMenu", resourceCulture);
            }
        }
        
        public static string CommentTriggers {
            get {
                return ResourceManager.GetString("CommentTriggers", resourceCulture);
            }
        }
        
        public static string CommentTriggersCurrently {
            get {
                return ResourceManager.GetString("CommentTriggersCurrently", resourceCulture);
            }
        }
        
        public static string CompleteSignInProcess {
            get {
                return ResourceManager.GetString("CompleteSignInProcess", resourceCulture);
            }
        }
        
        public static string ConfigFile {
            get {
                return ResourceManager.GetString("ConfigFile", resourceCulture);
            }
        }
        
        public static string ConfigFileAssociatedUsersTakePrecedence {
            get {
                return ResourceManager.GetString("ConfigFileAssociatedUsersTakePrecedence", resourceCulture);
            }
        }
        
        public static string ConfigFiles {
            get {
                return ResourceManager.GetString("ConfigFiles", resourceCulture);
            }
        }
        
        public static string ConfigFilesExtention {
            get {
                return ResourceManager.GetString("ConfigFilesExtention", resourceCulture);
            }
        }
        
        public static string ConfigQRCode {
            get {
                return ResourceManager.GetString("ConfigQRCode", resourceCulture);
            }
        }
        
        public static string ConfigSShProxyAccessedChanged {
            get {
                return ResourceManager.GetString("ConfigSShProxyAccessedChanged", resourceCulture);
            }
        }
        
        public static string Configuration {
            get {
                return ResourceManager.GetString("Configuration", resourceCulture);
            }
        }
        
        public static string Configure {
            get {
                return ResourceManager.GetString("Configure", resourceCulture);
            }
        }
        
        public static string ConfigureDatabaseBackups {
            get {
                return ResourceManager.GetString("ConfigureDatabaseBackups", resourceCulture);
            }
        }
        
        public static string Confirm {
            get {
                return ResourceManager.GetString("Confirm", resourceCulture);
            }
        }
        
        public static string Confirmed {
            get {
                return ResourceManager.GetString("Confirmed", resourceCulture);
            }
        }
        
        public static string ConfirmEmail {
            get {
                return ResourceManager.GetString("ConfirmEmail", resourceCulture);
            }
        }
        
        public static string ConfirmEmailSent {
            get {
                return ResourceManager.GetString("ConfirmEmailSent", resourceCulture);
            }
        }
        
        public static string ConfirmFailure {
            get {
                return ResourceManager.GetString("ConfirmFailure", resourceCulture);
            }
        }
        
        public static string Confirming {
            get {
                return ResourceManager.GetString("Confirming", resourceCulture);
            }
        }
        
        public static string ConfirmLinkExpired {
            get {
                return ResourceManager.GetString("ConfirmLinkExpired", resourceCulture);
            }
        }
        
        public static string ConfirmLowerCase {
            get {
                return ResourceManager.GetString("ConfirmLowerCase", resourceCulture);
            }
        }
        
        public static string ConfirmPassword {
            get {
                return ResourceManager.GetString("ConfirmPassword", resourceCulture);
            }
        }
        
        public static string ConfirmPhone {
            get {
                return ResourceManager.GetString("ConfirmPhone", resourceCulture);
            }
        }
        
        public static string ConfirmRegistration {
            get {
                return ResourceManager.GetString("ConfirmRegistration", resourceCulture);
            }
        }
        
        public static string ConfirmRegistrationMessage {
            get {
                return ResourceManager.GetString("ConfirmRegistrationMessage", resourceCulture);
            }
        }
        
        public static string Connection {
            get {
                return ResourceManager.GetString("Connection", resourceCulture);
            }
        }
        
        public static string ConnectMsSqlSso {
            get {
                return ResourceManager.GetString("ConnectMsSqlSso", resourceCulture);
            }
        }
        
        public static string ConnectProxyServer {
            get {
                return ResourceManager.GetString("ConnectProxyServer", resourceCulture);
            }
        }
        
        public static string ConnectRdpSso {
            get {
                return ResourceManager.GetString("ConnectRdpSso", resourceCulture);
            }
        }
        
        public static string ConnectSSHProxyServer {
            get {
                return ResourceManager.GetString("ConnectSSHProxyServer", resourceCulture);
            }
        }
        
        public static string ConnectWithKeePass {
            get {
                return ResourceManager.GetString("ConnectWithKeePass", resourceCulture);
            }
        }
        
        public static string ConnectWithKeePassMessage {
            get {
                return ResourceManager.GetString("ConnectWithKeePassMessage", resourceCulture);
            }
        }
        
        public static string ConnectWithMacClient {
            get {
                return ResourceManager.GetString("ConnectWithMacClient", resourceCulture);
            }
        }
        
        public static string ConnectWithMacClientMessage {
            get {
                return ResourceManager.GetString("ConnectWithMacClientMessage", resourceCulture);
            }
        }
        
        public static string ConnectWithMobileApp {
            get {
                return ResourceManager.GetString("ConnectWithMobileApp", resourceCulture);
            }
        }
        
        public static string ConnectWithMobileAppMessage {
            get {
                return ResourceManager.GetString("ConnectWithMobileAppMessage", resourceCulture);
            }
        }
        
        public static string ConnectWithPasswordSafe {
            get {
                return ResourceManager.GetString("ConnectWithPasswordSafe", resourceCulture);
            }
        }
        
        public static string ConnectWithPasswordSafeMessage {
            get {
                return ResourceManager.GetString("ConnectWithPasswordSafeMessage", resourceCulture);
            }
        }
        
        public static string ConnectWithPasswordSelfServe {
            get {
                return ResourceManager.GetString("ConnectWithPasswordSelfServe", resourceCulture);
            }
        }
        
        public static string ConnectWithPasswordSelfServeMessage {
            get {
                return ResourceManager.GetString("ConnectWithPasswordSelfServeMessage", resourceCulture);
            }
        }
        
        public static string ContactAdminConfigYubiKey {
            get {
                return ResourceManager.GetString("ContactAdminConfigYubiKey", resourceCulture);
            }
        }
        
        public static string ContactLinkMessage {
            get {
                return ResourceManager.GetString("ContactLinkMessage", resourceCulture);
            }
        }
        
        public static string ContactUs {
            get {
                return ResourceManager.GetString("ContactUs", resourceCulture);
            }
        }
        
        public static string ContinueLoggingInAs {
            get {
                return ResourceManager.GetString("ContinueLoggingInAs", resourceCulture);
            }
        }
        
        public static string CopyEntryLink {
            get {
                return ResourceManager.GetString("CopyEntryLink", resourceCulture);
            }
        }
        
        public static string CopyFolderLink {
            get {
                return ResourceManager.GetString("CopyFolderLink", resourceCulture);
            }
        }
        
        public static string CopyIndicator {
            get {
                return ResourceManager.GetString("CopyIndicator", resourceCulture);
            }
        }
        
        public static string CopyLinkVerifyAccount {
            get {
                return ResourceManager.GetString("CopyLinkVerifyAccount", resourceCulture);
            }
        }
        
        public static string CouldNotDeleteFiles {
            get {
                return ResourceManager.GetString("CouldNotDeleteFiles", resourceCulture);
            }
        }
        
        public static string CouldNotLocateKendoGrid {
            get {
                return ResourceManager.GetString("CouldNotLocateKendoGrid", resourceCulture);
            }
        }
        
        public static string CouldNotUploadFilesConnection {
            get {
                return ResourceManager.GetString("CouldNotUploadFilesConnection", resourceCulture);
            }
        }
        
        public static string CouldNotUploadFilesLarge {
            get {
                return ResourceManager.GetString("CouldNotUploadFilesLarge", resourceCulture);
            }
        }
        
        public static string Create {
            get {
                return ResourceManager.GetString("Create", resourceCulture);
            }
        }
        
        public static string CreateAnotherQuestion {
            get {
                return ResourceManager.GetString("CreateAnotherQuestion", resourceCulture);
            }
        }
        
        public static string CreateChallengePolicy {
            get {
                return ResourceManager.GetString("CreateChallengePolicy", resourceCulture);
            }
        }
        
        public static string CreatedCredentialFolder {
            get {
                return ResourceManager.GetString("CreatedCredentialFolder", resourceCulture);
            }
        }
        
        public static string CreateEditDeleteAccessLevels {
            get {
                return ResourceManager.GetString("CreateEditDeleteAccessLevels", resourceCulture);
            }
        }
        
        public static string CreateNewPasswordProfile {
            get {
                return ResourceManager.GetString("CreateNewPasswordProfile", resourceCulture);
            }
        }
        
        public static string CreateNewQuestion {
            get {
                return ResourceManager.GetString("CreateNewQuestion", resourceCulture);
            }
        }
        
        public static string CreateNewRole {
            get {
                return ResourceManager.GetString("CreateNewRole", resourceCulture);
            }
        }
        
        public static string CreateReportTrigger {
            get {
                return ResourceManager.GetString("CreateReportTrigger", resourceCulture);
            }
        }
        
        public static string CreateUser {
            get {
                return ResourceManager.GetString("CreateUser", resourceCulture);
            }
        }
        
        public static string CredentialAccessReport {
            get {
                return ResourceManager.GetString("CredentialAccessReport", resourceCulture);
            }
        }
        
        public static string CredentialAccessReportNote {
            get {
                return ResourceManager.GetString("CredentialAccessReportNote", resourceCulture);
            }
        }
        
        public static string CredentialAccessReportSelectEntry {
            get {
                return ResourceManager.GetString("CredentialAccessReportSelectEntry", resourceCulture);
            }
        }
        
        public static string CredentialHistory {
            get {
                return ResourceManager.GetString("CredentialHistory", resourceCulture);
            }
        }
        
        public static string CredentialHistoryInheritedSsoPassword {
            get {
                return ResourceManager.GetString("CredentialHistoryInheritedSsoPassword", resourceCulture);
            }
        }
        
        public static string CredentialHistoryInheritedSsoUsername {
            get {
                return ResourceManager.GetString("CredentialHistoryInheritedSsoUsername", resourceCulture);
            }
        }
        
        public static string CredentialHistoryNoSsoUniqueIdentifier {
            get {
                return ResourceManager.GetString("CredentialHistoryNoSsoUniqueIdentifier", resourceCulture);
            }
        }
        
        public static string CredentialHistoryRevisionNumber {
            get {
                return ResourceManager.GetString("CredentialHistoryRevisionNumber", resourceCulture);
            }
        }
        
        public static string CredentialHistoryRevisionType {
            get {
                return ResourceManager.GetString("CredentialHistoryRevisionType", resourceCulture);
            }
        }
        
        public static string CredentialHistoryRevisionUsername {
            get {
                return ResourceManager.GetString("CredentialHistoryRevisionUsername", resourceCulture);
            }
        }
        
        public static string CredentialHistorySsoNotPermitted {
            get {
                return ResourceManager.GetString("CredentialHistorySsoNotPermitted", resourceCulture);
            }
        }
        
        public static string CredentialHistorySsoPlaceholderPassword {
            get {
                return ResourceManager.GetString("CredentialHistorySsoPlaceholderPassword", resourceCulture);
            }
        }
        
        public static string CredentialHistorySsoPlaceholderUsername {
            get {
                return ResourceManager.GetString("CredentialHistorySsoPlaceholderUsername", resourceCulture);
            }
        }
        
        public static string CredentialHistorySsoPostUrls {
            get {
                return ResourceManager.GetString("CredentialHistorySsoPostUrls", resourceCulture);
            }
        }
        
        public static string CredentialHistorySsoRedirectUrls {
            get {
                return ResourceManager.GetString("CredentialHistorySsoRedirectUrls", resourceCulture);
            }
        }
        
        public static string CredentialHistorySsoUniqueIdentifier {
            get {
                return ResourceManager.GetString("CredentialHistorySsoUniqueIdentifier", resourceCulture);
            }
        }
        
        public static string CredentialHostDirectoryAuthType {
            get {
                return ResourceManager.GetString("CredentialHostDirectoryAuthType", resourceCulture);
            }
        }
        
        public static string CredentialHostDirectorySsl {
            get {
                return ResourceManager.GetString("CredentialHostDirectorySsl", resourceCulture);
            }
        }
        
        public static string CredentialHostPasswordProfile {
            get {
                return ResourceManager.GetString("CredentialHostPasswordProfile", resourceCulture);
            }
        }
        
        public static string CredentialHostSchedule {
            get {
                return ResourceManager.GetString("CredentialHostSchedule", resourceCulture);
            }
        }
        
        public static string CredentialHostType {
            get {
                return ResourceManager.GetString("CredentialHostType", resourceCulture);
            }
        }
        
        public static string CredentialMsSqlSsoConnectInstructions {
            get {
                return ResourceManager.GetString("CredentialMsSqlSsoConnectInstructions", resourceCulture);
            }
        }
        
        public static string CredentialMsSqlSsoNeedsUniqueIdentifier {
            get {
                return ResourceManager.GetString("CredentialMsSqlSsoNeedsUniqueIdentifier", resourceCulture);
            }
        }
        
        public static string Credentials {
            get {
                return ResourceManager.GetString("Credentials", resourceCulture);
            }
        }
        
        public static string CredentialSshSsoConnectInstructions {
            get {
                return ResourceManager.GetString("CredentialSshSsoConnectInstructions", resourceCulture);
            }
        }
        
        public static string CredentialSshSsoNeedsUniqueIdentifier {
            get {
                return ResourceManager.GetString("CredentialSshSsoNeedsUniqueIdentifier", resourceCulture);
            }
        }
        
        public static string CredentialsTaggedWith {
            get {
                return ResourceManager.GetString("CredentialsTaggedWith", resourceCulture);
            }
        }
        
        public static string CredentialUserOrPasswordEmpty {
            get {
                return ResourceManager.GetString("CredentialUserOrPasswordEmpty", resourceCulture);
            }
        }
        
        public static string CredGroupName {
            get {
                return ResourceManager.GetString("CredGroupName", resourceCulture);
            }
        }
        
        public static string CriteriaLowerCase {
            get {
                return ResourceManager.GetString("CriteriaLowerCase", resourceCulture);
            }
        }
        
        public static string Cron {
            get {
                return ResourceManager.GetString("Cron", resourceCulture);
            }
        }
        
        public static string CronExpression {
            get {
                return ResourceManager.GetString("CronExpression", resourceCulture);
            }
        }
        
        public static string Current {
            get {
                return ResourceManager.GetString("Current", resourceCulture);
            }
        }
        
        public static string CurrentLicenseInfo {
            get {
                return ResourceManager.GetString("CurrentLicenseInfo", resourceCulture);
            }
        }
        
        public static string Custom {
            get {
                return ResourceManager.GetString("Custom", resourceCulture);
            }
        }
        
        public static string CustomFields {
            get {
                return ResourceManager.GetString("CustomFields", resourceCulture);
            }
        }
        
        public static string CustomFieldsClickToCollapse {
            get {
                return ResourceManager.GetString("CustomFieldsClickToCollapse", resourceCulture);
            }
        }
        
        public static string CustomFieldsClickToExpand {
            get {
                return ResourceManager.GetString("CustomFieldsClickToExpand", resourceCulture);
            }
        }
        
        public static string CustomFieldValue {
            get {
                return ResourceManager.GetString("CustomFieldValue", resourceCulture);
            }
        }
        
        public static string CustomLogo {
            get {
                return ResourceManager.GetString("CustomLogo", resourceCulture);
            }
        }
        
        public static string CustomStartAndEnd {
            get {
                return ResourceManager.GetString("CustomStartAndEnd", resourceCulture);
            }
        }
        
        public static string CustomStartOnly {
            get {
                return ResourceManager.GetString("CustomStartOnly", resourceCulture);
            }
        }
        
        public static string DangerousOperation {
            get {
                return ResourceManager.GetString("DangerousOperation", resourceCulture);
            }
        }
        
        public static string DatabaseBackups {
            get {
                return ResourceManager.GetString("DatabaseBackups", resourceCulture);
            }
        }
        
        public static string DatabaseRestoreFileNotFound {
            get {
                return ResourceManager.GetString("DatabaseRestoreFileNotFound", resourceCulture);
            }
        }
        
        public static string DatabaseRestoreSuccessMessage {
            get {
                return ResourceManager.GetString("DatabaseRestoreSuccessMessage", resourceCulture);
            }
        }
        
        public static string DateFirstLogEntry {
            get {
                return ResourceManager.GetString("DateFirstLogEntry", resourceCulture);
            }
        }
        
        public static string DateModified {
            get {
                return ResourceManager.GetString("DateModified", resourceCulture);
            }
        }
        
        public static string DateSlashTime {
            get {
                return ResourceManager.GetString("DateSlashTime", resourceCulture);
            }
        }
        
        public static string Days {
            get {
                return ResourceManager.GetString("Days", resourceCulture);
            }
        }
        
        public static string DaysLowerCase {
            get {
                return ResourceManager.GetString("DaysLowerCase", resourceCulture);
            }
        }
        
        public static string Default {
            get {
                return ResourceManager.GetString("Default", resourceCulture);
            }
        }
        
        public static string DefaultAccessLevelSetPrivateFolders {
            get {
                return ResourceManager.GetString("DefaultAccessLevelSetPrivateFolders", resourceCulture);
            }
        }
        
        public static string DefaultFolderIcons {
            get {
                return ResourceManager.GetString("DefaultFolderIcons", resourceCulture);
            }
        }
        
        public static string DefaultPasswordAdminNotChanged {
            get {
                return ResourceManager.GetString("DefaultPasswordAdminNotChanged", resourceCulture);
            }
        }
        
        public static string DefaultPermissionSetNewPrivateFolders {
            get {
                return ResourceManager.GetString("DefaultPermissionSetNewPrivateFolders", resourceCulture);
            }
        }
        
        public static string DefaultPortIs514 {
            get {
                return ResourceManager.GetString("DefaultPortIs514", resourceCulture);
            }
        }
        
        public static string DefaultResetPolicy {
            get {
                return ResourceManager.GetString("DefaultResetPolicy", resourceCulture);
            }
        }
        
        public static string DefaultResetPolicyHint {
            get {
                return ResourceManager.GetString("DefaultResetPolicyHint", resourceCulture);
            }
        }
        
        public static string DefinedWithSubroles {
            get {
                return ResourceManager.GetString("DefinedWithSubroles", resourceCulture);
            }
        }
        
        public static string DelayPresentMessage {
            get {
                return ResourceManager.GetString("DelayPresentMessage", resourceCulture);
            }
        }
        
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        public static string DeleteDirectory {
            get {
                return ResourceManager.GetString("DeleteDirectory", resourceCulture);
            }
        }
        
        public static string DeleteEntries {
            get {
                return ResourceManager.GetString("DeleteEntries", resourceCulture);
            }
        }
        
        public static string DeleteFolders {
            get {
                return ResourceManager.GetString("DeleteFolders", resourceCulture);
            }
        }
        
        public static string DeleteRole {
            get {
                return ResourceManager.GetString("DeleteRole", resourceCulture);
            }
        }
        
        public static string DeleteUser {
            get {
                return ResourceManager.GetString("DeleteUser", resourceCulture);
            }
        }
        
        public static string DemoExpired {
            get {
                return ResourceManager.GetString("DemoExpired", resourceCulture);
            }
        }
        
        public static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        public static string Deselect {
            get {
                return ResourceManager.GetString("Deselect", resourceCulture);
            }
        }
        
        public static string Details {
            get {
                return ResourceManager.GetString("Details", resourceCulture);
            }
        }
        
        public static string DeterminMessagesSentSyslogServer {
            get {
                return ResourceManager.GetString("DeterminMessagesSentSyslogServer", resourceCulture);
            }
        }
        
        public static string Direct {
            get {
                return ResourceManager.GetString("Direct", resourceCulture);
            }
        }
        
        public static string DirectLink {
            get {
                return ResourceManager.GetString("DirectLink", resourceCulture);
            }
        }
        
        public static string Directories {
            get {
                return ResourceManager.GetString("Directories", resourceCulture);
            }
        }
        
        public static string DirectoryAdmin {
            get {
                return ResourceManager.GetString("DirectoryAdmin", resourceCulture);
            }
        }
        
        public static string DirectoryAlias {
            get {
                return ResourceManager.GetString("DirectoryAlias", resourceCulture);
            }
        }
        
        public static string DirectoryConnectionNotBound {
            get {
                return ResourceManager.GetString("DirectoryConnectionNotBound", resourceCulture);
            }
        }
        
        public static string DirectoryInfo {
            get {
                return ResourceManager.GetString("DirectoryInfo", resourceCulture);
            }
        }
        
        public static string DirectoryMappingSchema {
            get {
                return ResourceManager.GetString("DirectoryMappingSchema", resourceCulture);
            }
        }
        
        public static string DirectoryMigrationBanner {
            get {
                return ResourceManager.GetString("DirectoryMigrationBanner", resourceCulture);
            }
        }
        
        public static string DirectoryName {
            get {
                return ResourceManager.GetString("DirectoryName", resourceCulture);
            }
        }
        
        public static string DirectoryNotSupportedHostType {
            get {
                return ResourceManager.GetString("DirectoryNotSupportedHostType", resourceCulture);
            }
        }
        
        public static string DirectoryPasswordSettings {
            get {
                return ResourceManager.GetString("DirectoryPasswordSettings", resourceCulture);
            }
        }
        
        public static string DirectoryResetUnavailableWarning {
            get {
                return ResourceManager.GetString("DirectoryResetUnavailableWarning", resourceCulture);
            }
        }
        
        public static string DirectoryServerPasswordFormatQuestion {
            get {
                return ResourceManager.GetString("DirectoryServerPasswordFormatQuestion", resourceCulture);
            }
        }
        
        public static string DirectoryUsernamePasswordIncorrect {
            get {
                return ResourceManager.GetString("DirectoryUsernamePasswordIncorrect", resourceCulture);
            }
        }
        
        public static string DirectoyIdentifyingPortionUsernameMessage {
            get {
                return ResourceManager.GetString("DirectoyIdentifyingPortionUsernameMessage", resourceCulture);
            }
        }
        
        public static string Disable {
            get {
                return ResourceManager.GetString("Disable", resourceCulture);
            }
        }
        
        public static string Disabled {
            get {
                return ResourceManager.GetString("Disabled", resourceCulture);
            }
        }
        
        public static string DisableOptionForcesTwoFactorAuth {
            get {
                return ResourceManager.GetString("DisableOptionForcesTwoFactorAuth", resourceCulture);
            }
        }
        
        public static string DisableOptionPreventStayLoggedIn {
            get {
                return ResourceManager.GetString("DisableOptionPreventStayLoggedIn", resourceCulture);
            }
        }
        
        public static string DisableUser {
            get {
                return ResourceManager.GetString("DisableUser", resourceCulture);
            }
        }
        
        public static string DisableUserQuestion {
            get {
                return ResourceManager.GetString("DisableUserQuestion", resourceCulture);
            }
        }
        
        public static string Dismiss {
            get {
                return ResourceManager.GetString("Dismiss", resourceCulture);
            }
        }
        
        public static string DisplayName {
            get {
                return ResourceManager.GetString("DisplayName", resourceCulture);
            }
        }
        
        public static string DisplayNameAttribute {
            get {
                return ResourceManager.GetString("DisplayNameAttribute", resourceCulture);
            }
        }
        
        public static string DisplayUnitMustBeSpecified {
            get {
                return ResourceManager.GetString("DisplayUnitMustBeSpecified", resourceCulture);
            }
        }
        
        public static string DistinguishedNameADLDAP {
            get {
                return ResourceManager.GetString("DistinguishedNameADLDAP", resourceCulture);
            }
        }
    }
}
