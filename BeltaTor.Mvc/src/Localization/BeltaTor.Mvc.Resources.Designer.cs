namespace BeltaTor.Mvc.Localization {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc. Its texts are in
    ///   BeltaTor.Mvc.Resources.restext beside it.
    /// </summary>
    public class BeltaTor_Mvc_Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal BeltaTor_Mvc_Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("BeltaTor.Mvc.Localization.BeltaTor.Mvc.Resources", typeof(BeltaTor_Mvc_Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }
        
        public static string AccountConfirm => ResourceManager.GetString("AccountConfirm", resourceCulture);
        public static string AccountConfirmAdminMessage => ResourceManager.GetString("AccountConfirmAdminMessage", resourceCulture);
        public static string AccountEmailConfirmMessage => ResourceManager.GetString("AccountEmailConfirmMessage", resourceCulture);
        public static string AccountEmailConfirmNoEmailMessage => ResourceManager.GetString("AccountEmailConfirmNoEmailMessage", resourceCulture);
        public static string AccountName => ResourceManager.GetString("AccountName", resourceCulture);
        public static string AdditionalGroupFilters => ResourceManager.GetString("AdditionalGroupFilters", resourceCulture);
        public static string AdditionalUserFilters => ResourceManager.GetString("AdditionalUserFilters", resourceCulture);
        public static string AddPermissions => ResourceManager.GetString("AddPermissions", resourceCulture);
        public static string AddRolesList => ResourceManager.GetString("AddRolesList", resourceCulture);
        public static string AddSubRolesList => ResourceManager.GetString("AddSubRolesList", resourceCulture);
        public static string AddUsersList => ResourceManager.GetString("AddUsersList", resourceCulture);
        public static string AffectedSubRolesList => ResourceManager.GetString("AffectedSubRolesList", resourceCulture);
        public static string AffectedUsersList => ResourceManager.GetString("AffectedUsersList", resourceCulture);
        public static string Alias => ResourceManager.GetString("Alias", resourceCulture);
        public static string AllowDefaultCredentials => ResourceManager.GetString("AllowDefaultCredentials", resourceCulture);
        public static string AllowPasswordChanges => ResourceManager.GetString("AllowPasswordChanges", resourceCulture);
        public static string AllowRememberMe => ResourceManager.GetString("AllowRememberMe", resourceCulture);
        public static string AndUpperCase => ResourceManager.GetString("AndUpperCase", resourceCulture);
        public static string AuthenticationType => ResourceManager.GetString("AuthenticationType", resourceCulture);
        public static string AutoImport => ResourceManager.GetString("AutoImport", resourceCulture);
        public static string BaseDistinguishedName => ResourceManager.GetString("BaseDistinguishedName", resourceCulture);
        public static string BrowserRememberFlag => ResourceManager.GetString("BrowserRememberFlag", resourceCulture);
        public static string BulkPreviewAddPermissionsNoChange => ResourceManager.GetString("BulkPreviewAddPermissionsNoChange", resourceCulture);
        public static string BulkPreviewAddSubRoleNoChange => ResourceManager.GetString("BulkPreviewAddSubRoleNoChange", resourceCulture);
        public static string BulkPreviewAddUserNoChange => ResourceManager.GetString("BulkPreviewAddUserNoChange", resourceCulture);
        public static string BulkPreviewDeleteRole => ResourceManager.GetString("BulkPreviewDeleteRole", resourceCulture);
        public static string BulkPreviewDeleteUser => ResourceManager.GetString("BulkPreviewDeleteUser", resourceCulture);
        public static string BulkPreviewDisableUserNoChange => ResourceManager.GetString("BulkPreviewDisableUserNoChange", resourceCulture);
        public static string BulkPreviewEnableUserNoChange => ResourceManager.GetString("BulkPreviewEnableUserNoChange", resourceCulture);
        public static string BulkPreviewExpirePasswordNoChange => ResourceManager.GetString("BulkPreviewExpirePasswordNoChange", resourceCulture);
        public static string BulkPreviewRemovePermissionsNoChange => ResourceManager.GetString("BulkPreviewRemovePermissionsNoChange", resourceCulture);
        public static string BulkPreviewRemoveSubRoleNoChange => ResourceManager.GetString("BulkPreviewRemoveSubRoleNoChange", resourceCulture);
        public static string BulkPreviewRemoveUserNoChange => ResourceManager.GetString("BulkPreviewRemoveUserNoChange", resourceCulture);
        public static string BulkPreviewSetPolicy => ResourceManager.GetString("BulkPreviewSetPolicy", resourceCulture);
        public static string BulkPreviewSetPolicyNoChange => ResourceManager.GetString("BulkPreviewSetPolicyNoChange", resourceCulture);
        public static string BulkPreviewSyncRole => ResourceManager.GetString("BulkPreviewSyncRole", resourceCulture);
        public static string BulkPreviewSyncRoleNoChange => ResourceManager.GetString("BulkPreviewSyncRoleNoChange", resourceCulture);
        public static string BulkPreviewSyncUser => ResourceManager.GetString("BulkPreviewSyncUser", resourceCulture);
        public static string BulkPreviewSyncUserNoChange => ResourceManager.GetString("BulkPreviewSyncUserNoChange", resourceCulture);
        public static string BulkResultErrorMessage => ResourceManager.GetString("BulkResultErrorMessage", resourceCulture);
        public static string BulkResultMessage => ResourceManager.GetString("BulkResultMessage", resourceCulture);
        public static string ChangePreviewAddingPermissions => ResourceManager.GetString("ChangePreviewAddingPermissions", resourceCulture);
        public static string ChangePreviewCannotRemovePermissions => ResourceManager.GetString("ChangePreviewCannotRemovePermissions", resourceCulture);
        public static string ChangePreviewNoPermissions => ResourceManager.GetString("ChangePreviewNoPermissions", resourceCulture);
        public static string ChangePreviewRemovingPermissions => ResourceManager.GetString("ChangePreviewRemovingPermissions", resourceCulture);
        public static string CheckEmail => ResourceManager.GetString("CheckEmail", resourceCulture);
        public static string CheckSchemaMappings => ResourceManager.GetString("CheckSchemaMappings", resourceCulture);
        public static string Configurations => ResourceManager.GetString("Configurations", resourceCulture);
        public static string Confirm => ResourceManager.GetString("Confirm", resourceCulture);
        public static string ConfirmEmailSent => ResourceManager.GetString("ConfirmEmailSent", resourceCulture);
        public static string Confirmed => ResourceManager.GetString("Confirmed", resourceCulture);
        public static string ConfirmedEmailRequired => ResourceManager.GetString("ConfirmedEmailRequired", resourceCulture);
        public static string ConfirmedQuestion => ResourceManager.GetString("ConfirmedQuestion", resourceCulture);
        public static string CreatedSuccessfully => ResourceManager.GetString("CreatedSuccessfully", resourceCulture);
        public static string Default => ResourceManager.GetString("Default", resourceCulture);
        public static string DefaultPolicy => ResourceManager.GetString("DefaultPolicy", resourceCulture);
        public static string DetailsUpdated => ResourceManager.GetString("DetailsUpdated", resourceCulture);
        public static string DirectoryStatus => ResourceManager.GetString("DirectoryStatus", resourceCulture);
        public static string DirectPolicy => ResourceManager.GetString("DirectPolicy", resourceCulture);
        public static string DirectoryAdminUser => ResourceManager.GetString("DirectoryAdminUser", resourceCulture);
        public static string DirectoryInheritedRoles => ResourceManager.GetString("DirectoryInheritedRoles", resourceCulture);
        public static string DirectoryName => ResourceManager.GetString("DirectoryName", resourceCulture);
        public static string DirectoryPassword => ResourceManager.GetString("DirectoryPassword", resourceCulture);
        public static string DisableUser => ResourceManager.GetString("DisableUser", resourceCulture);
        public static string DisconnectedObjectCount => ResourceManager.GetString("DisconnectedObjectCount", resourceCulture);
        public static string DisplayName => ResourceManager.GetString("DisplayName", resourceCulture);
        public static string DisplayNameAttribute => ResourceManager.GetString("DisplayNameAttribute", resourceCulture);
        public static string DuplicateAttributeInFilter => ResourceManager.GetString("DuplicateAttributeInFilter", resourceCulture);
        public static string DurationUntilReset => ResourceManager.GetString("DurationUntilReset", resourceCulture);
        public static string Email => ResourceManager.GetString("Email", resourceCulture);
        public static string EmailAddress => ResourceManager.GetString("EmailAddress", resourceCulture);
        public static string EmailAddressAttribute => ResourceManager.GetString("EmailAddressAttribute", resourceCulture);
        public static string EmailAddressConfirm => ResourceManager.GetString("EmailAddressConfirm", resourceCulture);
        public static string EmailAddressConfirmedQuestion => ResourceManager.GetString("EmailAddressConfirmedQuestion", resourceCulture);
        public static string EmailAddressNotChanged => ResourceManager.GetString("EmailAddressNotChanged", resourceCulture);
        public static string EmailConfirm => ResourceManager.GetString("EmailConfirm", resourceCulture);
        public static string EmailConfirmationRequiredQuestion => ResourceManager.GetString("EmailConfirmationRequiredQuestion", resourceCulture);
        public static string EnableLockout => ResourceManager.GetString("EnableLockout", resourceCulture);
        public static string EnableUser => ResourceManager.GetString("EnableUser", resourceCulture);
        public static string ErrorOccuredCheckLogForMoreDetails => ResourceManager.GetString("ErrorOccuredCheckLogForMoreDetails", resourceCulture);
        public static string ExpireUserPassword => ResourceManager.GetString("ExpireUserPassword", resourceCulture);
        public static string ExternalLogins => ResourceManager.GetString("ExternalLogins", resourceCulture);
        public static string FailedToImport => ResourceManager.GetString("FailedToImport", resourceCulture);
        public static string FailedToUpdateRole => ResourceManager.GetString("FailedToUpdateRole", resourceCulture);
        public static string FailedToUpdateUser => ResourceManager.GetString("FailedToUpdateUser", resourceCulture);
        public static string FullUserName => ResourceManager.GetString("FullUserName", resourceCulture);
        public static string GetNestedGroups => ResourceManager.GetString("GetNestedGroups", resourceCulture);
        public static string GlobalSettingsUpdated => ResourceManager.GetString("GlobalSettingsUpdated", resourceCulture);
        public static string GroupNameAttribute => ResourceManager.GetString("GroupNameAttribute", resourceCulture);
        public static string GroupObjectClass => ResourceManager.GetString("GroupObjectClass", resourceCulture);
        public static string GroupRelativeDN => ResourceManager.GetString("GroupRelativeDN", resourceCulture);
        public static string Host => ResourceManager.GetString("Host", resourceCulture);
        public static string IncludeInheritedPermissions => ResourceManager.GetString("IncludeInheritedPermissions", resourceCulture);
        public static string IncludeInheritedRoles => ResourceManager.GetString("IncludeInheritedRoles", resourceCulture);
        public static string IncludeInheritedSubRoles => ResourceManager.GetString("IncludeInheritedSubRoles", resourceCulture);
        public static string IncludeInheritedUsers => ResourceManager.GetString("IncludeInheritedUsers", resourceCulture);
        public static string InheritedFromRole => ResourceManager.GetString("InheritedFromRole", resourceCulture);
        public static string InitialRoles => ResourceManager.GetString("InitialRoles", resourceCulture);
        public static string InvalidTwoFactorToken => ResourceManager.GetString("InvalidTwoFactorToken", resourceCulture);
        public static string JustDirRoles => ResourceManager.GetString("JustDirRoles", resourceCulture);
        public static string JustDirUsers => ResourceManager.GetString("JustDirUsers", resourceCulture);
        public static string JustNonDirRoles => ResourceManager.GetString("JustNonDirRoles", resourceCulture);
        public static string JustNonDirUsers => ResourceManager.GetString("JustNonDirUsers", resourceCulture);
        public static string LDAPAttribute => ResourceManager.GetString("LDAPAttribute", resourceCulture);
        public static string LocalPassword => ResourceManager.GetString("LocalPassword", resourceCulture);
        public static string LockoutAlertEnabled => ResourceManager.GetString("LockoutAlertEnabled", resourceCulture);
        public static string LockoutUserAlertEnabled => ResourceManager.GetString("LockoutUserAlertEnabled", resourceCulture);
        public static string LockoutWillExpireAt => ResourceManager.GetString("LockoutWillExpireAt", resourceCulture);
        public static string LoginTimeout => ResourceManager.GetString("LoginTimeout", resourceCulture);
        public static string LongUsernameWarning => ResourceManager.GetString("LongUsernameWarning", resourceCulture);
        public static string ManageDirectories => ResourceManager.GetString("ManageDirectories", resourceCulture);
        public static string ManagePolicies => ResourceManager.GetString("ManagePolicies", resourceCulture);
        public static string ManageRolesAndPermissions => ResourceManager.GetString("ManageRolesAndPermissions", resourceCulture);
        public static string ManageUsers => ResourceManager.GetString("ManageUsers", resourceCulture);
        public static string ManualConfirmationRequired => ResourceManager.GetString("ManualConfirmationRequired", resourceCulture);
        public static string ManualConfirmationRequiredQuestion => ResourceManager.GetString("ManualConfirmationRequiredQuestion", resourceCulture);
        public static string MaximumConsecutiveFailures => ResourceManager.GetString("MaximumConsecutiveFailures", resourceCulture);
        public static string MaximumLength => ResourceManager.GetString("MaximumLength", resourceCulture);
        public static string MigrationSuccessWithDisconnections => ResourceManager.GetString("MigrationSuccessWithDisconnections", resourceCulture);
        public static string MinimumLength => ResourceManager.GetString("MinimumLength", resourceCulture);
        public static string ModifyDisplayName => ResourceManager.GetString("ModifyDisplayName", resourceCulture);
        public static string ModifyDisplayNameQuestion => ResourceManager.GetString("ModifyDisplayNameQuestion", resourceCulture);
        public static string ModifyEmailAddress => ResourceManager.GetString("ModifyEmailAddress", resourceCulture);
        public static string ModifyEmailQuestion => ResourceManager.GetString("ModifyEmailQuestion", resourceCulture);
        public static string ModifyPhoneNumber => ResourceManager.GetString("ModifyPhoneNumber", resourceCulture);
        public static string ModifyPhoneNumberQuestion => ResourceManager.GetString("ModifyPhoneNumberQuestion", resourceCulture);
        public static string Name => ResourceManager.GetString("Name", resourceCulture);
        public static string NewEmailAddress => ResourceManager.GetString("NewEmailAddress", resourceCulture);
        public static string NewEmailConfirm => ResourceManager.GetString("NewEmailConfirm", resourceCulture);
        public static string NewPassword => ResourceManager.GetString("NewPassword", resourceCulture);
        public static string NewPasswordMatch => ResourceManager.GetString("NewPasswordMatch", resourceCulture);
        public static string NewPhoneNumber => ResourceManager.GetString("NewPhoneNumber", resourceCulture);
        public static string NicknameForDirectory => ResourceManager.GetString("NicknameForDirectory", resourceCulture);
        public static string OAuthTokenTimeout => ResourceManager.GetString("OAuthTokenTimeout", resourceCulture);
        public static string ObjectClass => ResourceManager.GetString("ObjectClass", resourceCulture);
        public static string ObjectNotDirectoryObject => ResourceManager.GetString("ObjectNotDirectoryObject", resourceCulture);
        public static string OldPassword => ResourceManager.GetString("OldPassword", resourceCulture);
        public static string Password => ResourceManager.GetString("Password", resourceCulture);
        public static string PasswordChanged => ResourceManager.GetString("PasswordChanged", resourceCulture);
        public static string PasswordConfirm => ResourceManager.GetString("PasswordConfirm", resourceCulture);
        public static string PasswordField => ResourceManager.GetString("PasswordField", resourceCulture);
        public static string PasswordFormat => ResourceManager.GetString("PasswordFormat", resourceCulture);
        public static string PasswordHasBeenChanged => ResourceManager.GetString("PasswordHasBeenChanged", resourceCulture);
        public static string PasswordMatch => ResourceManager.GetString("PasswordMatch", resourceCulture);
        public static string PasswordNotSavedReenter => ResourceManager.GetString("PasswordNotSavedReenter", resourceCulture);
        public static string PasswordReset => ResourceManager.GetString("PasswordReset", resourceCulture);
        public static string PasswordSet => ResourceManager.GetString("PasswordSet", resourceCulture);
        public static string Permissions => ResourceManager.GetString("Permissions", resourceCulture);
        public static string PhoneNumber => ResourceManager.GetString("PhoneNumber", resourceCulture);
        public static string PhoneNumberAttribute => ResourceManager.GetString("PhoneNumberAttribute", resourceCulture);
        public static string PhoneNumberConfirm => ResourceManager.GetString("PhoneNumberConfirm", resourceCulture);
        public static string PhoneNumberConfirmedQuestion => ResourceManager.GetString("PhoneNumberConfirmedQuestion", resourceCulture);
        public static string PhoneNumberNotChanged => ResourceManager.GetString("PhoneNumberNotChanged", resourceCulture);
        public static string PleaseTryAgain => ResourceManager.GetString("PleaseTryAgain", resourceCulture);
        public static string Policy => ResourceManager.GetString("Policy", resourceCulture);
        public static string Port => ResourceManager.GetString("Port", resourceCulture);
        public static string Priority => ResourceManager.GetString("Priority", resourceCulture);
        public static string Provider => ResourceManager.GetString("Provider", resourceCulture);
        public static string ReconnectedToDirectory => ResourceManager.GetString("ReconnectedToDirectory", resourceCulture);
        public static string RecordsImported => ResourceManager.GetString("RecordsImported", resourceCulture);
        public static string RelativeSearchDN => ResourceManager.GetString("RelativeSearchDN", resourceCulture);
        public static string RememberBrowser => ResourceManager.GetString("RememberBrowser", resourceCulture);
        public static string RememberMe => ResourceManager.GetString("RememberMe", resourceCulture);
        public static string RemovePermissions => ResourceManager.GetString("RemovePermissions", resourceCulture);
        public static string RemoveRolesList => ResourceManager.GetString("RemoveRolesList", resourceCulture);
        public static string RemoveSubRolesList => ResourceManager.GetString("RemoveSubRolesList", resourceCulture);
        public static string RemoveUsersList => ResourceManager.GetString("RemoveUsersList", resourceCulture);
        public static string RequiredDigits => ResourceManager.GetString("RequiredDigits", resourceCulture);
        public static string RequiredNumberLowercaseCharacters => ResourceManager.GetString("RequiredNumberLowercaseCharacters", resourceCulture);
        public static string RequiredNumberSpecialCharacters => ResourceManager.GetString("RequiredNumberSpecialCharacters", resourceCulture);
        public static string RequiredNumberUppercaseCharacters => ResourceManager.GetString("RequiredNumberUppercaseCharacters", resourceCulture);
        public static string RequiredVariety => ResourceManager.GetString("RequiredVariety", resourceCulture);
        public static string RequiresManualReset => ResourceManager.GetString("RequiresManualReset", resourceCulture);
        public static string Role => ResourceManager.GetString("Role", resourceCulture);
        public static string Roles => ResourceManager.GetString("Roles", resourceCulture);
        public static string RolesUpdated => ResourceManager.GetString("RolesUpdated", resourceCulture);
        public static string SecretCode => ResourceManager.GetString("SecretCode", resourceCulture);
        public static string SignInFail => ResourceManager.GetString("SignInFail", resourceCulture);
        public static string SignInFailMessage => ResourceManager.GetString("SignInFailMessage", resourceCulture);
        public static string SignInTimeoutMessage => ResourceManager.GetString("SignInTimeoutMessage", resourceCulture);
        public static string SignInUnknownError => ResourceManager.GetString("SignInUnknownError", resourceCulture);
        public static string SkipTwoFactor => ResourceManager.GetString("SkipTwoFactor", resourceCulture);
        public static string Status => ResourceManager.GetString("Status", resourceCulture);
        public static string SubRoles => ResourceManager.GetString("SubRoles", resourceCulture);
        public static string Token => ResourceManager.GetString("Token", resourceCulture);
        public static string TwoFactorAuthentication => ResourceManager.GetString("TwoFactorAuthentication", resourceCulture);
        public static string TwoFactorNotConfig => ResourceManager.GetString("TwoFactorNotConfig", resourceCulture);
        public static string TwoFactorRequired => ResourceManager.GetString("TwoFactorRequired", resourceCulture);
        public static string UniqueDirectoryIdAttribute => ResourceManager.GetString("UniqueDirectoryIdAttribute", resourceCulture);
        public static string UnknownDirectoryTemplateType => ResourceManager.GetString("UnknownDirectoryTemplateType", resourceCulture);
        public static string UpdateFields => ResourceManager.GetString("UpdateFields", resourceCulture);
        public static string UpdateFieldsQuestion => ResourceManager.GetString("UpdateFieldsQuestion", resourceCulture);
        public static string UpdateGroups => ResourceManager.GetString("UpdateGroups", resourceCulture);
        public static string UpdateRolesQuestion => ResourceManager.GetString("UpdateRolesQuestion", resourceCulture);
        public static string Updated => ResourceManager.GetString("Updated", resourceCulture);
        public static string UpdatedFromDirectory => ResourceManager.GetString("UpdatedFromDirectory", resourceCulture);
        public static string UpdatesComplete => ResourceManager.GetString("UpdatesComplete", resourceCulture);
        public static string Users => ResourceManager.GetString("Users", resourceCulture);
        public static string UseSsl => ResourceManager.GetString("UseSsl", resourceCulture);
        public static string User => ResourceManager.GetString("User", resourceCulture);
        public static string UserMustResetPasswordManuallyUnlocked => ResourceManager.GetString("UserMustResetPasswordManuallyUnlocked", resourceCulture);
        public static string UserNameAttribute => ResourceManager.GetString("UserNameAttribute", resourceCulture);
        public static string UserObjectClass => ResourceManager.GetString("UserObjectClass", resourceCulture);
        public static string UserRelativeDN => ResourceManager.GetString("UserRelativeDN", resourceCulture);
        public static string Username => ResourceManager.GetString("Username", resourceCulture);
        public static string UsersUpdated => ResourceManager.GetString("UsersUpdated", resourceCulture);
        public static string ValidationErrorsDuringSync => ResourceManager.GetString("ValidationErrorsDuringSync", resourceCulture);
    }
}
