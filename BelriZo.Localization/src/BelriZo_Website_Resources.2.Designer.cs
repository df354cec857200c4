namespace BelriZo.Localization {
    public partial class BelriZo_Website_Resources {
        
        public static string PasswordProxyMessage
        {
            get
            {
                return ResourceManager.GetString("PasswordProxyMessage", resourceCulture);
            }
        }
        
        public static string PasswordProxySshPort
        {
            get
            {
                return ResourceManager.GetString("PasswordProxySshPort", resourceCulture);
            }
        }
        
        public static string PasswordProxySshServerHostKey
        {
            get
            {
                return ResourceManager.GetString("PasswordProxySshServerHostKey", resourceCulture);
            }
        }
        
        public static string PasswordReports
        {
            get
            {
                return ResourceManager.GetString("PasswordReports", resourceCulture);
            }
        }
        
        public static string PasswordReset
        {
            get
            {
                return ResourceManager.GetString("PasswordReset", resourceCulture);
            }
        }
        
        public static string PasswordResetAlertAdmins
        {
            get
            {
                return ResourceManager.GetString("PasswordResetAlertAdmins", resourceCulture);
            }
        }
        
        public static string PasswordResetRequested
        {
            get
            {
                return ResourceManager.GetString("PasswordResetRequested", resourceCulture);
            }
        }
        
        public static string PasswordResetUsernameOrEmail
        {
            get
            {
                return ResourceManager.GetString("PasswordResetUsernameOrEmail", resourceCulture);
            }
        }
        
        public static string PasswordsDoNotMatch
        {
            get
            {
                return ResourceManager.GetString("PasswordsDoNotMatch", resourceCulture);
            }
        }
        
        public static string PasswordSendingFormat
        {
            get
            {
                return ResourceManager.GetString("PasswordSendingFormat", resourceCulture);
            }
        }
        
        public static string PasswordServerDownloadPage
        {
            get
            {
                return ResourceManager.GetString("PasswordServerDownloadPage", resourceCulture);
            }
        }
        
        public static string PasswordServerKeePassMessage
        {
            get
            {
                return ResourceManager.GetString("PasswordServerKeePassMessage", resourceCulture);
            }
        }
        
        public static string PasswordServerNavbarToggleHide
        {
            get
            {
                return ResourceManager.GetString("PasswordServerNavbarToggleHide", resourceCulture);
            }
        }
        
        public static string PasswordServerNavbarToggleShow
        {
            get
            {
                return ResourceManager.GetString("PasswordServerNavbarToggleShow", resourceCulture);
            }
        }
        
        public static string PasswordServerNews
        {
            get
            {
                return ResourceManager.GetString("PasswordServerNews", resourceCulture);
            }
        }
        
        public static string PasswordServerStarted
        {
            get
            {
                return ResourceManager.GetString("PasswordServerStarted", resourceCulture);
            }
        }
        
        public static string PasswordServerVersion
        {
            get
            {
                return ResourceManager.GetString("PasswordServerVersion", resourceCulture);
            }
        }
        
        public static string PasswordServerWebClient
        {
            get
            {
                return ResourceManager.GetString("PasswordServerWebClient", resourceCulture);
            }
        }
        
        public static string PasswordSetting
        {
            get
            {
                return ResourceManager.GetString("PasswordSetting", resourceCulture);
            }
        }
        
        public static string PasswordStrength
        {
            get
            {
                return ResourceManager.GetString("PasswordStrength", resourceCulture);
            }
        }
        
        public static string PasswordStrengthDescriptionMessage
        {
            get
            {
                return ResourceManager.GetString("PasswordStrengthDescriptionMessage", resourceCulture);
            }
        }
        
        public static string PasswordStrengthMedium
        {
            get
            {
                return ResourceManager.GetString("PasswordStrengthMedium", resourceCulture);
            }
        }
        
        public static string PasswordStrengthMustBeValidNumber
        {
            get
            {
                return ResourceManager.GetString("PasswordStrengthMustBeValidNumber", resourceCulture);
            }
        }
        
        public static string PasswordStrengthReport
        {
            get
            {
                return ResourceManager.GetString("PasswordStrengthReport", resourceCulture);
            }
        }
        
        public static string PasswordStrengthStrong
        {
            get
            {
                return ResourceManager.GetString("PasswordStrengthStrong", resourceCulture);
            }
        }
        
        public static string PasswordStrengthWeak
        {
            get
            {
                return ResourceManager.GetString("PasswordStrengthWeak", resourceCulture);
            }
        }
        
        public static string Path
        {
            get
            {
                return ResourceManager.GetString("Path", resourceCulture);
            }
        }
        
        public static string PermissionAlreadyInUse
        {
            get
            {
                return ResourceManager.GetString("PermissionAlreadyInUse", resourceCulture);
            }
        }
        
        public static string Permissions
        {
            get
            {
                return ResourceManager.GetString("Permissions", resourceCulture);
            }
        }
        
        public static string PhoneNumberAttribute
        {
            get
            {
                return ResourceManager.GetString("PhoneNumberAttribute", resourceCulture);
            }
        }
        
        public static string PhoneNumberConfirmMessage
        {
            get
            {
                return ResourceManager.GetString("PhoneNumberConfirmMessage", resourceCulture);
            }
        }
        
        public static string PleaseBePatient
        {
            get
            {
                return ResourceManager.GetString("PleaseBePatient", resourceCulture);
            }
        }
        
        public static string PleaseBookmarkForFuture
        {
            get
            {
                return ResourceManager.GetString("PleaseBookmarkForFuture", resourceCulture);
            }
        }
        
        public static string PleaseEnterAnEndDate
        {
            get
            {
                return ResourceManager.GetString("PleaseEnterAnEndDate", resourceCulture);
            }
        }
        
        public static string PleaseEnterAStartDate
        {
            get
            {
                return ResourceManager.GetString("PleaseEnterAStartDate", resourceCulture);
            }
        }
        
        public static string PleaseLoginAs
        {
            get
            {
                return ResourceManager.GetString("PleaseLoginAs", resourceCulture);
            }
        }
        
        public static string PleaseReferToOur
        {
            get
            {
                return ResourceManager.GetString("PleaseReferToOur", resourceCulture);
            }
        }
        
        public static string PleaseSignIn
        {
            get
            {
                return ResourceManager.GetString("PleaseSignIn", resourceCulture);
            }
        }
        
        public static string PleaseTryAgain
        {
            get
            {
                return ResourceManager.GetString("PleaseTryAgain", resourceCulture);
            }
        }
        
        public static string PleaseVerifyAccountLowerCase
        {
            get
            {
                return ResourceManager.GetString("PleaseVerifyAccountLowerCase", resourceCulture);
            }
        }
        
        public static string PleaseWait
        {
            get
            {
                return ResourceManager.GetString("PleaseWait", resourceCulture);
            }
        }
        
        public static string Policies
        {
            get
            {
                return ResourceManager.GetString("Policies", resourceCulture);
            }
        }
        
        public static string PolicyAdmin
        {
            get
            {
                return ResourceManager.GetString("PolicyAdmin", resourceCulture);
            }
        }
        
        public static string PolicyInfo
        {
            get
            {
                return ResourceManager.GetString("PolicyInfo", resourceCulture);
            }
        }
        
        public static string PolicyUsedNoPolicyAppliedUserRoles
        {
            get
            {
                return ResourceManager.GetString("PolicyUsedNoPolicyAppliedUserRoles", resourceCulture);
            }
        }
        
        public static string Port
        {
            get
            {
                return ResourceManager.GetString("Port", resourceCulture);
            }
        }
        
        public static string PortNumberConnectingDirectoryServer
        {
            get
            {
                return ResourceManager.GetString("PortNumberConnectingDirectoryServer", resourceCulture);
            }
        }
        
        public static string PortNumberSSL
        {
            get
            {
                return ResourceManager.GetString("PortNumberSSL", resourceCulture);
            }
        }
        
        public static string PostURLs
        {
            get
            {
                return ResourceManager.GetString("PostURLs", resourceCulture);
            }
        }
        
        public static string PressCtrlCCopyReportClipboard
        {
            get
            {
                return ResourceManager.GetString("PressCtrlCCopyReportClipboard", resourceCulture);
            }
        }
        
        public static string PressToCopy
        {
            get
            {
                return ResourceManager.GetString("PressToCopy", resourceCulture);
            }
        }
        
        public static string PressVerifyBeforeCodeExpires
        {
            get
            {
                return ResourceManager.GetString("PressVerifyBeforeCodeExpires", resourceCulture);
            }
        }
        
        public static string Preview
        {
            get
            {
                return ResourceManager.GetString("Preview", resourceCulture);
            }
        }
        
        public static string PrivateDemoAccessMessage
        {
            get
            {
                return ResourceManager.GetString("PrivateDemoAccessMessage", resourceCulture);
            }
        }
        
        public static string PrivateDemoKeePassMessage
        {
            get
            {
                return ResourceManager.GetString("PrivateDemoKeePassMessage", resourceCulture);
            }
        }
        
        public static string PrivateFolderExistsForUser
        {
            get
            {
                return ResourceManager.GetString("PrivateFolderExistsForUser", resourceCulture);
            }
        }
        
        public static string PrivateFolders
        {
            get
            {
                return ResourceManager.GetString("PrivateFolders", resourceCulture);
            }
        }
        
        public static string PrivateFolderUserName
        {
            get
            {
                return ResourceManager.GetString("PrivateFolderUserName", resourceCulture);
            }
        }
        
        public static string ProblemWithRequest
        {
            get
            {
                return ResourceManager.GetString("ProblemWithRequest", resourceCulture);
            }
        }
        
        public static string ProceedWithCaution
        {
            get
            {
                return ResourceManager.GetString("ProceedWithCaution", resourceCulture);
            }
        }
        
        public static string ProvidedUserUsedByDefault
        {
            get
            {
                return ResourceManager.GetString("ProvidedUserUsedByDefault", resourceCulture);
            }
        }
        
        public static string Provider
        {
            get
            {
                return ResourceManager.GetString("Provider", resourceCulture);
            }
        }
        
        public static string ProvideUsageCommentMessage
        {
            get
            {
                return ResourceManager.GetString("ProvideUsageCommentMessage", resourceCulture);
            }
        }
        
        public static string Proxy
        {
            get
            {
                return ResourceManager.GetString("Proxy", resourceCulture);
            }
        }
        
        public static string ProxyCertNotFound
        {
            get
            {
                return ResourceManager.GetString("ProxyCertNotFound", resourceCulture);
            }
        }
        
        public static string ProxyDomainNameValidHostname
        {
            get
            {
                return ResourceManager.GetString("ProxyDomainNameValidHostname", resourceCulture);
            }
        }
        
        public static string ProxyLogin
        {
            get
            {
                return ResourceManager.GetString("ProxyLogin", resourceCulture);
            }
        }
        
        public static string ProxyServer
        {
            get
            {
                return ResourceManager.GetString("ProxyServer", resourceCulture);
            }
        }
        
        public static string ProxyServerAccessedWithProxySettings
        {
            get
            {
                return ResourceManager.GetString("ProxyServerAccessedWithProxySettings", resourceCulture);
            }
        }
        
        public static string ProxyServerAccessMesasge
        {
            get
            {
                return ResourceManager.GetString("ProxyServerAccessMesasge", resourceCulture);
            }
        }
        
        public static string ProxyServerAuthMessage
        {
            get
            {
                return ResourceManager.GetString("ProxyServerAuthMessage", resourceCulture);
            }
        }
        
        public static string ProxyServerDelayPage
        {
            get
            {
                return ResourceManager.GetString("ProxyServerDelayPage", resourceCulture);
            }
        }
        
        public static string ProxyServerIndexPageTitle
        {
            get
            {
                return ResourceManager.GetString("ProxyServerIndexPageTitle", resourceCulture);
            }
        }
        
        public static string ProxyServerInfoMessage
        {
            get
            {
                return ResourceManager.GetString("ProxyServerInfoMessage", resourceCulture);
            }
        }
        
        public static string ProxyServerRootCert
        {
            get
            {
                return ResourceManager.GetString("ProxyServerRootCert", resourceCulture);
            }
        }
        
        public static string Punctuation
        {
            get
            {
                return ResourceManager.GetString("Punctuation", resourceCulture);
            }
        }
        
        public static string Purchase
        {
            get
            {
                return ResourceManager.GetString("Purchase", resourceCulture);
            }
        }
        
        public static string PurchaseLicenseForMoreUsers
        {
            get
            {
                return ResourceManager.GetString("PurchaseLicenseForMoreUsers", resourceCulture);
            }
        }
        
        public static string PurchaseLicenseKey
        {
            get
            {
                return ResourceManager.GetString("PurchaseLicenseKey", resourceCulture);
            }
        }
        
        public static string PurchaseLicenses
        {
            get
            {
                return ResourceManager.GetString("PurchaseLicenses", resourceCulture);
            }
        }
        
        public static string PurchaseNewLicenseKey
        {
            get
            {
                return ResourceManager.GetString("PurchaseNewLicenseKey", resourceCulture);
            }
        }
        
        public static string QrCodePromptForManualKeyEntry
        {
            get
            {
                return ResourceManager.GetString("QrCodePromptForManualKeyEntry", resourceCulture);
            }
        }
        
        public static string RdpSsoAccessInstructions
        {
            get
            {
                return ResourceManager.GetString("RdpSsoAccessInstructions", resourceCulture);
            }
        }
        
        public static string RdpSsoInfoMessage
        {
            get
            {
                return ResourceManager.GetString("RdpSsoInfoMessage", resourceCulture);
            }
        }
        
        public static string RdpSsoStatusLabel
        {
            get
            {
                return ResourceManager.GetString("RdpSsoStatusLabel", resourceCulture);
            }
        }
        
        public static string ReachedEnd30DayDemo
        {
            get
            {
                return ResourceManager.GetString("ReachedEnd30DayDemo", resourceCulture);
            }
        }
        
        public static string Read
        {
            get
            {
                return ResourceManager.GetString("Read", resourceCulture);
            }
        }
        
        public static string Ready
        {
            get
            {
                return ResourceManager.GetString("Ready", resourceCulture);
            }
        }
        
        public static string ReceivedRequestCurrentlyBeingProcessed
        {
            get
            {
                return ResourceManager.GetString("ReceivedRequestCurrentlyBeingProcessed", resourceCulture);
            }
        }
        
        public static string RecipientRoles
        {
            get
            {
                return ResourceManager.GetString("RecipientRoles", resourceCulture);
            }
        }
        
        public static string RecipientUsers
        {
            get
            {
                return ResourceManager.GetString("RecipientUsers", resourceCulture);
            }
        }
        
        public static string RecommendedMaxHeight
        {
            get
            {
                return ResourceManager.GetString("RecommendedMaxHeight", resourceCulture);
            }
        }
        
        public static string RecommendedMaxWidth
        {
            get
            {
                return ResourceManager.GetString("RecommendedMaxWidth", resourceCulture);
            }
        }
        
        public static string RecordedSessions
        {
            get
            {
                return ResourceManager.GetString("RecordedSessions", resourceCulture);
            }
        }
        
        public static string RecordingDetailsWindowTitle
        {
            get
            {
                return ResourceManager.GetString("RecordingDetailsWindowTitle", resourceCulture);
            }
        }
        
        public static string RecordingEndLabel
        {
            get
            {
                return ResourceManager.GetString("RecordingEndLabel", resourceCulture);
            }
        }
        
        public static string RecordingEntryNameLabel
        {
            get
            {
                return ResourceManager.GetString("RecordingEntryNameLabel", resourceCulture);
            }
        }
        
        public static string RecordingFileLocation
        {
            get
            {
                return ResourceManager.GetString("RecordingFileLocation", resourceCulture);
            }
        }
        
        public static string RecordingFileSizeLabel
        {
            get
            {
                return ResourceManager.GetString("RecordingFileSizeLabel", resourceCulture);
            }
        }
        
        public static string RecordingPlaybackLabel
        {
            get
            {
                return ResourceManager.GetString("RecordingPlaybackLabel", resourceCulture);
            }
        }
        
        public static string RecordingPlaybackLoginLabel
        {
            get
            {
                return ResourceManager.GetString("RecordingPlaybackLoginLabel", resourceCulture);
            }
        }
        
        public static string RecordingPlaybackSshInstructions
        {
            get
            {
                return ResourceManager.GetString("RecordingPlaybackSshInstructions", resourceCulture);
            }
        }
        
        public static string RecordingPlaybackWindowTitle
        {
            get
            {
                return ResourceManager.GetString("RecordingPlaybackWindowTitle", resourceCulture);
            }
        }
        
        public static string RecordingSessionDurationLabel
        {
            get
            {
                return ResourceManager.GetString("RecordingSessionDurationLabel", resourceCulture);
            }
        }
        
        public static string RecordingSessionTypeLabel
        {
            get
            {
                return ResourceManager.GetString("RecordingSessionTypeLabel", resourceCulture);
            }
        }
        
        public static string RecordingsNotBackedUpWarning
        {
            get
            {
                return ResourceManager.GetString("RecordingsNotBackedUpWarning", resourceCulture);
            }
        }
        
        public static string RecordingStartLabel
        {
            get
            {
                return ResourceManager.GetString("RecordingStartLabel", resourceCulture);
            }
        }
        
        public static string RedirectEarlyURLs
        {
            get
            {
                return ResourceManager.GetString("RedirectEarlyURLs", resourceCulture);
            }
        }
        
        public static string RedirectedIn
        {
            get
            {
                return ResourceManager.GetString("RedirectedIn", resourceCulture);
            }
        }
        
        public static string RedirectedTo
        {
            get
            {
                return ResourceManager.GetString("RedirectedTo", resourceCulture);
            }
        }
        
        public static string ReferOnlineDocumentation
        {
            get
            {
                return ResourceManager.GetString("ReferOnlineDocumentation", resourceCulture);
            }
        }
        
        public static string Register
        {
            get
            {
                return ResourceManager.GetString("Register", resourceCulture);
            }
        }
        
        public static string RegisteredFeatures
        {
            get
            {
                return ResourceManager.GetString("RegisteredFeatures", resourceCulture);
            }
        }
        
        public static string RegisterForAccount
        {
            get
            {
                return ResourceManager.GetString("RegisterForAccount", resourceCulture);
            }
        }
        
        public static string RegisterLowerCase
        {
            get
            {
                return ResourceManager.GetString("RegisterLowerCase", resourceCulture);
            }
        }
        
        public static string RegisterProduct
        {
            get
            {
                return ResourceManager.GetString("RegisterProduct", resourceCulture);
            }
        }
        
        public static string RegistrationNotConfirmed
        {
            get
            {
                return ResourceManager.GetString("RegistrationNotConfirmed", resourceCulture);
            }
        }
        
        public static string RelatedEvents
        {
            get
            {
                return ResourceManager.GetString("RelatedEvents", resourceCulture);
            }
        }
        
        public static string RememberBrowser
        {
            get
            {
                return ResourceManager.GetString("RememberBrowser", resourceCulture);
            }
        }
        
        public static string RememberMe
        {
            get
            {
                return ResourceManager.GetString("RememberMe", resourceCulture);
            }
        }
        
        public static string Remove
        {
            get
            {
                return ResourceManager.GetString("Remove", resourceCulture);
            }
        }
        
        public static string RemoveAccessAfter
        {
            get
            {
                return ResourceManager.GetString("RemoveAccessAfter", resourceCulture);
            }
        }
        
        public static string RemoveThis
        {
            get
            {
                return ResourceManager.GetString("RemoveThis", resourceCulture);
            }
        }
        
        public static string RenameFolder
        {
            get
            {
                return ResourceManager.GetString("RenameFolder", resourceCulture);
            }
        }
        
        public static string RenameRole
        {
            get
            {
                return ResourceManager.GetString("RenameRole", resourceCulture);
            }
        }
        
        public static string ReportAccessType
        {
            get
            {
                return ResourceManager.GetString("ReportAccessType", resourceCulture);
            }
        }
        
        public static string ReportAllAccessChooseScope
        {
            get
            {
                return ResourceManager.GetString("ReportAllAccessChooseScope", resourceCulture);
            }
        }
        
        public static string ReportAttachmentSize
        {
            get
            {
                return ResourceManager.GetString("ReportAttachmentSize", resourceCulture);
            }
        }
        
        public static string ReportEnrollmentListHeading
        {
            get
            {
                return ResourceManager.GetString("ReportEnrollmentListHeading", resourceCulture);
            }
        }
        
        public static string ReportEnrollmentNoSelected
        {
            get
            {
                return ResourceManager.GetString("ReportEnrollmentNoSelected", resourceCulture);
            }
        }
        
        public static string ReportEnrollmentReminderSent
        {
            get
            {
                return ResourceManager.GetString("ReportEnrollmentReminderSent", resourceCulture);
            }
        }
        
        public static string ReportEnrollmentSelectUnenrolled
        {
            get
            {
                return ResourceManager.GetString("ReportEnrollmentSelectUnenrolled", resourceCulture);
            }
        }
        
        public static string ReportEnrollmentSendReminder
        {
            get
            {
                return ResourceManager.GetString("ReportEnrollmentSendReminder", resourceCulture);
            }
        }
        
        public static string ReportEnrollmentSmtpError
        {
            get
            {
                return ResourceManager.GetString("ReportEnrollmentSmtpError", resourceCulture);
            }
        }
        
        public static string ReportEnrollmentSummary1
        {
            get
            {
                return ResourceManager.GetString("ReportEnrollmentSummary1", resourceCulture);
            }
        }
        
        public static string ReportEnrollmentSummary2
        {
            get
            {
                return ResourceManager.GetString("ReportEnrollmentSummary2", resourceCulture);
            }
        }
        
        public static string ReportNotWorkAnyEventsTurnedOff
        {
            get
            {
                return ResourceManager.GetString("ReportNotWorkAnyEventsTurnedOff", resourceCulture);
            }
        }
        
        public static string ReportPasswordAccessDate
        {
            get
            {
                return ResourceManager.GetString("ReportPasswordAccessDate", resourceCulture);
            }
        }
        
        public static string ReportPasswordAgeRequiresLogging
        {
            get
            {
                return ResourceManager.GetString("ReportPasswordAgeRequiresLogging", resourceCulture);
            }
        }
        
        public static string ReportPasswordModifiedBy
        {
            get
            {
                return ResourceManager.GetString("ReportPasswordModifiedBy", resourceCulture);
            }
        }
        
        public static string ReportPasswordModifiedDate
        {
            get
            {
                return ResourceManager.GetString("ReportPasswordModifiedDate", resourceCulture);
            }
        }
        
        public static string Reports
        {
            get
            {
                return ResourceManager.GetString("Reports", resourceCulture);
            }
        }
        
        public static string ReportScheduleEditError
        {
            get
            {
                return ResourceManager.GetString("ReportScheduleEditError", resourceCulture);
            }
        }
        
        public static string ReportScheduling
        {
            get
            {
                return ResourceManager.GetString("ReportScheduling", resourceCulture);
            }
        }
        
        public static string ReportSchedulingErrorMessage
        {
            get
            {
                return ResourceManager.GetString("ReportSchedulingErrorMessage", resourceCulture);
            }
        }
        
        public static string ReportSchedulingPermissionsMessage
        {
            get
            {
                return ResourceManager.GetString("ReportSchedulingPermissionsMessage", resourceCulture);
            }
        }
        
        public static string ReportSchedulingSmtpWarning
        {
            get
            {
                return ResourceManager.GetString("ReportSchedulingSmtpWarning", resourceCulture);
            }
        }
        
        public static string ReportTriggerAccessInvalidRoleError
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerAccessInvalidRoleError", resourceCulture);
            }
        }
        
        public static string ReportTriggerAccessInvalidUserError
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerAccessInvalidUserError", resourceCulture);
            }
        }
        
        public static string ReportTriggerAccessParameterString
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerAccessParameterString", resourceCulture);
            }
        }
        
        public static string ReportTriggerAdditionalParamaters
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerAdditionalParamaters", resourceCulture);
            }
        }
        
        public static string ReportTriggerAgeInvalidMinimumError
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerAgeInvalidMinimumError", resourceCulture);
            }
        }
        
        public static string ReportTriggerAgeParameterString
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerAgeParameterString", resourceCulture);
            }
        }
        
        public static string ReportTriggerAllAccessInvalidParameterError
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerAllAccessInvalidParameterError", resourceCulture);
            }
        }
        
        public static string ReportTriggerAllAccessParameterString
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerAllAccessParameterString", resourceCulture);
            }
        }
        
        public static string ReportTriggerAttachmentParameterString
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerAttachmentParameterString", resourceCulture);
            }
        }
        
        public static string ReportTriggerCreator
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerCreator", resourceCulture);
            }
        }
        
        public static string ReportTriggerCredentialAccessNoValidLink
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerCredentialAccessNoValidLink", resourceCulture);
            }
        }
        
        public static string ReportTriggerEndOffset
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerEndOffset", resourceCulture);
            }
        }
        
        public static string ReportTriggerExpiryInvalidOffsetError
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerExpiryInvalidOffsetError", resourceCulture);
            }
        }
        
        public static string ReportTriggerExpiryOffset
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerExpiryOffset", resourceCulture);
            }
        }
        
        public static string ReportTriggerExpiryParameterString
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerExpiryParameterString", resourceCulture);
            }
        }
        
        public static string ReportTriggerFrequencyInvalidOffsetsError
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerFrequencyInvalidOffsetsError", resourceCulture);
            }
        }
        
        public static string ReportTriggerFrequencyParameterString
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerFrequencyParameterString", resourceCulture);
            }
        }
        
        public static string ReportTriggerInvalidCronError
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerInvalidCronError", resourceCulture);
            }
        }
        
        public static string ReportTriggerNoAgePermissionError
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerNoAgePermissionError", resourceCulture);
            }
        }
        
        public static string ReportTriggerNoAllAccessPermissionError
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerNoAllAccessPermissionError", resourceCulture);
            }
        }
        
        public static string ReportTriggerNoAttachmentPermissionError
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerNoAttachmentPermissionError", resourceCulture);
            }
        }
        
        public static string ReportTriggerNoCredentialAccessPermissionError
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerNoCredentialAccessPermissionError", resourceCulture);
            }
        }
        
        public static string ReportTriggerNoEnrollmentPermissionError
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerNoEnrollmentPermissionError", resourceCulture);
            }
        }
        
        public static string ReportTriggerNoExpiryPermissionError
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerNoExpiryPermissionError", resourceCulture);
            }
        }
        
        public static string ReportTriggerNoFrequencyPermissionError
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerNoFrequencyPermissionError", resourceCulture);
            }
        }
        
        public static string ReportTriggerNoLoadPermissionError
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerNoLoadPermissionError", resourceCulture);
            }
        }
        
        public static string ReportTriggerNoPasswordAccessPermissionError
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerNoPasswordAccessPermissionError", resourceCulture);
            }
        }
        
        public static string ReportTriggerNoRecipientsError
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerNoRecipientsError", resourceCulture);
            }
        }
        
        public static string ReportTriggerNoRoleAccessPermissionError
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerNoRoleAccessPermissionError", resourceCulture);
            }
        }
        
        public static string ReportTriggerNoRolePermissionError
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerNoRolePermissionError", resourceCulture);
            }
        }
        
        public static string ReportTriggerNoSettingsPermissionError
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerNoSettingsPermissionError", resourceCulture);
            }
        }
        
        public static string ReportTriggerNoStrengthPermissionError
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerNoStrengthPermissionError", resourceCulture);
            }
        }
        
        public static string ReportTriggerNoUserAccessPermissionError
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerNoUserAccessPermissionError", resourceCulture);
            }
        }
        
        public static string ReportTriggerPasswordAccessInvalidParameterError
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerPasswordAccessInvalidParameterError", resourceCulture);
            }
        }
        
        public static string ReportTriggerPasswordAge
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerPasswordAge", resourceCulture);
            }
        }
        
        public static string ReportTriggerReportSent
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerReportSent", resourceCulture);
            }
        }
        
        public static string ReportTriggerStartOffset
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerStartOffset", resourceCulture);
            }
        }
        
        public static string ReportTriggerStrengthInvalidMaximumError
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerStrengthInvalidMaximumError", resourceCulture);
            }
        }
        
        public static string ReportTriggerStrengthParameterString
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerStrengthParameterString", resourceCulture);
            }
        }
        
        public static string ReportTriggerWhenAfter
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerWhenAfter", resourceCulture);
            }
        }
        
        public static string ReportTriggerWhenBefore
        {
            get
            {
                return ResourceManager.GetString("ReportTriggerWhenBefore", resourceCulture);
            }
        }
        
        public static string RequestDemoButton
        {
            get
            {
                return ResourceManager.GetString("RequestDemoButton", resourceCulture);
            }
        }
        
        public static string RequestMustBeValid
        {
            get
            {
                return ResourceManager.GetString("RequestMustBeValid", resourceCulture);
            }
        }
        
        public static string RequestPasswordReset
        {
            get
            {
                return ResourceManager.GetString("RequestPasswordReset", resourceCulture);
            }
        }
        
        public static string Required
        {
            get
            {
                return ResourceManager.GetString("Required", resourceCulture);
            }
        }
        
        public static string RequiredQuestion
        {
            get
            {
                return ResourceManager.GetString("RequiredQuestion", resourceCulture);
            }
        }
        
        public static string ResendConfirm
        {
            get
            {
                return ResourceManager.GetString("ResendConfirm", resourceCulture);
            }
        }
        
        public static string ResendConfirmRequest
        {
            get
            {
                return ResourceManager.GetString("ResendConfirmRequest", resourceCulture);
            }
        }
        
        public static string ResendLink
        {
            get
            {
                return ResourceManager.GetString("ResendLink", resourceCulture);
            }
        }
        
        public static string Reset
        {
            get
            {
                return ResourceManager.GetString("Reset", resourceCulture);
            }
        }
        
        public static string ResetCloseWindowButton
        {
            get
            {
                return ResourceManager.GetString("ResetCloseWindowButton", resourceCulture);
            }
        }
        
        public static string ResetColumnWidths
        {
            get
            {
                return ResourceManager.GetString("ResetColumnWidths", resourceCulture);
            }
        }
        
        public static string ResetConfigRequiredMessage
        {
            get
            {
                return ResourceManager.GetString("ResetConfigRequiredMessage", resourceCulture);
            }
        }
        
        public static string ResetConfigureEmailLink
        {
            get
            {
                return ResourceManager.GetString("ResetConfigureEmailLink", resourceCulture);
            }
        }
        
        public static string ResetConfigureTwoFactorLink
        {
            get
            {
                return ResourceManager.GetString("ResetConfigureTwoFactorLink", resourceCulture);
            }
        }
        
        public static string ResetDirectoryPassword
        {
            get
            {
                return ResourceManager.GetString("ResetDirectoryPassword", resourceCulture);
            }
        }
        
        public static string ResetDisabledForPolicy
        {
            get
            {
                return ResourceManager.GetString("ResetDisabledForPolicy", resourceCulture);
            }
        }
        
        public static string ResetDone
        {
            get
            {
                return ResourceManager.GetString("ResetDone", resourceCulture);
            }
        }
        
        public static string ResetLinkWillExpire
        {
            get
            {
                return ResourceManager.GetString("ResetLinkWillExpire", resourceCulture);
            }
        }
        
        public static string ResetMinimumAnswersLabel
        {
            get
            {
                return ResourceManager.GetString("ResetMinimumAnswersLabel", resourceCulture);
            }
        }
        
        public static string ResetNoConfigRequiredMessage
        {
            get
            {
                return ResourceManager.GetString("ResetNoConfigRequiredMessage", resourceCulture);
            }
        }
        
        public static string ResetPasswordCopyUrlBrowser
        {
            get
            {
                return ResourceManager.GetString("ResetPasswordCopyUrlBrowser", resourceCulture);
            }
        }
        
        public static string ResetPoliciesNav
        {
            get
            {
                return ResourceManager.GetString("ResetPoliciesNav", resourceCulture);
            }
        }
        
        public static string ResetPolicyAdministration
        {
            get
            {
                return ResourceManager.GetString("ResetPolicyAdministration", resourceCulture);
            }
        }
        
        public static string ResetQuestions
        {
            get
            {
                return ResourceManager.GetString("ResetQuestions", resourceCulture);
            }
        }
        
        public static string ResetRequiredCofigurationLabel
        {
            get
            {
                return ResourceManager.GetString("ResetRequiredCofigurationLabel", resourceCulture);
            }
        }
        
        public static string ResetSecret
        {
            get
            {
                return ResourceManager.GetString("ResetSecret", resourceCulture);
            }
        }
    }
}
