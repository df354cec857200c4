/*
 * Declares one combined read contract that joins the business model reader with the identity,
 * virtual file system, processing and templating readers, so a caller can take a single reader for
 * all of them. Most business entities get the same five members: a lookup by Guid, the revision
 * numbers stored for that id, the entity as it stood at one revision, and two NHibernate Envers
 * audit queries, one spanning revisions and one fixed to a single revision. Revision numbers from
 * any GetXRevisions list are the values to pass to the at-revision members and to the revision
 * metadata methods at the top. Members marked new re-declare members the base interfaces also
 * carry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pleasant.DependencyInjection;
using BeltaTor.Model;
using Pleasant.Licensing.Data;
using Pleasant.Processing.Model;
using Pleasant.Templating;
using BelriZo.Business.Data;
using NHibernate.Envers.Query;
using MelveTec.Typed;
using Pleasant.Net.Mail;
using Pleasant.Processing;
using Pleasant.Processing.Database;
using Pleasant.Licensing;
using Pleasant.Activation;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// The base list names ten interfaces, and identity, virtual file system, processing and
    /// templating each appear twice, once as a Base interface and once as a full one. An
    /// implementing class must supply every member of all ten. One public method can satisfy
    /// members with matching signatures in several of them.
    /// </summary>
    [Injectable(InjectableCardinality.Infinity)]
    public interface IBelriZoModelReader : IReader, BelriZo.Business.Data.IBelriZoModelReaderBase, BeltaTor.Model.IIdentityModelReaderBase, Pleasant.VirtualFileSystem.IVirtualFileSystemModelReaderBase, Pleasant.Processing.Database.IProcessingModelReaderBase, Pleasant.Templating.ITemplatingModelReaderBase, BeltaTor.Model.IIdentityModelReader, Pleasant.VirtualFileSystem.IVirtualFileSystemModelReader, Pleasant.Processing.Database.IProcessingModelReader, Pleasant.Templating.ITemplatingModelReader
    {
        /// <summary>
        /// Maps a revision number to its timestamp as a DateTimeOffset, keeping the offset. The
        /// number should come from one of the GetXRevisions lists below, or from a row returned by
        /// an audit query.
        /// </summary>
        new DateTimeOffset GetRevisionDate(long revisionNumber);
        /// <summary>
        /// Returns the revision record for one number. Use it when more than the timestamp from
        /// GetRevisionDate is needed.
        /// </summary>
        new IRevisionHistory GetRevisionEntity(long revisionNumber);
        /// <summary>
        /// Batch form of GetRevisionEntity that looks up a whole revision list in one call. The
        /// result is keyed by revision number, so a number repeated in the input can appear at most
        /// once as a key. Read results by key rather than by input position.
        /// </summary>
        new IDictionary<long, IRevisionHistory> GetRevisionEntities(IEnumerable<long> revisionNumbers);

        /// <summary>
        /// Lookup member of the per-entity pattern: it returns the entity for one Guid. The four
        /// members that follow it read the same entity's audit history.
        /// </summary>
        IAccessRow AccessRowProxy(Guid id);
        /// <summary>
        /// Lists the revision numbers held for one id as longs. Each value can be passed back,
        /// together with the same id, to SingleAccessRowAtRevision.
        /// </summary>
        IEnumerable<long> GetAccessRowRevisions(Guid id);
        /// <summary>
        /// Returns the row's state at one revision. For example, take r from
        /// GetAccessRowRevisions(id) and call SingleAccessRowAtRevision(id, r); the id and the
        /// revision must both be given because revision numbers are shared across entities.
        /// </summary>
        IAccessRow SingleAccessRowAtRevision(Guid id, long revision);
        /// <summary>
        /// Returns an Envers IAuditQuery that has not run yet. The caller adds criteria, ordering
        /// or paging, then executes it. The entitiesOnly and includeDeleted flags are fixed when
        /// the query is created and cannot be changed through this signature afterwards.
        /// </summary>
        IAuditQuery QueryRevisionsOfAccessRows(bool entitiesOnly, bool includeDeleted);
        /// <summary>
        /// Takes a single revision number instead of spanning revisions, and has only the
        /// includeUnchanged switch with no deleted-entity flag. Like the query above, the result is
        /// an unexecuted IAuditQuery the caller refines and runs.
        /// </summary>
        IAuditQuery QueryAccessRowsAtRevision(long revision, bool includeUnchanged);
        /// <summary>
        /// AnswerMedia has only a lookup here, with no revision list, snapshot or audit query. The
        /// same holds for AssignedAuditEventType, AuditEvent, AuditSession, Challenge,
        /// ChallengePolicy, CredentialAccessToken, ExpectedAnswer, FileAttachmentData,
        /// NotifyAction, Question, ResetData, ResetUser and UserPreferences. Their history cannot
        /// be read through these declarations.
        /// </summary>
        IAnswerMedia AnswerMediaProxy(Guid id);
        IArchiveSettings ArchiveSettingsProxy(Guid id);
        IEnumerable<long> GetArchiveSettingsRevisions(Guid id);
        IArchiveSettings SingleArchiveSettingsAtRevision(Guid id, long revision);
        IAuditQuery QueryRevisionsOfArchiveSettings(bool entitiesOnly, bool includeDeleted);
        IAuditQuery QueryArchiveSettingsAtRevision(long revision, bool includeUnchanged);
        IAssignedAuditEventType AssignedAuditEventTypeProxy(Guid id);
        IAuditEvent AuditEventProxy(Guid id);
        IAuditSession AuditSessionProxy(Guid id);
        IChallenge ChallengeProxy(Guid id);
        IChallengePolicy ChallengePolicyProxy(Guid id);
        IClientConfig ClientConfigProxy(Guid id);
        IEnumerable<long> GetClientConfigRevisions(Guid id);
        IClientConfig SingleClientConfigAtRevision(Guid id, long revision);
        IAuditQuery QueryRevisionsOfClientConfigs(bool entitiesOnly, bool includeDeleted);
        IAuditQuery QueryClientConfigsAtRevision(long revision, bool includeUnchanged);
        ICommentTrigger CommentTriggerProxy(Guid id);
        IEnumerable<long> GetCommentTriggerRevisions(Guid id);
        ICommentTrigger SingleCommentTriggerAtRevision(Guid id, long revision);
        IAuditQuery QueryRevisionsOfCommentTriggers(bool entitiesOnly, bool includeDeleted);
        IAuditQuery QueryCommentTriggersAtRevision(long revision, bool includeUnchanged);
        /// <summary>
        /// Same five-member pattern as AccessRow. Any new audited entity added to this interface
        /// needs all five members, and every implementation must supply them.
        /// </summary>
        IConfigRule ConfigRuleProxy(Guid id);
        IEnumerable<long> GetConfigRuleRevisions(Guid id);
        IConfigRule SingleConfigRuleAtRevision(Guid id, long revision);
        IAuditQuery QueryRevisionsOfConfigRules(bool entitiesOnly, bool includeDeleted);
        IAuditQuery QueryConfigRulesAtRevision(long revision, bool includeUnchanged);
        ICredential CredentialProxy(Guid id);
        IEnumerable<long> GetCredentialRevisions(Guid id);
        ICredential SingleCredentialAtRevision(Guid id, long revision);
        IAuditQuery QueryRevisionsOfCredentials(bool entitiesOnly, bool includeDeleted);
        IAuditQuery QueryCredentialsAtRevision(long revision, bool includeUnchanged);
        ICredentialAccessToken CredentialAccessTokenProxy(Guid id);
        ICredentialGroup CredentialGroupProxy(Guid id);
        IEnumerable<long> GetCredentialGroupRevisions(Guid id);
        ICredentialGroup SingleCredentialGroupAtRevision(Guid id, long revision);
        IAuditQuery QueryRevisionsOfCredentialGroups(bool entitiesOnly, bool includeDeleted);
        IAuditQuery QueryCredentialGroupsAtRevision(long revision, bool includeUnchanged);
        ICredentialHost CredentialHostProxy(Guid id);
        IEnumerable<long> GetCredentialHostRevisions(Guid id);
        ICredentialHost SingleCredentialHostAtRevision(Guid id, long revision);
        IAuditQuery QueryRevisionsOfCredentialHosts(bool entitiesOnly, bool includeDeleted);
        IAuditQuery QueryCredentialHostsAtRevision(long revision, bool includeUnchanged);
        ICredentialObject CredentialObjectProxy(Guid id);
        IEnumerable<long> GetCredentialObjectRevisions(Guid id);
        ICredentialObject SingleCredentialObjectAtRevision(Guid id, long revision);
        IAuditQuery QueryRevisionsOfCredentialObjects(bool entitiesOnly, bool includeDeleted);
        IAuditQuery QueryCredentialObjectsAtRevision(long revision, bool includeUnchanged);
        ICredentialObjectVisibility CredentialObjectVisibilityProxy(Guid id);
        IEnumerable<long> GetCredentialObjectVisibilityRevisions(Guid id);
        ICredentialObjectVisibility SingleCredentialObjectVisibilityAtRevision(Guid id, long revision);
        /// <summary>
        /// Plural forms in the query names are irregular: Visibilities, Policies, Hashes and Datas
        /// appear, while EmailDetails and EmailSettings keep one form for both. Implementations and
        /// callers must use each name exactly as declared.
        /// </summary>
        IAuditQuery QueryRevisionsOfCredentialObjectVisibilities(bool entitiesOnly, bool includeDeleted);
        IAuditQuery QueryCredentialObjectVisibilitiesAtRevision(long revision, bool includeUnchanged);
        ICredObjAction CredObjActionProxy(Guid id);
        IEnumerable<long> GetCredObjActionRevisions(Guid id);
        ICredObjAction SingleCredObjActionAtRevision(Guid id, long revision);
        IAuditQuery QueryRevisionsOfCredObjActions(bool entitiesOnly, bool includeDeleted);
        IAuditQuery QueryCredObjActionsAtRevision(long revision, bool includeUnchanged);
        ICustomField CustomFieldProxy(Guid id);
        IEnumerable<long> GetCustomFieldRevisions(Guid id);
        ICustomField SingleCustomFieldAtRevision(Guid id, long revision);
        IAuditQuery QueryRevisionsOfCustomFields(bool entitiesOnly, bool includeDeleted);
        IAuditQuery QueryCustomFieldsAtRevision(long revision, bool includeUnchanged);
        IEmailDetails EmailDetailsProxy(Guid id);
        IEnumerable<long> GetEmailDetailsRevisions(Guid id);
        IEmailDetails SingleEmailDetailsAtRevision(Guid id, long revision);
        IAuditQuery QueryRevisionsOfEmailDetails(bool entitiesOnly, bool includeDeleted);
        IAuditQuery QueryEmailDetailsAtRevision(long revision, bool includeUnchanged);
        IEmailSettings EmailSettingsProxy(Guid id);
        IEnumerable<long> GetEmailSettingsRevisions(Guid id);
        IEmailSettings SingleEmailSettingsAtRevision(Guid id, long revision);
        IAuditQuery QueryRevisionsOfEmailSettings(bool entitiesOnly, bool includeDeleted);
        IAuditQuery QueryEmailSettingsAtRevision(long revision, bool includeUnchanged);
        IErrorLog ErrorLogProxy(Guid id);
        IEnumerable<long> GetErrorLogRevisions(Guid id);
        IErrorLog SingleErrorLogAtRevision(Guid id, long revision);
        IAuditQuery QueryRevisionsOfErrorLogs(bool entitiesOnly, bool includeDeleted);
        IAuditQuery QueryErrorLogsAtRevision(long revision, bool includeUnchanged);
        IExpectedAnswer ExpectedAnswerProxy(Guid id);
        IFileAttachment FileAttachmentProxy(Guid id);
        IEnumerable<long> GetFileAttachmentRevisions(Guid id);
        IFileAttachment SingleFileAttachmentAtRevision(Guid id, long revision);
        IAuditQuery QueryRevisionsOfFileAttachments(bool entitiesOnly, bool includeDeleted);
        IAuditQuery QueryFileAttachmentsAtRevision(long revision, bool includeUnchanged);
        /// <summary>
        /// Declared right after FileAttachment but, unlike it, has only a lookup. Revision data for
        /// this pair is reachable through the FileAttachment members alone.
        /// </summary>
        IFileAttachmentData FileAttachmentDataProxy(Guid id);
        IInstall InstallProxy(Guid id);
        IEnumerable<long> GetInstallRevisions(Guid id);
        IInstall SingleInstallAtRevision(Guid id, long revision);
        IAuditQuery QueryRevisionsOfInstalls(bool entitiesOnly, bool includeDeleted);
        IAuditQuery QueryInstallsAtRevision(long revision, bool includeUnchanged);
        IIpFilteringPolicy IpFilteringPolicyProxy(Guid id);
        IEnumerable<long> GetIpFilteringPolicyRevisions(Guid id);
        IIpFilteringPolicy SingleIpFilteringPolicyAtRevision(Guid id, long revision);
        /// <summary>
        /// Another irregular plural (Policies). The singular form is still used in
        /// GetIpFilteringPolicyRevisions and SingleIpFilteringPolicyAtRevision.
        /// </summary>
        IAuditQuery QueryRevisionsOfIpFilteringPolicies(bool entitiesOnly, bool includeDeleted);
        IAuditQuery QueryIpFilteringPoliciesAtRevision(long revision, bool includeUnchanged);
        ILoggingFilter LoggingFilterProxy(Guid id);
        IEnumerable<long> GetLoggingFilterRevisions(Guid id);
        ILoggingFilter SingleLoggingFilterAtRevision(Guid id, long revision);
        IAuditQuery QueryRevisionsOfLoggingFilters(bool entitiesOnly, bool includeDeleted);
        IAuditQuery QueryLoggingFiltersAtRevision(long revision, bool includeUnchanged);
        INotification NotificationProxy(Guid id);
        IEnumerable<long> GetNotificationRevisions(Guid id);
        INotification SingleNotificationAtRevision(Guid id, long revision);
        IAuditQuery QueryRevisionsOfNotifications(bool entitiesOnly, bool includeDeleted);
        IAuditQuery QueryNotificationsAtRevision(long revision, bool includeUnchanged);
        INotificationTrigger NotificationTriggerProxy(Guid id);
        IEnumerable<long> GetNotificationTriggerRevisions(Guid id);
        INotificationTrigger SingleNotificationTriggerAtRevision(Guid id, long revision);
        IAuditQuery QueryRevisionsOfNotificationTriggers(bool entitiesOnly, bool includeDeleted);
        IAuditQuery QueryNotificationTriggersAtRevision(long revision, bool includeUnchanged);
        INotifyAction NotifyActionProxy(Guid id);
        IPasswordProfile PasswordProfileProxy(Guid id);
        IEnumerable<long> GetPasswordProfileRevisions(Guid id);
        IPasswordProfile SinglePasswordProfileAtRevision(Guid id, long revision);
        IAuditQuery QueryRevisionsOfPasswordProfiles(bool entitiesOnly, bool includeDeleted);
        IAuditQuery QueryPasswordProfilesAtRevision(long revision, bool includeUnchanged);
        IPermissionSet PermissionSetProxy(Guid id);
        IEnumerable<long> GetPermissionSetRevisions(Guid id);
        IPermissionSet SinglePermissionSetAtRevision(Guid id, long revision);
        IAuditQuery QueryRevisionsOfPermissionSets(bool entitiesOnly, bool includeDeleted);
        IAuditQuery QueryPermissionSetsAtRevision(long revision, bool includeUnchanged);
        /// <summary>
        /// The name ProxyDataProxy follows the XProxy pattern for the entity ProxyData. The doubled
        /// word is that pattern, not a separate operation.
        /// </summary>
        IProxyData ProxyDataProxy(Guid id);
        IEnumerable<long> GetProxyDataRevisions(Guid id);
        IProxyData SingleProxyDataAtRevision(Guid id, long revision);
        /// <summary>
        /// Query names for ProxyData add an s (ProxyDatas), keeping the pattern's plural rule even
        /// where the word is already plural.
        /// </summary>
        IAuditQuery QueryRevisionsOfProxyDatas(bool entitiesOnly, bool includeDeleted);
        IAuditQuery QueryProxyDatasAtRevision(long revision, bool includeUnchanged);
        IProxyPostUrl ProxyPostUrlProxy(Guid id);
        IEnumerable<long> GetProxyPostUrlRevisions(Guid id);
        IProxyPostUrl SingleProxyPostUrlAtRevision(Guid id, long revision);
        IAuditQuery QueryRevisionsOfProxyPostUrls(bool entitiesOnly, bool includeDeleted);
        IAuditQuery QueryProxyPostUrlsAtRevision(long revision, bool includeUnchanged);
        IProxyRedirectUrl ProxyRedirectUrlProxy(Guid id);
        IEnumerable<long> GetProxyRedirectUrlRevisions(Guid id);
        IProxyRedirectUrl SingleProxyRedirectUrlAtRevision(Guid id, long revision);
        IAuditQuery QueryRevisionsOfProxyRedirectUrls(bool entitiesOnly, bool includeDeleted);
        IAuditQuery QueryProxyRedirectUrlsAtRevision(long revision, bool includeUnchanged);
        IProxyRootCertificate ProxyRootCertificateProxy(Guid id);
        IEnumerable<long> GetProxyRootCertificateRevisions(Guid id);
        IProxyRootCertificate SingleProxyRootCertificateAtRevision(Guid id, long revision);
        IAuditQuery QueryRevisionsOfProxyRootCertificates(bool entitiesOnly, bool includeDeleted);
        IAuditQuery QueryProxyRootCertificatesAtRevision(long revision, bool includeUnchanged);
        IProxySessionRecord ProxySessionRecordProxy(Guid id);
        IEnumerable<long> GetProxySessionRecordRevisions(Guid id);
        IProxySessionRecord SingleProxySessionRecordAtRevision(Guid id, long revision);
        IAuditQuery QueryRevisionsOfProxySessionRecords(bool entitiesOnly, bool includeDeleted);
        IAuditQuery QueryProxySessionRecordsAtRevision(long revision, bool includeUnchanged);
        IQuestion QuestionProxy(Guid id);
        IRdpTargetThumbprint RdpTargetThumbprintProxy(Guid id);
        IEnumerable<long> GetRdpTargetThumbprintRevisions(Guid id);
        IRdpTargetThumbprint SingleRdpTargetThumbprintAtRevision(Guid id, long revision);
        IAuditQuery QueryRevisionsOfRdpTargetThumbprints(bool entitiesOnly, bool includeDeleted);
        IAuditQuery QueryRdpTargetThumbprintsAtRevision(long revision, bool includeUnchanged);
        IRequireComment RequireCommentProxy(Guid id);
        IEnumerable<long> GetRequireCommentRevisions(Guid id);
        IRequireComment SingleRequireCommentAtRevision(Guid id, long revision);
        IAuditQuery QueryRevisionsOfRequireComments(bool entitiesOnly, bool includeDeleted);
        IAuditQuery QueryRequireCommentsAtRevision(long revision, bool includeUnchanged);
        IResetData ResetDataProxy(Guid id);
        IResetUser ResetUserProxy(Guid id);
        ISetting SettingProxy(Guid id);
        IEnumerable<long> GetSettingRevisions(Guid id);
        ISetting SingleSettingAtRevision(Guid id, long revision);
        IAuditQuery QueryRevisionsOfSettings(bool entitiesOnly, bool includeDeleted);
        IAuditQuery QuerySettingsAtRevision(long revision, bool includeUnchanged);
        ISmtpConfig SmtpConfigProxy(Guid id);
        IEnumerable<long> GetSmtpConfigRevisions(Guid id);
        ISmtpConfig SingleSmtpConfigAtRevision(Guid id, long revision);
        IAuditQuery QueryRevisionsOfSmtpConfigs(bool entitiesOnly, bool includeDeleted);
        IAuditQuery QuerySmtpConfigsAtRevision(long revision, bool includeUnchanged);
        ISshServerKeyHash SshServerKeyHashProxy(Guid id);
        IEnumerable<long> GetSshServerKeyHashRevisions(Guid id);
        ISshServerKeyHash SingleSshServerKeyHashAtRevision(Guid id, long revision);
        /// <summary>
        /// SshServerKeyHash uses Hashes in its query names but the singular in its other three
        /// members.
        /// </summary>
        IAuditQuery QueryRevisionsOfSshServerKeyHashes(bool entitiesOnly, bool includeDeleted);
        IAuditQuery QuerySshServerKeyHashesAtRevision(long revision, bool includeUnchanged);
        ISysLog SysLogProxy(Guid id);
        IEnumerable<long> GetSysLogRevisions(Guid id);
        ISysLog SingleSysLogAtRevision(Guid id, long revision);
        IAuditQuery QueryRevisionsOfSysLogs(bool entitiesOnly, bool includeDeleted);
        IAuditQuery QuerySysLogsAtRevision(long revision, bool includeUnchanged);
        ITag TagProxy(Guid id);
        IEnumerable<long> GetTagRevisions(Guid id);
        ITag SingleTagAtRevision(Guid id, long revision);
        IAuditQuery QueryRevisionsOfTags(bool entitiesOnly, bool includeDeleted);
        IAuditQuery QueryTagsAtRevision(long revision, bool includeUnchanged);
        /// <summary>
        /// Lookup only, like the entities listed earlier. This is the last business entity before
        /// the re-declared members of the base readers.
        /// </summary>
        IUserPreferences UserPreferencesProxy(Guid id);
        IVersionNumber VersionNumberProxy(Guid id);
        IEnumerable<long> GetVersionNumberRevisions(Guid id);
        IVersionNumber SingleVersionNumberAtRevision(Guid id, long revision);
        IAuditQuery QueryRevisionsOfVersionNumbers(bool entitiesOnly, bool includeDeleted);
        IAuditQuery QueryVersionNumbersAtRevision(long revision, bool includeUnchanged);

        /// <summary>
        /// This block and the three after it re-declare lookups the identity, virtual file system,
        /// processing and templating readers also supply. Because of new, a call such as UserProxy
        /// on the combined reader binds to this declaration and cannot be ambiguous between the
        /// Base and full base interfaces. Any revision members these entities have stay on the base
        /// readers.
        /// </summary>
        new IUser UserProxy(Guid id);
        new IRole RoleProxy(Guid id);
        new IUserPolicy UserPolicyProxy(Guid id);
        new IUserOptions UserOptionsProxy(Guid id);
        new IUserDirectory UserDirectoryProxy(Guid id);

        /// <summary>
        /// Virtual file system lookups, re-declared with new for the same reason as the identity
        /// block above. Only lookups by Guid are repeated here.
        /// </summary>
        new IVirtualDirectory VirtualDirectoryProxy(Guid id);
        new IVirtualFile VirtualFileProxy(Guid id);
        new IVirtualFileData VirtualFileDataProxy(Guid id);
        new IVirtualFileMetadata VirtualFileMetadataProxy(Guid id);

        /// <summary>
        /// Processing lookups for task configuration, execution locks and execution logs. They are
        /// re-declared with new so calls through the combined reader bind to one declaration.
        /// </summary>
        new ITaskActionConfiguration TaskActionConfigurationProxy(Guid id);
        new ITaskConfiguration TaskConfigurationProxy(Guid id);
        new ITaskExecutionLock TaskExecutionLockProxy(Guid id);
        new ITaskExecutionLog TaskExecutionLogProxy(Guid id);

        /// <summary>
        /// Templating lookups, the last re-declared group. As with the other new members, no
        /// revision list, snapshot or audit query is declared for them in this interface.
        /// </summary>
        new ITemplate TemplateProxy(Guid id);
        new ITemplateContent TemplateContentProxy(Guid id);
    }
}
