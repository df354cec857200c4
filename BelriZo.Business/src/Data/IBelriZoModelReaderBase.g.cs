#pragma warning disable 0108  //  'inherited member hides inherited member'

namespace BelriZo.Business.Data
{
    
    
    /// <summary>
    /// A model reader API for the BelriZo data model.
    /// </summary>
    [Pleasant.DependencyInjection.Injectable(Pleasant.DependencyInjection.InjectableCardinality.Any)]
    public interface IBelriZoModelReaderBase : MelveTec.Typed.IReaderBase, System.IDisposable, BeltaTor.Model.IIdentityModelReaderBase, Pleasant.VirtualFileSystem.IVirtualFileSystemModelReaderBase, Pleasant.Processing.Database.IProcessingModelReaderBase, Pleasant.Templating.ITemplatingModelReaderBase
    {
        
        System.Linq.IQueryable<BelriZo.Business.Data.IAccessRow> AccessRows
        {
            get;
        }
        
        NHibernate.ICriteria AccessRowCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IAccessRow> ListAccessRows();
        
        bool AnyAccessRows();
        
        long CountAccessRows();
        
        BelriZo.Business.Data.IAccessRow SingleAccessRow();

        BelriZo.Business.Data.IAccessRow SingleAccessRow(System.Guid id);

        BelriZo.Business.Data.IAccessRow SingleOrDefaultAccessRow(System.Guid id);
        
        BelriZo.Business.Data.IAccessRow NewAccessRow();
        System.Linq.IQueryable<BelriZo.Business.Data.IAnswerMedia> AnswerMedias
        {
            get;
        }
        
        NHibernate.ICriteria AnswerMediaCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IAnswerMedia> ListAnswerMedias();
        
        bool AnyAnswerMedias();
        
        long CountAnswerMedias();
        
        BelriZo.Business.Data.IAnswerMedia SingleAnswerMedia();

        BelriZo.Business.Data.IAnswerMedia SingleAnswerMedia(System.Guid id);

        BelriZo.Business.Data.IAnswerMedia SingleOrDefaultAnswerMedia(System.Guid id);
        
        BelriZo.Business.Data.IAnswerMedia NewAnswerMedia();
        System.Linq.IQueryable<BelriZo.Business.Data.IArchiveSettings> ArchiveSettings
        {
            get;
        }
        
        NHibernate.ICriteria ArchiveSettingsCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IArchiveSettings> ListArchiveSettings();
        
        bool AnyArchiveSettings();
        
        long CountArchiveSettings();
        
        BelriZo.Business.Data.IArchiveSettings SingleArchiveSettings();

        BelriZo.Business.Data.IArchiveSettings SingleArchiveSettings(System.Guid id);

        BelriZo.Business.Data.IArchiveSettings SingleOrDefaultArchiveSettings(System.Guid id);
        
        BelriZo.Business.Data.IArchiveSettings NewArchiveSettings();
        System.Linq.IQueryable<BelriZo.Business.Data.IAssignedAuditEventType> AssignedAuditEventTypes
        {
            get;
        }
        
        NHibernate.ICriteria AssignedAuditEventTypeCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IAssignedAuditEventType> ListAssignedAuditEventTypes();
        
        bool AnyAssignedAuditEventTypes();
        
        long CountAssignedAuditEventTypes();
        
        BelriZo.Business.Data.IAssignedAuditEventType SingleAssignedAuditEventType();

        BelriZo.Business.Data.IAssignedAuditEventType SingleAssignedAuditEventType(System.Guid id);

        BelriZo.Business.Data.IAssignedAuditEventType SingleOrDefaultAssignedAuditEventType(System.Guid id);
        
        BelriZo.Business.Data.IAssignedAuditEventType NewAssignedAuditEventType();
        System.Linq.IQueryable<BelriZo.Business.Data.IAuditEvent> AuditEvents
        {
            get;
        }
        
        NHibernate.ICriteria AuditEventCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IAuditEvent> ListAuditEvents();
        
        bool AnyAuditEvents();
        
        long CountAuditEvents();
        
        BelriZo.Business.Data.IAuditEvent SingleAuditEvent();

        BelriZo.Business.Data.IAuditEvent SingleAuditEvent(System.Guid id);

        BelriZo.Business.Data.IAuditEvent SingleOrDefaultAuditEvent(System.Guid id);
        
        BelriZo.Business.Data.IAuditEvent NewAuditEvent();
        System.Linq.IQueryable<BelriZo.Business.Data.IAuditSession> AuditSessions
        {
            get;
        }
        
        NHibernate.ICriteria AuditSessionCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IAuditSession> ListAuditSessions();
        
        bool AnyAuditSessions();
        
        long CountAuditSessions();
        
        BelriZo.Business.Data.IAuditSession SingleAuditSession();

        BelriZo.Business.Data.IAuditSession SingleAuditSession(System.Guid id);

        BelriZo.Business.Data.IAuditSession SingleOrDefaultAuditSession(System.Guid id);
        
        BelriZo.Business.Data.IAuditSession NewAuditSession();
        System.Linq.IQueryable<BelriZo.Business.Data.IChallenge> Challenges
        {
            get;
        }
        
        NHibernate.ICriteria ChallengeCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IChallenge> ListChallenges();
        
        bool AnyChallenges();
        
        long CountChallenges();
        
        BelriZo.Business.Data.IChallenge SingleChallenge();

        BelriZo.Business.Data.IChallenge SingleChallenge(System.Guid id);

        BelriZo.Business.Data.IChallenge SingleOrDefaultChallenge(System.Guid id);
        
        BelriZo.Business.Data.IChallenge NewChallenge();
        System.Linq.IQueryable<BelriZo.Business.Data.IChallengePolicy> ChallengePolicies
        {
            get;
        }
        
        NHibernate.ICriteria ChallengePolicyCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IChallengePolicy> ListChallengePolicies();
        
        bool AnyChallengePolicies();
        
        long CountChallengePolicies();
        
        BelriZo.Business.Data.IChallengePolicy SingleChallengePolicy();

        BelriZo.Business.Data.IChallengePolicy SingleChallengePolicy(System.Guid id);

        BelriZo.Business.Data.IChallengePolicy SingleOrDefaultChallengePolicy(System.Guid id);
        
        BelriZo.Business.Data.IChallengePolicy NewChallengePolicy();
        System.Linq.IQueryable<BelriZo.Business.Data.IClientConfig> ClientConfigs
        {
            get;
        }
        
        NHibernate.ICriteria ClientConfigCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IClientConfig> ListClientConfigs();
        
        bool AnyClientConfigs();
        
        long CountClientConfigs();
        
        BelriZo.Business.Data.IClientConfig SingleClientConfig();

        BelriZo.Business.Data.IClientConfig SingleClientConfig(System.Guid id);

        BelriZo.Business.Data.IClientConfig SingleOrDefaultClientConfig(System.Guid id);
        
        BelriZo.Business.Data.IClientConfig NewClientConfig();
        System.Linq.IQueryable<BelriZo.Business.Data.ICommentTrigger> CommentTriggers
        {
            get;
        }
        
        NHibernate.ICriteria CommentTriggerCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.ICommentTrigger> ListCommentTriggers();
        
        bool AnyCommentTriggers();
        
        long CountCommentTriggers();
        
        BelriZo.Business.Data.ICommentTrigger SingleCommentTrigger();

        BelriZo.Business.Data.ICommentTrigger SingleCommentTrigger(System.Guid id);

        BelriZo.Business.Data.ICommentTrigger SingleOrDefaultCommentTrigger(System.Guid id);
        
        BelriZo.Business.Data.ICommentTrigger NewCommentTrigger();
        System.Linq.IQueryable<BelriZo.Business.Data.IConfigRule> ConfigRules
        {
            get;
        }
        
        NHibernate.ICriteria ConfigRuleCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IConfigRule> ListConfigRules();
        
        bool AnyConfigRules();
        
        long CountConfigRules();
        
        BelriZo.Business.Data.IConfigRule SingleConfigRule();

        BelriZo.Business.Data.IConfigRule SingleConfigRule(System.Guid id);

        BelriZo.Business.Data.IConfigRule SingleOrDefaultConfigRule(System.Guid id);
        
        BelriZo.Business.Data.IConfigRule NewConfigRule();
        System.Linq.IQueryable<BelriZo.Business.Data.ICredential> Credentials
        {
            get;
        }
        
        NHibernate.ICriteria CredentialCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.ICredential> ListCredentials();
        
        bool AnyCredentials();
        
        long CountCredentials();
        
        BelriZo.Business.Data.ICredential SingleCredential();

        BelriZo.Business.Data.ICredential SingleCredential(System.Guid id);

        BelriZo.Business.Data.ICredential SingleOrDefaultCredential(System.Guid id);
        
        BelriZo.Business.Data.ICredential NewCredential();
        System.Linq.IQueryable<BelriZo.Business.Data.ICredentialAccessToken> CredentialAccessTokens
        {
            get;
        }
        
        NHibernate.ICriteria CredentialAccessTokenCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.ICredentialAccessToken> ListCredentialAccessTokens();
        
        bool AnyCredentialAccessTokens();
        
        long CountCredentialAccessTokens();
        
        BelriZo.Business.Data.ICredentialAccessToken SingleCredentialAccessToken();

        BelriZo.Business.Data.ICredentialAccessToken SingleCredentialAccessToken(System.Guid id);

        BelriZo.Business.Data.ICredentialAccessToken SingleOrDefaultCredentialAccessToken(System.Guid id);
        
        BelriZo.Business.Data.ICredentialAccessToken NewCredentialAccessToken();
        System.Linq.IQueryable<BelriZo.Business.Data.ICredentialGroup> CredentialGroups
        {
            get;
        }
        
        NHibernate.ICriteria CredentialGroupCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.ICredentialGroup> ListCredentialGroups();
        
        bool AnyCredentialGroups();
        
        long CountCredentialGroups();
        
        BelriZo.Business.Data.ICredentialGroup SingleCredentialGroup();

        BelriZo.Business.Data.ICredentialGroup SingleCredentialGroup(System.Guid id);

        BelriZo.Business.Data.ICredentialGroup SingleOrDefaultCredentialGroup(System.Guid id);
        
        BelriZo.Business.Data.ICredentialGroup NewCredentialGroup();
        System.Linq.IQueryable<BelriZo.Business.Data.ICredentialHost> CredentialHosts
        {
            get;
        }
        
        NHibernate.ICriteria CredentialHostCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.ICredentialHost> ListCredentialHosts();
        
        bool AnyCredentialHosts();
        
        long CountCredentialHosts();
        
        BelriZo.Business.Data.ICredentialHost SingleCredentialHost();

        BelriZo.Business.Data.ICredentialHost SingleCredentialHost(System.Guid id);

        BelriZo.Business.Data.ICredentialHost SingleOrDefaultCredentialHost(System.Guid id);
        
        BelriZo.Business.Data.ICredentialHost NewCredentialHost();
        System.Linq.IQueryable<BelriZo.Business.Data.ICredentialObject> CredentialObjects
        {
            get;
        }
        
        NHibernate.ICriteria CredentialObjectCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.ICredentialObject> ListCredentialObjects();
        
        bool AnyCredentialObjects();
        
        long CountCredentialObjects();
        
        BelriZo.Business.Data.ICredentialObject SingleCredentialObject();

        BelriZo.Business.Data.ICredentialObject SingleCredentialObject(System.Guid id);

        BelriZo.Business.Data.ICredentialObject SingleOrDefaultCredentialObject(System.Guid id);
        
        BelriZo.Business.Data.ICredentialObject NewCredentialObject();
        System.Linq.IQueryable<BelriZo.Business.Data.ICredentialObjectVisibility> CredentialObjectVisibilities
        {
            get;
        }
        
        NHibernate.ICriteria CredentialObjectVisibilityCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.ICredentialObjectVisibility> ListCredentialObjectVisibilities();
        
        bool AnyCredentialObjectVisibilities();
        
        long CountCredentialObjectVisibilities();
        
        BelriZo.Business.Data.ICredentialObjectVisibility SingleCredentialObjectVisibility();

        BelriZo.Business.Data.ICredentialObjectVisibility SingleCredentialObjectVisibility(System.Guid id);

        BelriZo.Business.Data.ICredentialObjectVisibility SingleOrDefaultCredentialObjectVisibility(System.Guid id);
        
        BelriZo.Business.Data.ICredentialObjectVisibility NewCredentialObjectVisibility();
        System.Linq.IQueryable<BelriZo.Business.Data.ICredObjAction> CredObjActions
        {
            get;
        }
        
        NHibernate.ICriteria CredObjActionCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.ICredObjAction> ListCredObjActions();
        
        bool AnyCredObjActions();
        
        long CountCredObjActions();
        
        BelriZo.Business.Data.ICredObjAction SingleCredObjAction();

        BelriZo.Business.Data.ICredObjAction SingleCredObjAction(System.Guid id);

        BelriZo.Business.Data.ICredObjAction SingleOrDefaultCredObjAction(System.Guid id);
        
        BelriZo.Business.Data.ICredObjAction NewCredObjAction();
        System.Linq.IQueryable<BelriZo.Business.Data.ICustomField> CustomFields
        {
            get;
        }
        
        NHibernate.ICriteria CustomFieldCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.ICustomField> ListCustomFields();
        
        bool AnyCustomFields();
        
        long CountCustomFields();
        
        BelriZo.Business.Data.ICustomField SingleCustomField();

        BelriZo.Business.Data.ICustomField SingleCustomField(System.Guid id);

        BelriZo.Business.Data.ICustomField SingleOrDefaultCustomField(System.Guid id);
        
        BelriZo.Business.Data.ICustomField NewCustomField();
        System.Linq.IQueryable<BelriZo.Business.Data.IEmailDetails> EmailDetails
        {
            get;
        }
        
        NHibernate.ICriteria EmailDetailsCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IEmailDetails> ListEmailDetails();
        
        bool AnyEmailDetails();
        
        long CountEmailDetails();
        
        BelriZo.Business.Data.IEmailDetails SingleEmailDetails();

        BelriZo.Business.Data.IEmailDetails SingleEmailDetails(System.Guid id);

        BelriZo.Business.Data.IEmailDetails SingleOrDefaultEmailDetails(System.Guid id);
        
        BelriZo.Business.Data.IEmailDetails NewEmailDetails();
        System.Linq.IQueryable<BelriZo.Business.Data.IEmailSettings> EmailSettings
        {
            get;
        }
        
        NHibernate.ICriteria EmailSettingsCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IEmailSettings> ListEmailSettings();
        
        bool AnyEmailSettings();
        
        long CountEmailSettings();
        
        BelriZo.Business.Data.IEmailSettings SingleEmailSettings();

        BelriZo.Business.Data.IEmailSettings SingleEmailSettings(System.Guid id);

        BelriZo.Business.Data.IEmailSettings SingleOrDefaultEmailSettings(System.Guid id);
        
        BelriZo.Business.Data.IEmailSettings NewEmailSettings();
        System.Linq.IQueryable<BelriZo.Business.Data.IErrorLog> ErrorLogs
        {
            get;
        }
        
        NHibernate.ICriteria ErrorLogCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IErrorLog> ListErrorLogs();
        
        bool AnyErrorLogs();
        
        long CountErrorLogs();
        
        BelriZo.Business.Data.IErrorLog SingleErrorLog();

        BelriZo.Business.Data.IErrorLog SingleErrorLog(System.Guid id);

        BelriZo.Business.Data.IErrorLog SingleOrDefaultErrorLog(System.Guid id);
        
        BelriZo.Business.Data.IErrorLog NewErrorLog();
        System.Linq.IQueryable<BelriZo.Business.Data.IExpectedAnswer> ExpectedAnswers
        {
            get;
        }
        
        NHibernate.ICriteria ExpectedAnswerCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IExpectedAnswer> ListExpectedAnswers();
        
        bool AnyExpectedAnswers();
        
        long CountExpectedAnswers();
        
        BelriZo.Business.Data.IExpectedAnswer SingleExpectedAnswer();

        BelriZo.Business.Data.IExpectedAnswer SingleExpectedAnswer(System.Guid id);

        BelriZo.Business.Data.IExpectedAnswer SingleOrDefaultExpectedAnswer(System.Guid id);
        
        BelriZo.Business.Data.IExpectedAnswer NewExpectedAnswer();
        System.Linq.IQueryable<BelriZo.Business.Data.IFileAttachment> FileAttachments
        {
            get;
        }
        
        NHibernate.ICriteria FileAttachmentCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IFileAttachment> ListFileAttachments();
        
        bool AnyFileAttachments();
        
        long CountFileAttachments();
        
        BelriZo.Business.Data.IFileAttachment SingleFileAttachment();

        BelriZo.Business.Data.IFileAttachment SingleFileAttachment(System.Guid id);

        BelriZo.Business.Data.IFileAttachment SingleOrDefaultFileAttachment(System.Guid id);
        
        BelriZo.Business.Data.IFileAttachment NewFileAttachment();
        System.Linq.IQueryable<BelriZo.Business.Data.IFileAttachmentData> FileAttachmentDatas
        {
            get;
        }
        
        NHibernate.ICriteria FileAttachmentDataCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IFileAttachmentData> ListFileAttachmentDatas();
        
        bool AnyFileAttachmentDatas();
        
        long CountFileAttachmentDatas();
        
        BelriZo.Business.Data.IFileAttachmentData SingleFileAttachmentData();

        BelriZo.Business.Data.IFileAttachmentData SingleFileAttachmentData(System.Guid id);

        BelriZo.Business.Data.IFileAttachmentData SingleOrDefaultFileAttachmentData(System.Guid id);
        
        BelriZo.Business.Data.IFileAttachmentData NewFileAttachmentData();
        System.Linq.IQueryable<BelriZo.Business.Data.IInstall> Installs
        {
            get;
        }
        
        NHibernate.ICriteria InstallCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IInstall> ListInstalls();
        
        bool AnyInstalls();
        
        long CountInstalls();
        
        BelriZo.Business.Data.IInstall SingleInstall();

        BelriZo.Business.Data.IInstall SingleInstall(System.Guid id);

        BelriZo.Business.Data.IInstall SingleOrDefaultInstall(System.Guid id);
        
        BelriZo.Business.Data.IInstall NewInstall();
        System.Linq.IQueryable<BelriZo.Business.Data.IIpFilteringPolicy> IpFilteringPolicies
        {
            get;
        }
        
        NHibernate.ICriteria IpFilteringPolicyCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IIpFilteringPolicy> ListIpFilteringPolicies();
        
        bool AnyIpFilteringPolicies();
        
        long CountIpFilteringPolicies();
        
        BelriZo.Business.Data.IIpFilteringPolicy SingleIpFilteringPolicy();

        BelriZo.Business.Data.IIpFilteringPolicy SingleIpFilteringPolicy(System.Guid id);

        BelriZo.Business.Data.IIpFilteringPolicy SingleOrDefaultIpFilteringPolicy(System.Guid id);
        
        BelriZo.Business.Data.IIpFilteringPolicy NewIpFilteringPolicy();
        System.Linq.IQueryable<BelriZo.Business.Data.ILoggingFilter> LoggingFilters
        {
            get;
        }
        
        NHibernate.ICriteria LoggingFilterCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.ILoggingFilter> ListLoggingFilters();
        
        bool AnyLoggingFilters();
        
        long CountLoggingFilters();
        
        BelriZo.Business.Data.ILoggingFilter SingleLoggingFilter();

        BelriZo.Business.Data.ILoggingFilter SingleLoggingFilter(System.Guid id);

        BelriZo.Business.Data.ILoggingFilter SingleOrDefaultLoggingFilter(System.Guid id);
        
        BelriZo.Business.Data.ILoggingFilter NewLoggingFilter();
        System.Linq.IQueryable<BelriZo.Business.Data.INotification> Notifications
        {
            get;
        }
        
        NHibernate.ICriteria NotificationCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.INotification> ListNotifications();
        
        bool AnyNotifications();
        
        long CountNotifications();
        
        BelriZo.Business.Data.INotification SingleNotification();

        BelriZo.Business.Data.INotification SingleNotification(System.Guid id);

        BelriZo.Business.Data.INotification SingleOrDefaultNotification(System.Guid id);
        
        BelriZo.Business.Data.INotification NewNotification();
        System.Linq.IQueryable<BelriZo.Business.Data.INotificationTrigger> NotificationTriggers
        {
            get;
        }
        
        NHibernate.ICriteria NotificationTriggerCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.INotificationTrigger> ListNotificationTriggers();
        
        bool AnyNotificationTriggers();
        
        long CountNotificationTriggers();
        
        BelriZo.Business.Data.INotificationTrigger SingleNotificationTrigger();

        BelriZo.Business.Data.INotificationTrigger SingleNotificationTrigger(System.Guid id);

        BelriZo.Business.Data.INotificationTrigger SingleOrDefaultNotificationTrigger(System.Guid id);
        
        BelriZo.Business.Data.INotificationTrigger NewNotificationTrigger();
        System.Linq.IQueryable<BelriZo.Business.Data.INotifyAction> NotifyActions
        {
            get;
        }
        
        NHibernate.ICriteria NotifyActionCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.INotifyAction> ListNotifyActions();
        
        bool AnyNotifyActions();
        
        long CountNotifyActions();
        
        BelriZo.Business.Data.INotifyAction SingleNotifyAction();

        BelriZo.Business.Data.INotifyAction SingleNotifyAction(System.Guid id);

        BelriZo.Business.Data.INotifyAction SingleOrDefaultNotifyAction(System.Guid id);
        
        BelriZo.Business.Data.INotifyAction NewNotifyAction();
        System.Linq.IQueryable<BelriZo.Business.Data.IPasswordProfile> PasswordProfiles
        {
            get;
        }
        
        NHibernate.ICriteria PasswordProfileCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IPasswordProfile> ListPasswordProfiles();
        
        bool AnyPasswordProfiles();
        
        long CountPasswordProfiles();
        
        BelriZo.Business.Data.IPasswordProfile SinglePasswordProfile();

        BelriZo.Business.Data.IPasswordProfile SinglePasswordProfile(System.Guid id);

        BelriZo.Business.Data.IPasswordProfile SingleOrDefaultPasswordProfile(System.Guid id);
        
        BelriZo.Business.Data.IPasswordProfile NewPasswordProfile();
        System.Linq.IQueryable<BelriZo.Business.Data.IPermissionSet> PermissionSets
        {
            get;
        }
        
        NHibernate.ICriteria PermissionSetCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IPermissionSet> ListPermissionSets();
        
        bool AnyPermissionSets();
        
        long CountPermissionSets();
        
        BelriZo.Business.Data.IPermissionSet SinglePermissionSet();

        BelriZo.Business.Data.IPermissionSet SinglePermissionSet(System.Guid id);

        BelriZo.Business.Data.IPermissionSet SingleOrDefaultPermissionSet(System.Guid id);
        
        BelriZo.Business.Data.IPermissionSet NewPermissionSet();
        System.Linq.IQueryable<BelriZo.Business.Data.IProxyData> ProxyDatas
        {
            get;
        }
        
        NHibernate.ICriteria ProxyDataCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IProxyData> ListProxyDatas();
        
        bool AnyProxyDatas();
        
        long CountProxyDatas();
        
        BelriZo.Business.Data.IProxyData SingleProxyData();

        BelriZo.Business.Data.IProxyData SingleProxyData(System.Guid id);

        BelriZo.Business.Data.IProxyData SingleOrDefaultProxyData(System.Guid id);
        
        BelriZo.Business.Data.IProxyData NewProxyData();
        System.Linq.IQueryable<BelriZo.Business.Data.IProxyPostUrl> ProxyPostUrls
        {
            get;
        }
        
        NHibernate.ICriteria ProxyPostUrlCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IProxyPostUrl> ListProxyPostUrls();
        
        bool AnyProxyPostUrls();
        
        long CountProxyPostUrls();
        
        BelriZo.Business.Data.IProxyPostUrl SingleProxyPostUrl();

        BelriZo.Business.Data.IProxyPostUrl SingleProxyPostUrl(System.Guid id);

        BelriZo.Business.Data.IProxyPostUrl SingleOrDefaultProxyPostUrl(System.Guid id);
        
        BelriZo.Business.Data.IProxyPostUrl NewProxyPostUrl();
        System.Linq.IQueryable<BelriZo.Business.Data.IProxyRedirectUrl> ProxyRedirectUrls
        {
            get;
        }
        
        NHibernate.ICriteria ProxyRedirectUrlCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IProxyRedirectUrl> ListProxyRedirectUrls();
        
        bool AnyProxyRedirectUrls();
        
        long CountProxyRedirectUrls();
        
        BelriZo.Business.Data.IProxyRedirectUrl SingleProxyRedirectUrl();

        BelriZo.Business.Data.IProxyRedirectUrl SingleProxyRedirectUrl(System.Guid id);

        BelriZo.Business.Data.IProxyRedirectUrl SingleOrDefaultProxyRedirectUrl(System.Guid id);
        
        BelriZo.Business.Data.IProxyRedirectUrl NewProxyRedirectUrl();
        System.Linq.IQueryable<BelriZo.Business.Data.IProxyRootCertificate> ProxyRootCertificates
        {
            get;
        }
        
        NHibernate.ICriteria ProxyRootCertificateCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IProxyRootCertificate> ListProxyRootCertificates();
        
        bool AnyProxyRootCertificates();
        
        long CountProxyRootCertificates();
        
        BelriZo.Business.Data.IProxyRootCertificate SingleProxyRootCertificate();

        BelriZo.Business.Data.IProxyRootCertificate SingleProxyRootCertificate(System.Guid id);

        BelriZo.Business.Data.IProxyRootCertificate SingleOrDefaultProxyRootCertificate(System.Guid id);
        
        BelriZo.Business.Data.IProxyRootCertificate NewProxyRootCertificate();
        System.Linq.IQueryable<BelriZo.Business.Data.IProxySessionRecord> ProxySessionRecords
        {
            get;
        }
        
        NHibernate.ICriteria ProxySessionRecordCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IProxySessionRecord> ListProxySessionRecords();
        
        bool AnyProxySessionRecords();
        
        long CountProxySessionRecords();
        
        BelriZo.Business.Data.IProxySessionRecord SingleProxySessionRecord();

        BelriZo.Business.Data.IProxySessionRecord SingleProxySessionRecord(System.Guid id);

        BelriZo.Business.Data.IProxySessionRecord SingleOrDefaultProxySessionRecord(System.Guid id);
        
        BelriZo.Business.Data.IProxySessionRecord NewProxySessionRecord();
        System.Linq.IQueryable<BelriZo.Business.Data.IQuestion> Questions
        {
            get;
        }
        
        NHibernate.ICriteria QuestionCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IQuestion> ListQuestions();
        
        bool AnyQuestions();
        
        long CountQuestions();
        
        BelriZo.Business.Data.IQuestion SingleQuestion();

        BelriZo.Business.Data.IQuestion SingleQuestion(System.Guid id);

        BelriZo.Business.Data.IQuestion SingleOrDefaultQuestion(System.Guid id);
        
        BelriZo.Business.Data.IQuestion NewQuestion();
        System.Linq.IQueryable<BelriZo.Business.Data.IRdpTargetThumbprint> RdpTargetThumbprints
        {
            get;
        }
        
        NHibernate.ICriteria RdpTargetThumbprintCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IRdpTargetThumbprint> ListRdpTargetThumbprints();
        
        bool AnyRdpTargetThumbprints();
        
        long CountRdpTargetThumbprints();
        
        BelriZo.Business.Data.IRdpTargetThumbprint SingleRdpTargetThumbprint();

        BelriZo.Business.Data.IRdpTargetThumbprint SingleRdpTargetThumbprint(System.Guid id);

        BelriZo.Business.Data.IRdpTargetThumbprint SingleOrDefaultRdpTargetThumbprint(System.Guid id);
        
        BelriZo.Business.Data.IRdpTargetThumbprint NewRdpTargetThumbprint();
        System.Linq.IQueryable<BelriZo.Business.Data.IRequireComment> RequireComments
        {
            get;
        }
        
        NHibernate.ICriteria RequireCommentCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IRequireComment> ListRequireComments();
        
        bool AnyRequireComments();
        
        long CountRequireComments();
        
        BelriZo.Business.Data.IRequireComment SingleRequireComment();

        BelriZo.Business.Data.IRequireComment SingleRequireComment(System.Guid id);

        BelriZo.Business.Data.IRequireComment SingleOrDefaultRequireComment(System.Guid id);
        
        BelriZo.Business.Data.IRequireComment NewRequireComment();
        System.Linq.IQueryable<BelriZo.Business.Data.IResetData> ResetDatas
        {
            get;
        }
        
        NHibernate.ICriteria ResetDataCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IResetData> ListResetDatas();
        
        bool AnyResetDatas();
        
        long CountResetDatas();
        
        BelriZo.Business.Data.IResetData SingleResetData();

        BelriZo.Business.Data.IResetData SingleResetData(System.Guid id);

        BelriZo.Business.Data.IResetData SingleOrDefaultResetData(System.Guid id);
        
        BelriZo.Business.Data.IResetData NewResetData();
        System.Linq.IQueryable<BelriZo.Business.Data.IResetUser> ResetUsers
        {
            get;
        }
        
        NHibernate.ICriteria ResetUserCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IResetUser> ListResetUsers();
        
        bool AnyResetUsers();
        
        long CountResetUsers();
        
        BelriZo.Business.Data.IResetUser SingleResetUser();

        BelriZo.Business.Data.IResetUser SingleResetUser(System.Guid id);

        BelriZo.Business.Data.IResetUser SingleOrDefaultResetUser(System.Guid id);
        
        BelriZo.Business.Data.IResetUser NewResetUser();
        System.Linq.IQueryable<BelriZo.Business.Data.ISetting> Settings
        {
            get;
        }
        
        NHibernate.ICriteria SettingCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.ISetting> ListSettings();
        
        bool AnySettings();
        
        long CountSettings();
        
        BelriZo.Business.Data.ISetting SingleSetting();

        BelriZo.Business.Data.ISetting SingleSetting(System.Guid id);

        BelriZo.Business.Data.ISetting SingleOrDefaultSetting(System.Guid id);
        
        BelriZo.Business.Data.ISetting NewSetting();
        System.Linq.IQueryable<BelriZo.Business.Data.ISmtpConfig> SmtpConfigs
        {
            get;
        }
        
        NHibernate.ICriteria SmtpConfigCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.ISmtpConfig> ListSmtpConfigs();
        
        bool AnySmtpConfigs();
        
        long CountSmtpConfigs();
        
        BelriZo.Business.Data.ISmtpConfig SingleSmtpConfig();

        BelriZo.Business.Data.ISmtpConfig SingleSmtpConfig(System.Guid id);

        BelriZo.Business.Data.ISmtpConfig SingleOrDefaultSmtpConfig(System.Guid id);
        
        BelriZo.Business.Data.ISmtpConfig NewSmtpConfig();
        System.Linq.IQueryable<BelriZo.Business.Data.ISshServerKeyHash> SshServerKeyHashes
        {
            get;
        }
        
        NHibernate.ICriteria SshServerKeyHashCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.ISshServerKeyHash> ListSshServerKeyHashes();
        
        bool AnySshServerKeyHashes();
        
        long CountSshServerKeyHashes();
        
        BelriZo.Business.Data.ISshServerKeyHash SingleSshServerKeyHash();

        BelriZo.Business.Data.ISshServerKeyHash SingleSshServerKeyHash(System.Guid id);

        BelriZo.Business.Data.ISshServerKeyHash SingleOrDefaultSshServerKeyHash(System.Guid id);
        
        BelriZo.Business.Data.ISshServerKeyHash NewSshServerKeyHash();
        System.Linq.IQueryable<BelriZo.Business.Data.ISysLog> SysLogs
        {
            get;
        }
        
        NHibernate.ICriteria SysLogCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.ISysLog> ListSysLogs();
        
        bool AnySysLogs();
        
        long CountSysLogs();
        
        BelriZo.Business.Data.ISysLog SingleSysLog();

        BelriZo.Business.Data.ISysLog SingleSysLog(System.Guid id);

        BelriZo.Business.Data.ISysLog SingleOrDefaultSysLog(System.Guid id);
        
        BelriZo.Business.Data.ISysLog NewSysLog();
        System.Linq.IQueryable<BelriZo.Business.Data.ITag> Tags
        {
            get;
        }
        
        NHibernate.ICriteria TagCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.ITag> ListTags();
        
        bool AnyTags();
        
        long CountTags();
        
        BelriZo.Business.Data.ITag SingleTag();

        BelriZo.Business.Data.ITag SingleTag(System.Guid id);

        BelriZo.Business.Data.ITag SingleOrDefaultTag(System.Guid id);
        
        BelriZo.Business.Data.ITag NewTag();
        System.Linq.IQueryable<BelriZo.Business.Data.IUserPreferences> UserPreferences
        {
            get;
        }
        
        NHibernate.ICriteria UserPreferencesCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IUserPreferences> ListUserPreferences();
        
        bool AnyUserPreferences();
        
        long CountUserPreferences();
        
        BelriZo.Business.Data.IUserPreferences SingleUserPreferences();

        BelriZo.Business.Data.IUserPreferences SingleUserPreferences(System.Guid id);

        BelriZo.Business.Data.IUserPreferences SingleOrDefaultUserPreferences(System.Guid id);
        
        BelriZo.Business.Data.IUserPreferences NewUserPreferences();
        System.Linq.IQueryable<BelriZo.Business.Data.IVersionNumber> VersionNumbers
        {
            get;
        }
        
        NHibernate.ICriteria VersionNumberCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IVersionNumber> ListVersionNumbers();
        
        bool AnyVersionNumbers();
        
        long CountVersionNumbers();
        
        BelriZo.Business.Data.IVersionNumber SingleVersionNumber();

        BelriZo.Business.Data.IVersionNumber SingleVersionNumber(System.Guid id);

        BelriZo.Business.Data.IVersionNumber SingleOrDefaultVersionNumber(System.Guid id);
        
        BelriZo.Business.Data.IVersionNumber NewVersionNumber();
        System.Linq.IQueryable<BelriZo.Business.Data.IUser> Users
        {
            get;
        }
        
        NHibernate.ICriteria UserCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IUser> ListUsers();
        
        bool AnyUsers();
        
        long CountUsers();
        
        BelriZo.Business.Data.IUser SingleUser();

        BelriZo.Business.Data.IUser SingleUser(System.Guid id);

        BelriZo.Business.Data.IUser SingleOrDefaultUser(System.Guid id);
        
        BelriZo.Business.Data.IUser NewUser();
        System.Linq.IQueryable<BelriZo.Business.Data.IRole> Roles
        {
            get;
        }
        
        NHibernate.ICriteria RoleCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IRole> ListRoles();
        
        bool AnyRoles();
        
        long CountRoles();
        
        BelriZo.Business.Data.IRole SingleRole();

        BelriZo.Business.Data.IRole SingleRole(System.Guid id);

        BelriZo.Business.Data.IRole SingleOrDefaultRole(System.Guid id);
        
        BelriZo.Business.Data.IRole NewRole();
        System.Linq.IQueryable<BelriZo.Business.Data.IUserPolicy> UserPolicies
        {
            get;
        }
        
        NHibernate.ICriteria UserPolicyCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IUserPolicy> ListUserPolicies();
        
        bool AnyUserPolicies();
        
        long CountUserPolicies();
        
        BelriZo.Business.Data.IUserPolicy SingleUserPolicy();

        BelriZo.Business.Data.IUserPolicy SingleUserPolicy(System.Guid id);

        BelriZo.Business.Data.IUserPolicy SingleOrDefaultUserPolicy(System.Guid id);
        
        BelriZo.Business.Data.IUserPolicy NewUserPolicy();
        System.Linq.IQueryable<BelriZo.Business.Data.IUserOptions> UserOptions
        {
            get;
        }
        
        NHibernate.ICriteria UserOptionsCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IUserOptions> ListUserOptions();
        
        bool AnyUserOptions();
        
        long CountUserOptions();
        
        BelriZo.Business.Data.IUserOptions SingleUserOptions();

        BelriZo.Business.Data.IUserOptions SingleUserOptions(System.Guid id);

        BelriZo.Business.Data.IUserOptions SingleOrDefaultUserOptions(System.Guid id);
        
        BelriZo.Business.Data.IUserOptions NewUserOptions();
        System.Linq.IQueryable<BelriZo.Business.Data.IUserDirectory> UserDirectories
        {
            get;
        }
        
        NHibernate.ICriteria UserDirectoryCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IUserDirectory> ListUserDirectories();
        
        bool AnyUserDirectories();
        
        long CountUserDirectories();
        
        BelriZo.Business.Data.IUserDirectory SingleUserDirectory();

        BelriZo.Business.Data.IUserDirectory SingleUserDirectory(System.Guid id);

        BelriZo.Business.Data.IUserDirectory SingleOrDefaultUserDirectory(System.Guid id);
        
        BelriZo.Business.Data.IUserDirectory NewUserDirectory();
        System.Linq.IQueryable<BelriZo.Business.Data.IVirtualDirectory> VirtualDirectories
        {
            get;
        }
        
        NHibernate.ICriteria VirtualDirectoryCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IVirtualDirectory> ListVirtualDirectories();
        
        bool AnyVirtualDirectories();
        
        long CountVirtualDirectories();
        
        BelriZo.Business.Data.IVirtualDirectory SingleVirtualDirectory();

        BelriZo.Business.Data.IVirtualDirectory SingleVirtualDirectory(System.Guid id);

        BelriZo.Business.Data.IVirtualDirectory SingleOrDefaultVirtualDirectory(System.Guid id);
        
        BelriZo.Business.Data.IVirtualDirectory NewVirtualDirectory();
        System.Linq.IQueryable<BelriZo.Business.Data.IVirtualFile> VirtualFilves
        {
            get;
        }
        
        NHibernate.ICriteria VirtualFileCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IVirtualFile> ListVirtualFilves();
        
        bool AnyVirtualFilves();
        
        long CountVirtualFilves();
        
        BelriZo.Business.Data.IVirtualFile SingleVirtualFile();

        BelriZo.Business.Data.IVirtualFile SingleVirtualFile(System.Guid id);

        BelriZo.Business.Data.IVirtualFile SingleOrDefaultVirtualFile(System.Guid id);
        
        BelriZo.Business.Data.IVirtualFile NewVirtualFile();
        System.Linq.IQueryable<BelriZo.Business.Data.IVirtualFileData> VirtualFileDatves
        {
            get;
        }
        
        NHibernate.ICriteria VirtualFileDataCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IVirtualFileData> ListVirtualFileDatves();
        
        bool AnyVirtualFileDatves();
        
        long CountVirtualFileDatves();
        
        BelriZo.Business.Data.IVirtualFileData SingleVirtualFileData();

        BelriZo.Business.Data.IVirtualFileData SingleVirtualFileData(System.Guid id);

        BelriZo.Business.Data.IVirtualFileData SingleOrDefaultVirtualFileData(System.Guid id);
        
        BelriZo.Business.Data.IVirtualFileData NewVirtualFileData();
        System.Linq.IQueryable<BelriZo.Business.Data.IVirtualFileMetadata> VirtualFileMetadatves
        {
            get;
        }
        
        NHibernate.ICriteria VirtualFileMetadataCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IVirtualFileMetadata> ListVirtualFileMetadatves();
        
        bool AnyVirtualFileMetadatves();
        
        long CountVirtualFileMetadatves();
        
        BelriZo.Business.Data.IVirtualFileMetadata SingleVirtualFileMetadata();

        BelriZo.Business.Data.IVirtualFileMetadata SingleVirtualFileMetadata(System.Guid id);

        BelriZo.Business.Data.IVirtualFileMetadata SingleOrDefaultVirtualFileMetadata(System.Guid id);
        
        BelriZo.Business.Data.IVirtualFileMetadata NewVirtualFileMetadata();
        System.Linq.IQueryable<BelriZo.Business.Data.ITaskActionConfiguration> TaskActionConfigurations
        {
            get;
        }
        
        NHibernate.ICriteria TaskActionConfigurationCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.ITaskActionConfiguration> ListTaskActionConfigurations();
        
        bool AnyTaskActionConfigurations();
        
        long CountTaskActionConfigurations();
        
        BelriZo.Business.Data.ITaskActionConfiguration SingleTaskActionConfiguration();

        BelriZo.Business.Data.ITaskActionConfiguration SingleTaskActionConfiguration(System.Guid id);

        BelriZo.Business.Data.ITaskActionConfiguration SingleOrDefaultTaskActionConfiguration(System.Guid id);
        
        BelriZo.Business.Data.ITaskActionConfiguration NewTaskActionConfiguration();
        System.Linq.IQueryable<BelriZo.Business.Data.ITaskConfiguration> TaskConfigurations
        {
            get;
        }
        
        NHibernate.ICriteria TaskConfigurationCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.ITaskConfiguration> ListTaskConfigurations();
        
        bool AnyTaskConfigurations();
        
        long CountTaskConfigurations();
        
        BelriZo.Business.Data.ITaskConfiguration SingleTaskConfiguration();

        BelriZo.Business.Data.ITaskConfiguration SingleTaskConfiguration(System.Guid id);

        BelriZo.Business.Data.ITaskConfiguration SingleOrDefaultTaskConfiguration(System.Guid id);
        
        BelriZo.Business.Data.ITaskConfiguration NewTaskConfiguration();
        System.Linq.IQueryable<BelriZo.Business.Data.ITaskExecutionLock> TaskExecutionLocks
        {
            get;
        }
        
        NHibernate.ICriteria TaskExecutionLockCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.ITaskExecutionLock> ListTaskExecutionLocks();
        
        bool AnyTaskExecutionLocks();
        
        long CountTaskExecutionLocks();
        
        BelriZo.Business.Data.ITaskExecutionLock SingleTaskExecutionLock();

        BelriZo.Business.Data.ITaskExecutionLock SingleTaskExecutionLock(System.Guid id);

        BelriZo.Business.Data.ITaskExecutionLock SingleOrDefaultTaskExecutionLock(System.Guid id);
        
        BelriZo.Business.Data.ITaskExecutionLock NewTaskExecutionLock();
        System.Linq.IQueryable<BelriZo.Business.Data.ITaskExecutionLog> TaskExecutionLogs
        {
            get;
        }
        
        NHibernate.ICriteria TaskExecutionLogCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.ITaskExecutionLog> ListTaskExecutionLogs();
        
        bool AnyTaskExecutionLogs();
        
        long CountTaskExecutionLogs();
        
        BelriZo.Business.Data.ITaskExecutionLog SingleTaskExecutionLog();

        BelriZo.Business.Data.ITaskExecutionLog SingleTaskExecutionLog(System.Guid id);

        BelriZo.Business.Data.ITaskExecutionLog SingleOrDefaultTaskExecutionLog(System.Guid id);
        
        BelriZo.Business.Data.ITaskExecutionLog NewTaskExecutionLog();
        System.Linq.IQueryable<BelriZo.Business.Data.ITemplate> Templates
        {
            get;
        }
        
        NHibernate.ICriteria TemplateCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.ITemplate> ListTemplates();
        
        bool AnyTemplates();
        
        long CountTemplates();
        
        BelriZo.Business.Data.ITemplate SingleTemplate();

        BelriZo.Business.Data.ITemplate SingleTemplate(System.Guid id);

        BelriZo.Business.Data.ITemplate SingleOrDefaultTemplate(System.Guid id);
        
        BelriZo.Business.Data.ITemplate NewTemplate();
        System.Linq.IQueryable<BelriZo.Business.Data.ITemplateContent> TemplateContents
        {
            get;
        }
        
        NHibernate.ICriteria TemplateContentCriteriaQuery();
        
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.ITemplateContent> ListTemplateContents();
        
        bool AnyTemplateContents();
        
        long CountTemplateContents();
        
        BelriZo.Business.Data.ITemplateContent SingleTemplateContent();

        BelriZo.Business.Data.ITemplateContent SingleTemplateContent(System.Guid id);

        BelriZo.Business.Data.ITemplateContent SingleOrDefaultTemplateContent(System.Guid id);
        
        BelriZo.Business.Data.ITemplateContent NewTemplateContent();
    }
}
