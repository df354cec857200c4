/*
 * Supplies the website's localized interface text as static, read-only string properties. Every
 * getter makes the same single call: it passes ResourceManager.GetString a fixed key and the
 * shared resourceCulture value, and returns the result unchanged. Each key is spelled exactly like
 * the property's own name. Nothing is cached or formatted here, so each read repeats the lookup
 * and uses whatever culture resourceCulture holds at that moment. The properties do not depend on
 * one another and need no call order, and they are listed in name order that ignores case.
 */
namespace BelriZo.Localization {
    using System;
    
    
    public partial class BelriZo_Website_Resources {
        
        /// <summary>
        /// The key literal, not the property name, decides which entry is read. A rename of the
        /// property alone keeps returning the same text. Editing the literal points this getter at
        /// a different entry, even though the property name no longer matches.
        /// </summary>
        public static string TotalNumberRoles {
            // Only a getter is declared, so callers cannot assign this text through the class.
            // Different wording means a different stored entry for the culture in use. No property
            // here has a setter.
            get {
                // The lookup runs on every read because no result is kept in a field. A caller
                // that reads this property in a loop repeats the lookup each time. Two reads
                // separated by a change to resourceCulture can return text for two different
                // cultures.
                return ResourceManager.GetString("TotalNumberRoles", resourceCulture);
            }
        }
        
        public static string TotalNumberUsers {
            get {
                return ResourceManager.GetString("TotalNumberUsers", resourceCulture);
            }
        }
        
        public static string TotalSizeAttachedFiles {
            get {
                return ResourceManager.GetString("TotalSizeAttachedFiles", resourceCulture);
            }
        }
        
        /// <summary>
        /// This property and TrafficRoutedProxyServerMessage share a long prefix but use separate
        /// keys. Each has its own entry, so changing the wording of one leaves the other as it is.
        /// </summary>
        public static string TrafficRoutedProxyServerErrorsHttpsSites {
            get {
                return ResourceManager.GetString("TrafficRoutedProxyServerErrorsHttpsSites", resourceCulture);
            }
        }
        
        public static string TrafficRoutedProxyServerMessage {
            get {
                return ResourceManager.GetString("TrafficRoutedProxyServerMessage", resourceCulture);
            }
        }
        
        public static string TrialDirectoryImport {
            get {
                return ResourceManager.GetString("TrialDirectoryImport", resourceCulture);
            }
        }
        
        /// <summary>
        /// Trigger and Triggers, declared further down, are different keys that differ only by the
        /// final letter. Each getter reads its own entry, and neither derives its text from the
        /// other by adding or removing a plural ending.
        /// </summary>
        public static string Trigger {
            get {
                return ResourceManager.GetString("Trigger", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter returns the stored text as is and calls no formatting method. If the text is
        /// meant to be combined with other values, such as the locations the name refers to, the
        /// caller does that combining.
        /// </summary>
        public static string TriggerAlreadyInUseFollowingLocations {
            get {
                return ResourceManager.GetString("TriggerAlreadyInUseFollowingLocations", resourceCulture);
            }
        }
        
        public static string TriggerCannotBeDeletedWhileInUse {
            get {
                return ResourceManager.GetString("TriggerCannotBeDeletedWhileInUse", resourceCulture);
            }
        }
        
        public static string TriggeringRoles {
            get {
                return ResourceManager.GetString("TriggeringRoles", resourceCulture);
            }
        }
        
        public static string TriggeringUsers {
            get {
                return ResourceManager.GetString("TriggeringUsers", resourceCulture);
            }
        }
        
        public static string Triggers {
            get {
                return ResourceManager.GetString("Triggers", resourceCulture);
            }
        }
        
        public static string TrustedRootCertAuthMessage {
            get {
                return ResourceManager.GetString("TrustedRootCertAuthMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// TwoFactorAuth and TwoFactorAuthentication, just below, are two independent keys. Code
        /// that shows one label cannot count on it matching the other, because each culture's
        /// resources may hold different wording for each key.
        /// </summary>
        public static string TwoFactorAuth {
            get {
                return ResourceManager.GetString("TwoFactorAuth", resourceCulture);
            }
        }
        
        public static string TwoFactorAuthentication {
            get {
                return ResourceManager.GetString("TwoFactorAuthentication", resourceCulture);
            }
        }
        
        public static string TwoFactorDisabledForFutureSignInBrowser {
            get {
                return ResourceManager.GetString("TwoFactorDisabledForFutureSignInBrowser", resourceCulture);
            }
        }
        
        public static string TwoFactorPolicy {
            get {
                return ResourceManager.GetString("TwoFactorPolicy", resourceCulture);
            }
        }
        
        public static string TwoFactorRememberBrowsers {
            get {
                return ResourceManager.GetString("TwoFactorRememberBrowsers", resourceCulture);
            }
        }
        
        public static string TwoFactorVerification {
            get {
                return ResourceManager.GetString("TwoFactorVerification", resourceCulture);
            }
        }
        
        public static string TwoTypesPermissionsMessage {
            get {
                return ResourceManager.GetString("TwoTypesPermissionsMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// This static member is named Type, so inside this class body the simple name Type refers
        /// to this string property and not to System.Type, despite the using System directive. Any
        /// code added to this class that needs the system type must write System.Type in full.
        /// </summary>
        public static string Type {
            get {
                return ResourceManager.GetString("Type", resourceCulture);
            }
        }
        
        public static string Unconfirmed {
            get {
                return ResourceManager.GetString("Unconfirmed", resourceCulture);
            }
        }
        
        public static string UndoChanges {
            get {
                return ResourceManager.GetString("UndoChanges", resourceCulture);
            }
        }
        
        public static string UniqueIdentifier {
            get {
                return ResourceManager.GetString("UniqueIdentifier", resourceCulture);
            }
        }
        
        public static string UnknownIPAddress {
            get {
                return ResourceManager.GetString("UnknownIPAddress", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter applies no ToLower or other case change. The lower-case form the name refers
        /// to comes only from the text stored for each culture, and the same holds for
        /// UnregisteredLowerCase and WillNotWorkLowerCase.
        /// </summary>
        public static string UnlimitedLowerCase {
            get {
                return ResourceManager.GetString("UnlimitedLowerCase", resourceCulture);
            }
        }
        
        public static string UnlockUser {
            get {
                return ResourceManager.GetString("UnlockUser", resourceCulture);
            }
        }
        
        public static string UnregisteredLowerCase {
            get {
                return ResourceManager.GetString("UnregisteredLowerCase", resourceCulture);
            }
        }
        
        /// <summary>
        /// Update is only the first of many keys that begin with the same word, running through
        /// UpdateUsers. Each one resolves separately, so a shared prefix gives no shared text.
        /// </summary>
        public static string Update {
            get {
                return ResourceManager.GetString("Update", resourceCulture);
            }
        }
        
        public static string UpdateAllUsersImportedFromDirectory {
            get {
                return ResourceManager.GetString("UpdateAllUsersImportedFromDirectory", resourceCulture);
            }
        }
        
        public static string UpdateCommentSettings {
            get {
                return ResourceManager.GetString("UpdateCommentSettings", resourceCulture);
            }
        }
        
        public static string UpdateDirectoryUsers {
            get {
                return ResourceManager.GetString("UpdateDirectoryUsers", resourceCulture);
            }
        }
        
        /// <summary>
        /// Under ordering that ignores case, "Updated" compares as "UPDATED" and its D sorts before
        /// the E of "UpdateEntries", which places this member first. Under ordinal ordering the
        /// upper-case E would come first. Only the ordering of the source changes, and lookup is
        /// unaffected.
        /// </summary>
        public static string UpdatedSysLogConfigSuccess {
            get {
                return ResourceManager.GetString("UpdatedSysLogConfigSuccess", resourceCulture);
            }
        }
        
        public static string UpdateEntries {
            get {
                return ResourceManager.GetString("UpdateEntries", resourceCulture);
            }
        }
        
        public static string UpdateFolderNames {
            get {
                return ResourceManager.GetString("UpdateFolderNames", resourceCulture);
            }
        }
        
        public static string UpdateInProgress {
            get {
                return ResourceManager.GetString("UpdateInProgress", resourceCulture);
            }
        }
        
        public static string UpdateNotificationSettings {
            get {
                return ResourceManager.GetString("UpdateNotificationSettings", resourceCulture);
            }
        }
        
        public static string UpdatePasswordAutoChangeSettings {
            get {
                return ResourceManager.GetString("UpdatePasswordAutoChangeSettings", resourceCulture);
            }
        }
        
        public static string UpdateProxySettings {
            get {
                return ResourceManager.GetString("UpdateProxySettings", resourceCulture);
            }
        }
        
        public static string UpdateRole {
            get {
                return ResourceManager.GetString("UpdateRole", resourceCulture);
            }
        }
        
        /// <summary>
        /// UpdateUser, UpdateUserFromDirectory and UpdateUsers are three separate keys. Dropping or
        /// adding the trailing s or suffix in a caller selects a different entry rather than a
        /// variant of the same one.
        /// </summary>
        public static string UpdateUser {
            get {
                return ResourceManager.GetString("UpdateUser", resourceCulture);
            }
        }
        
        public static string UpdateUserFromDirectory {
            get {
                return ResourceManager.GetString("UpdateUserFromDirectory", resourceCulture);
            }
        }
        
        public static string UpdateUsers {
            get {
                return ResourceManager.GetString("UpdateUsers", resourceCulture);
            }
        }
        
        /// <summary>
        /// Any trailing ellipsis in the displayed text comes from the stored entry, because this
        /// getter appends nothing. UploadEllipses below works the same way.
        /// </summary>
        public static string UpdatingUsersEllipses {
            get {
                return ResourceManager.GetString("UpdatingUsersEllipses", resourceCulture);
            }
        }
        
        public static string UpgradeRenewLicenseMessage {
            get {
                return ResourceManager.GetString("UpgradeRenewLicenseMessage", resourceCulture);
            }
        }
        
        public static string UploadConfigSettings {
            get {
                return ResourceManager.GetString("UploadConfigSettings", resourceCulture);
            }
        }
        
        public static string UploadEllipses {
            get {
                return ResourceManager.GetString("UploadEllipses", resourceCulture);
            }
        }
        
        public static string UpperCase {
            get {
                return ResourceManager.GetString("UpperCase", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is written entirely in upper case. Whether a lookup with different casing would
        /// still match depends on the resource manager's settings and not on this getter, so the
        /// literal is kept exactly as written.
        /// </summary>
        public static string URL {
            get {
                return ResourceManager.GetString("URL", resourceCulture);
            }
        }
        
        public static string UsageComment {
            get {
                return ResourceManager.GetString("UsageComment", resourceCulture);
            }
        }
        
        /// <summary>
        /// Use, User and Users further down are distinct keys even though each is a prefix of the
        /// next. A caller that picks the wrong one gets other text back, and nothing in this class
        /// flags that.
        /// </summary>
        public static string Use {
            get {
                return ResourceManager.GetString("Use", resourceCulture);
            }
        }
        
        public static string UseAlternateCredentials {
            get {
                return ResourceManager.GetString("UseAlternateCredentials", resourceCulture);
            }
        }
        
        public static string UseConfigFile {
            get {
                return ResourceManager.GetString("UseConfigFile", resourceCulture);
            }
        }
        
        public static string UsedToSignRequests {
            get {
                return ResourceManager.GetString("UsedToSignRequests", resourceCulture);
            }
        }
        
        public static string UseMacClientPasswordServer {
            get {
                return ResourceManager.GetString("UseMacClientPasswordServer", resourceCulture);
            }
        }
        
        public static string UseMobileAppsPasswordServer {
            get {
                return ResourceManager.GetString("UseMobileAppsPasswordServer", resourceCulture);
            }
        }
        
        public static string UsePasswordProfileMessage {
            get {
                return ResourceManager.GetString("UsePasswordProfileMessage", resourceCulture);
            }
        }
        
        public static string UsePasswordSafePleasantPasswordServer {
            get {
                return ResourceManager.GetString("UsePasswordSafePleasantPasswordServer", resourceCulture);
            }
        }
        
        public static string UsePasswordServerSelfService {
            get {
                return ResourceManager.GetString("UsePasswordServerSelfService", resourceCulture);
            }
        }
        
        /// <summary>
        /// Unlike Type and Version, the name User does not hide any type brought in by using
        /// System. Unqualified references to it inside the class simply reach this property.
        /// </summary>
        public static string User {
            get {
                return ResourceManager.GetString("User", resourceCulture);
            }
        }
        
        public static string UserAccessReport {
            get {
                return ResourceManager.GetString("UserAccessReport", resourceCulture);
            }
        }
        
        /// <summary>
        /// UserAdmin and UsersAdmin, further down, differ by one letter and are read from different
        /// entries. Each is looked up on its own key.
        /// </summary>
        public static string UserAdmin {
            get {
                return ResourceManager.GetString("UserAdmin", resourceCulture);
            }
        }
        
        public static string UserAlertThreshold {
            get {
                return ResourceManager.GetString("UserAlertThreshold", resourceCulture);
            }
        }
        
        public static string UserConfirmation {
            get {
                return ResourceManager.GetString("UserConfirmation", resourceCulture);
            }
        }
        
        public static string UserConfirmationUrlInfo {
            get {
                return ResourceManager.GetString("UserConfirmationUrlInfo", resourceCulture);
            }
        }
        
        public static string UserDefaultRole {
            get {
                return ResourceManager.GetString("UserDefaultRole", resourceCulture);
            }
        }
        
        public static string UserDirectoryAdmin {
            get {
                return ResourceManager.GetString("UserDirectoryAdmin", resourceCulture);
            }
        }
        
        public static string UserDisabled {
            get {
                return ResourceManager.GetString("UserDisabled", resourceCulture);
            }
        }
        
        public static string UserHasNoAccessLevels {
            get {
                return ResourceManager.GetString("UserHasNoAccessLevels", resourceCulture);
            }
        }
        
        public static string UserLimitReached {
            get {
                return ResourceManager.GetString("UserLimitReached", resourceCulture);
            }
        }
        
        public static string UserMembershipAttribute {
            get {
                return ResourceManager.GetString("UserMembershipAttribute", resourceCulture);
            }
        }
        
        /// <summary>
        /// The literal "Username" has a lower-case n, while "UserNameAttribute" below has an
        /// upper-case N. Both are kept exactly as written because each names its own stored entry.
        /// Both still sort together because the ordering ignores case.
        /// </summary>
        public static string Username {
            get {
                return ResourceManager.GetString("Username", resourceCulture);
            }
        }
        
        public static string UserNameAttribute {
            get {
                return ResourceManager.GetString("UserNameAttribute", resourceCulture);
            }
        }
        
        public static string UsernamePasswordIncorrectMessage {
            get {
                return ResourceManager.GetString("UsernamePasswordIncorrectMessage", resourceCulture);
            }
        }
        
        public static string UsernameProvidedPasswordRequired {
            get {
                return ResourceManager.GetString("UsernameProvidedPasswordRequired", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is a separate entry from Username above. Any space around the word is part of the
        /// stored text, since the getter adds no padding or separator of its own.
        /// </summary>
        public static string UsernameWithSpace {
            get {
                return ResourceManager.GetString("UsernameWithSpace", resourceCulture);
            }
        }
        
        public static string UserNoPolicyAssignedMessage {
            get {
                return ResourceManager.GetString("UserNoPolicyAssignedMessage", resourceCulture);
            }
        }
        
        public static string UserObjectClass {
            get {
                return ResourceManager.GetString("UserObjectClass", resourceCulture);
            }
        }
        
        public static string UserOrRole {
            get {
                return ResourceManager.GetString("UserOrRole", resourceCulture);
            }
        }
        
        public static string UserPasswordReports {
            get {
                return ResourceManager.GetString("UserPasswordReports", resourceCulture);
            }
        }
        
        public static string UserPasswordResetUrlInfo {
            get {
                return ResourceManager.GetString("UserPasswordResetUrlInfo", resourceCulture);
            }
        }
        
        public static string UserPolicies {
            get {
                return ResourceManager.GetString("UserPolicies", resourceCulture);
            }
        }
        
        public static string UserPolicyAdmin {
            get {
                return ResourceManager.GetString("UserPolicyAdmin", resourceCulture);
            }
        }
        
        public static string UserPreference {
            get {
                return ResourceManager.GetString("UserPreference", resourceCulture);
            }
        }
        
        public static string UserRegenTokenReConfigGoogleAuthenticator {
            get {
                return ResourceManager.GetString("UserRegenTokenReConfigGoogleAuthenticator", resourceCulture);
            }
        }
        
        public static string UserRelativeDistinguishedName {
            get {
                return ResourceManager.GetString("UserRelativeDistinguishedName", resourceCulture);
            }
        }
        
        /// <summary>
        /// UserRole and UserRules, the next property, look alike but read different keys. A typo
        /// between them still compiles and returns the other entry's text.
        /// </summary>
        public static string UserRole {
            get {
                return ResourceManager.GetString("UserRole", resourceCulture);
            }
        }
        
        public static string UserRules {
            get {
                return ResourceManager.GetString("UserRules", resourceCulture);
            }
        }
        
        public static string Users {
            get {
                return ResourceManager.GetString("Users", resourceCulture);
            }
        }
        
        public static string UsersAdmin {
            get {
                return ResourceManager.GetString("UsersAdmin", resourceCulture);
            }
        }
        
        public static string UsersAndRoles {
            get {
                return ResourceManager.GetString("UsersAndRoles", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key and UsersCurrentlyCannotInheritFromFolders below are independent entries, each
        /// with its own stored wording. Removing one does not redirect its callers to the other.
        /// </summary>
        public static string UsersCannotInheritFromFolders {
            get {
                return ResourceManager.GetString("UsersCannotInheritFromFolders", resourceCulture);
            }
        }
        
        public static string UsersCheckOptionFromSecureBrowsers {
            get {
                return ResourceManager.GetString("UsersCheckOptionFromSecureBrowsers", resourceCulture);
            }
        }
        
        public static string UsersConfig {
            get {
                return ResourceManager.GetString("UsersConfig", resourceCulture);
            }
        }
        
        public static string UsersCreatedImportedByAdminAutoConfirmed {
            get {
                return ResourceManager.GetString("UsersCreatedImportedByAdminAutoConfirmed", resourceCulture);
            }
        }
        
        public static string UsersCurrentlyCannotInheritFromFolders {
            get {
                return ResourceManager.GetString("UsersCurrentlyCannotInheritFromFolders", resourceCulture);
            }
        }
        
        public static string UsersDontHavePrivateVault {
            get {
                return ResourceManager.GetString("UsersDontHavePrivateVault", resourceCulture);
            }
        }
        
        /// <summary>
        /// With case ignored, "UserSetKey" compares as "USERSETKEY". Its E after "USERS" sorts
        /// between UsersDontHavePrivateVault and UsersNoPrivateFolders, so it sits among the
        /// "Users" members even though its own word break is after "User".
        /// </summary>
        public static string UserSetKeyIdentityMessage {
            get {
                return ResourceManager.GetString("UserSetKeyIdentityMessage", resourceCulture);
            }
        }
        
        public static string UsersNoPrivateFolders {
            get {
                return ResourceManager.GetString("UsersNoPrivateFolders", resourceCulture);
            }
        }
        
        public static string UsersRolesRequiringCommentsOnEntry {
            get {
                return ResourceManager.GetString("UsersRolesRequiringCommentsOnEntry", resourceCulture);
            }
        }
        
        public static string UsersThatPolicyDirectlyAppliesTo {
            get {
                return ResourceManager.GetString("UsersThatPolicyDirectlyAppliesTo", resourceCulture);
            }
        }
        
        /// <summary>
        /// "UseSsl" follows every "Users..." member because, after the shared "Use", the S of "Ssl"
        /// sorts after the R of "Users".
        /// </summary>
        public static string UseSsl {
            get {
                return ResourceManager.GetString("UseSsl", resourceCulture);
            }
        }
        
        public static string UseSystemOrAnonCredsConnectDirectoryServer {
            get {
                return ResourceManager.GetString("UseSystemOrAnonCredsConnectDirectoryServer", resourceCulture);
            }
        }
        
        public static string UseViaProxy {
            get {
                return ResourceManager.GetString("UseViaProxy", resourceCulture);
            }
        }
        
        public static string VerificationLinkWillExpire {
            get {
                return ResourceManager.GetString("VerificationLinkWillExpire", resourceCulture);
            }
        }
        
        public static string Verify {
            get {
                return ResourceManager.GetString("Verify", resourceCulture);
            }
        }
        
        public static string VerifyConfigEnterCodeGoogleAuthenticator {
            get {
                return ResourceManager.GetString("VerifyConfigEnterCodeGoogleAuthenticator", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like Type, this member hides System.Version inside the class body, so the simple name
        /// Version here means this string property. Code added to this class that needs the system
        /// version type must qualify it as System.Version.
        /// </summary>
        public static string Version {
            get {
                return ResourceManager.GetString("Version", resourceCulture);
            }
        }
        
        public static string VersionUpToDate {
            get {
                return ResourceManager.GetString("VersionUpToDate", resourceCulture);
            }
        }
        
        /// <summary>
        /// ViewEntryContent and ViewEntryContents differ only by the plural ending and are two
        /// entries. A caller has to name the one it wants, because neither getter falls back to the
        /// other.
        /// </summary>
        public static string ViewEntryContent {
            get {
                return ResourceManager.GetString("ViewEntryContent", resourceCulture);
            }
        }
        
        public static string ViewEntryContents {
            get {
                return ResourceManager.GetString("ViewEntryContents", resourceCulture);
            }
        }
        
        /// <summary>
        /// ViewEntryHistory and ViewHistory further down are separate keys. ViewEntryOffline and
        /// ViewOffline, and ViewEntryPassword and ViewPassword, likewise resolve on their own.
        /// </summary>
        public static string ViewEntryHistory {
            get {
                return ResourceManager.GetString("ViewEntryHistory", resourceCulture);
            }
        }
        
        public static string ViewEntryNames {
            get {
                return ResourceManager.GetString("ViewEntryNames", resourceCulture);
            }
        }
        
        public static string ViewEntryOffline {
            get {
                return ResourceManager.GetString("ViewEntryOffline", resourceCulture);
            }
        }
        
        public static string ViewEntryPassword {
            get {
                return ResourceManager.GetString("ViewEntryPassword", resourceCulture);
            }
        }
        
        public static string ViewFolders {
            get {
                return ResourceManager.GetString("ViewFolders", resourceCulture);
            }
        }
        
        public static string ViewHistory {
            get {
                return ResourceManager.GetString("ViewHistory", resourceCulture);
            }
        }
        
        public static string ViewOffline {
            get {
                return ResourceManager.GetString("ViewOffline", resourceCulture);
            }
        }
        
        public static string ViewPassword {
            get {
                return ResourceManager.GetString("ViewPassword", resourceCulture);
            }
        }
        
        public static string ViewRecordedSessions {
            get {
                return ResourceManager.GetString("ViewRecordedSessions", resourceCulture);
            }
        }
        
        public static string ViewReport {
            get {
                return ResourceManager.GetString("ViewReport", resourceCulture);
            }
        }
        
        public static string ViewSecurity {
            get {
                return ResourceManager.GetString("ViewSecurity", resourceCulture);
            }
        }
        
        public static string ViewSubfolders {
            get {
                return ResourceManager.GetString("ViewSubfolders", resourceCulture);
            }
        }
        
        public static string WarnExternalExplanation {
            get {
                return ResourceManager.GetString("WarnExternalExplanation", resourceCulture);
            }
        }
        
        public static string WarnExternalLinks {
            get {
                return ResourceManager.GetString("WarnExternalLinks", resourceCulture);
            }
        }
        
        /// <summary>
        /// Warning is sorted after both WarnExternal members because, with case ignored, "WARNI"
        /// follows "WARNE". It shares no entry with them despite the common prefix.
        /// </summary>
        public static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
        
        public static string WebClient {
            get {
                return ResourceManager.GetString("WebClient", resourceCulture);
            }
        }
        
        public static string WebsiteIsLoading {
            get {
                return ResourceManager.GetString("WebsiteIsLoading", resourceCulture);
            }
        }
        
        public static string WebsiteLoadingMessage {
            get {
                return ResourceManager.GetString("WebsiteLoadingMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Welcome and WelcomeWebsiteMessage are independent keys. The longer text does not contain
        /// or reuse the shorter one through this code.
        /// </summary>
        public static string Welcome {
            get {
                return ResourceManager.GetString("Welcome", resourceCulture);
            }
        }
        
        public static string WelcomeWebsiteMessage {
            get {
                return ResourceManager.GetString("WelcomeWebsiteMessage", resourceCulture);
            }
        }
        
        public static string WhatAddressSysLogServer {
            get {
                return ResourceManager.GetString("WhatAddressSysLogServer", resourceCulture);
            }
        }
        
        public static string WillNotWorkLowerCase {
            get {
                return ResourceManager.GetString("WillNotWorkLowerCase", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter returns only this entry's text. Any value the text leads into is joined on by
        /// the caller, since nothing here concatenates or formats.
        /// </summary>
        public static string WithAutoImportSetTo {
            get {
                return ResourceManager.GetString("WithAutoImportSetTo", resourceCulture);
            }
        }
        
        public static string WithSortOrder {
            get {
                return ResourceManager.GetString("WithSortOrder", resourceCulture);
            }
        }
        
        public static string WontBeAbleRespondQuestions {
            get {
                return ResourceManager.GetString("WontBeAbleRespondQuestions", resourceCulture);
            }
        }
        
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
        
        public static string YouAreLoggedIn {
            get {
                return ResourceManager.GetString("YouAreLoggedIn", resourceCulture);
            }
        }
        
        /// <summary>
        /// A property added in this same shape needs a stored entry whose name matches its key
        /// literal. The getter itself has no check for a missing entry and passes on whatever
        /// GetString returns.
        /// </summary>
        public static string YourLicenseFor {
            get {
                return ResourceManager.GetString("YourLicenseFor", resourceCulture);
            }
        }
    }
}
