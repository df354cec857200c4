using System;
using System.Collections.Generic;
using Pleasant.DependencyInjection;
using BelriZo.Business.Data;
using Pleasant.Processing;

namespace BelriZo.Business
{
    /// <summary>
    /// Almost every call takes a data context as its first argument; the context carries the
    /// calling user for permission checks and auditing.
    /// </summary>
    public interface IBelriZoBusinessLayer
    {
        /// <summary>
        /// Create credential
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="credential"></param>
        /// <returns></returns>
        Guid CreateCredential(BelriZoDataContext dataContext, Credential credential);

        /// <summary>
        /// Read credential
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="credentialId"></param>
        /// <returns></returns>
        Credential ReadCredential(BelriZoDataContext dataContext, Guid credentialId);

        /// <summary>
        /// Read credential by URL
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="url"></param>
        /// <returns></returns>
        Credential ReadCredential(BelriZoDataContext dataContext, string url);

        /// <summary>
        /// Reads only what is needed to build a link to a credential object.
        /// </summary>
        CredentialObjectLinkInfo ReadCredentialObjectForLink(BelriZoDataContext dataContext, Guid credObjId);

        /// <summary>
        /// Read unique credential for sso, checking permissions
        /// </summary>
        /// <param name="dataContext"> </param>
        /// <param name="uniqueIdentifier"></param>
        /// <returns></returns>
        ProxyCredentialData ReadUniqueCredentialForSso(BelriZoDataContext dataContext, string uniqueIdentifier);

        /// <summary>
        /// Check if credentials are allowed, given this user's permissions, returning those which are
        /// </summary>
        /// <param name="dataContext"> </param>
        /// <param name="credentialIds"></param>
        /// <returns></returns>
        List<Guid> ReadAllowedCredentialIds(BelriZoDataContext dataContext, IList<Guid> credentialIds);

        /// <summary>
        /// Find credentials
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="query"></param>
        /// <returns></returns>
        IList<CredentialSearchResult> FindCredentials(BelriZoDataContext dataContext, string query);

        /// <summary>
        /// Update credential
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="credential"></param>
        /// <param name="usageComment"> </param>
        /// <param name="updateAll"> </param>
        void UpdateCredential(BelriZoDataContext dataContext, Credential credential, string usageComment = null, bool updateAll=false);

        /// <summary>
        /// Delete credential
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="credentialId"></param>
        /// <param name="usageComment"> </param>
        CredentialUrls DeleteCredential(BelriZoDataContext dataContext, Guid credentialId, string usageComment = null);

        /// <summary>
        /// Read credential password
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="credentialId"></param>
        /// <param name="usageComment"> </param>
        /// <returns></returns>
        string ReadCredentialPassword(BelriZoDataContext dataContext, Guid credentialId, string usageComment = null);

        /// <returns>
        /// Dictionary of readable passwords keyed by credential id
        /// </returns>
        Dictionary<Guid, string> OfflineSync(BelriZoDataContext dataContext, string usageComment = null);

        /// <summary>
        /// Get a list of custom fields for the search page
        /// </summary>
        /// <returns>List of all Tag names</returns>
        IList<string> GetAllCustomFields(BelriZoDataContext dataContext);

        /// <summary>
        /// Given a Tag ID, return a list containing all custom fields for all credentials in that tag
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="tagId"></param>
        /// <returns></returns>
        IList<string> GetCustomFieldsByTag(BelriZoDataContext dataContext, Guid tagId);

        /// <summary>
        /// Given a Credential Group ID, return a list containing all custom fields for all credentials in that group
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        IList<string> GetCustomFieldsByCredentialGroup(BelriZoDataContext dataContext, Guid id);

        /// <summary>
        /// Get a list of GUIDs representing the path, beginning from the starting credential
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="credentialId"></param>
        /// <returns></returns>
        Guid[] GetCredentialPath(BelriZoDataContext dataContext, Guid credentialId);

        /// <summary>
        /// Returns the URLs of the copy together with its new id.
        /// </summary>
        CredentialUrlsWithId DuplicateCredential(BelriZoDataContext dataContext, Guid credentialId);

        /// <summary>
        /// Read all tags
        /// </summary>
        /// <returns></returns>
        IList<Tag> GetAllVisibleTags(BelriZoDataContext dataContext, bool ignoreCase=false);

        /// <summary>
        /// Read Tag
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="tagId"></param>
        /// <returns></returns>
        Tag ReadTag(BelriZoDataContext dataContext, Guid tagId);

        /// <summary>
        /// Read credentials by tag
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="tagId"></param>
        /// <param name="ignoreCase"></param>
        /// <returns></returns>
        IList<Credential> ReadCredentialsByTag(BelriZoDataContext dataContext, Guid tagId, bool ignoreCase=false);

        /// <summary>
        /// Read credential data historic data
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="credentialId"></param>
        /// <returns></returns>
        IList<CredentialHistoryEntry> ReadCredentialHistory(BelriZoDataContext dataContext, Guid credentialId);

        /// <summary>
        /// Read historical credential
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="credentialId"></param>
        /// <param name="revisionNumber"></param>
        /// <returns></returns>
        CredentialHistoryEntry ReadHistoricalCredential(BelriZoDataContext dataContext, Guid credentialId, long revisionNumber);

        /// <summary>
        /// Read historic credential proxy
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="credentialId"></param>
        /// <param name="revisionNumber"></param>
        /// <returns></returns>
        CredentialProxySettings ReadHistoricalCredentialProxy(BelriZoDataContext dataContext, Guid credentialId,
                                                              long revisionNumber);

        /// <summary>
        /// Read historical credential password
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="credentialId"></param>
        /// <param name="revisionNumber"></param>
        /// <param name="usageComment"> </param>
        /// <returns></returns>
        string ReadHistoricalCredentialPassword(BelriZoDataContext dc, Guid credentialId, long revisionNumber, string usageComment = null);

        /// <summary>
        /// Restore historical credential
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="credentialId"></param>
        /// <param name="revisionNumber"></param>
        void RestoreHistoricalCredential(BelriZoDataContext dc, Guid credentialId, long revisionNumber, string usageComment = null);

        /// <summary>
        /// Restore most recent historical credential
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="credentialId"></param>
        void RestorePreviousHistoricalCredential(BelriZoDataContext dataContext, Guid credentialId);

        /// <summary>
        /// Create credential group
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="sourceCredentialGroup"></param>
        /// <returns></returns>
        Guid CreateCredentialGroup(BelriZoDataContext dataContext, CredentialGroup sourceCredentialGroup);

        /// <summary>
        /// Read credential group
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="credentialGroupId"></param>
        /// <param name="recurseLevel"></param>
        /// <returns></returns>
        CredentialGroup ReadCredentialGroup(BelriZoDataContext dataContext, Guid? credentialGroupId, int recurseLevel);

        /// <summary>
        /// Reads the whole tree at once in a shape for the REST API; the next two return the full
        /// tree normally and for offline use.
        /// </summary>
        CredentialObjectForApi ReadFullTreeForApi(BelriZoDataContext dataContext);

        CredentialGroup ReadFullTree(BelriZoDataContext dataContext);

        CredentialGroup ReadFullTreeOffline(BelriZoDataContext dataContext);

        /// <summary>
        /// Read credential group
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="credentialGroupId"></param>
        /// <returns></returns>
        CredentialGroup ReadCredentialGroupIgnoreChildren(BelriZoDataContext dataContext, Guid? credentialGroupId);

        /// <summary>
        /// Gets the next level within the specified group/tree root.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="credentialGroupId"></param>
        /// <returns></returns>
        IList<CredentialGroupLevel> ReadNextLevel(BelriZoDataContext dataContext, Guid? credentialGroupId);

        /// <summary>
        /// Find credential groups
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="query"></param>
        /// <returns></returns>
        IList<CredentialGroupSearchResult> FindCredentialGroups(BelriZoDataContext dataContext, string query);

        /// <summary>
        /// Update credential group
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="sourceCredentialGroup"></param>
        /// <param name="modifyCustomFields"> </param>
        /// <param name="usageComment"> </param>
        void UpdateCredentialGroup(BelriZoDataContext dataContext, CredentialGroup sourceCredentialGroup, bool modifyCustomFields = true, string usageComment = null);

        /// <summary>
        /// Delete credential group
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="credentialGroupId"></param>
        /// <param name="usageComment"> </param>
        IList<CredentialUrlsWithId> DeleteCredentialGroup(BelriZoDataContext dataContext, Guid credentialGroupId, string usageComment = null);

        CredentialGroupDuplicateResult DuplicateCredentialGroup(BelriZoDataContext dataContext, Guid credentialGroupId);

        /// <summary>
        /// Read credential proxy settings
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="credentialId"></param>
        /// <returns></returns>
        CredentialProxySettings ReadCredentialProxySettings(BelriZoDataContext dataContext, Guid credentialId);

        /// <summary>
        /// Update credential proxy settings
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="credentialProxySettings"></param>
        /// <param name="usageComment"> </param>
        CredentialUrls UpdateCredentialProxySettings(BelriZoDataContext dataContext, CredentialProxySettings credentialProxySettings, string usageComment = null);

        /// <summary>
        /// Read credential group proxy settings
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="credentialGroupId"></param>
        CredentialGroupProxySettings ReadCredentialGroupProxySettings(BelriZoDataContext dataContext, Guid credentialGroupId);

        /// <summary>
        /// Update credential group proxy settings
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="credentialGroupProxySettings"></param>
        /// <param name="usageComment"> </param>
        void UpdateCredentialGroupProxySettings(BelriZoDataContext dataContext, CredentialGroupProxySettings credentialGroupProxySettings, string usageComment = null);

        /// <summary>
        /// Creates the private group of the given user.
        /// </summary>
        void CreatePrivateCredentialGroup(BelriZoDataContext dataContext, Guid userId);

        /// <summary>
        /// Create notification
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="sourceNotification"></param>
        /// <param name="usageComment"> </param>
        Guid CreateNotification(BelriZoDataContext dataContext, Notification sourceNotification, string usageComment = null);

        /// <summary>
        /// Read notification
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="notificationGuid"></param>
        Notification ReadNotification(BelriZoDataContext dataContext, Guid notificationGuid);

        /// <summary>
        /// Read notifications for a given credential object.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="sourceCredentialId"></param>
        IList<Notification> ReadNotificationsByCredentialObject(BelriZoDataContext dataContext, Guid sourceCredentialId);

        /// <summary>
        /// Update notification
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="sourceNotification"></param>
        /// <param name="usageComment"> </param>
        void UpdateNotification(BelriZoDataContext dataContext, Notification sourceNotification, string usageComment = null);

        /// <summary>
        /// Delete notification
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="notificationGuid"></param>
        /// <param name="usageComment"> </param>
        void DeleteNotification(BelriZoDataContext dataContext, Guid notificationGuid, string usageComment = null);

        /// <summary>
        /// Create notification trigger
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="sourceNotificationTrigger"></param>
        Guid CreateNotificationTrigger(BelriZoDataContext dataContext, NotificationTrigger sourceNotificationTrigger);

        /// <summary>
        /// Read notification trigger
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="NotificationTriggerGuid"></param>
        NotificationTrigger ReadNotificationTrigger(BelriZoDataContext dataContext, Guid NotificationTriggerGuid);

        /// <summary>
        /// Read notification triggers
        /// </summary>
        /// <param name="dataContext"></param>
        IList<NotificationTrigger> ReadNotificationTriggers(BelriZoDataContext dataContext);

        /// <summary>
        /// Update notification trigger
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="sourceNotificationTrigger"></param>
        void UpdateNotificationTrigger(BelriZoDataContext dataContext, NotificationTrigger sourceNotificationTrigger);

        /// <summary>
        /// Delete notification trigger
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="NotificationTriggerGuid"></param>
        void DeleteNotificationTrigger(BelriZoDataContext dataContext, Guid NotificationTriggerGuid);

        /// <summary>
        /// Read all concatenated paths from groups/credentials where a notification trigger is used.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="credObjActionId"></param>
        /// <returns></returns>
        IList<string> ReadPathsWhereNotificationTriggerIsUsed(BelriZoDataContext dataContext, Guid credObjActionId);

        /// <summary>
        /// Create require comment
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="sourceRequireComment"></param>
        /// <param name="usageComment"> </param>
        Guid CreateRequireComment(BelriZoDataContext dataContext, RequireComment sourceRequireComment, string usageComment = null);

        /// <summary>
        /// Read require comment
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="requireCommentGuid"></param>
        RequireComment ReadRequireComment(BelriZoDataContext dataContext, Guid requireCommentGuid);

        /// <summary>
        /// Read require comments for given credential object
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="sourceCredentialId"></param>
        IList<RequireComment> ReadRequireCommentsByCredentialObject(BelriZoDataContext dataContext, Guid sourceCredentialId);

        /// <summary>
        /// Update require comment
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="sourceRequireComment"></param>
        /// <param name="usageComment"> </param>
        void UpdateRequireComment(BelriZoDataContext dataContext, RequireComment sourceRequireComment, string usageComment = null);

        /// <summary>
        /// Delete require comment
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="requireCommentGuid"></param>
        /// <param name="usageComment"> </param>
        void DeleteRequireComment(BelriZoDataContext dataContext, Guid requireCommentGuid, string usageComment = null);

        /// <summary>
        /// Given a CredObject, and a rule with a specific action, determine whether the comment is required
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="credObjId"></param>
        /// <param name="actionName"></param>
        /// <returns></returns>
        bool IsCommentRequired(BelriZoDataContext dataContext, Guid credObjId, string actionName);

        /// <summary>
        /// Check whether Offline Sync requires a comment with a non-reusable rule,
        /// (cannot re-use because OfflineSync service tries to get passwords on all credentials)
        /// </summary>
        /// <param name="dataContext"></param>
        /// <returns></returns>
        bool IsCommentRequiredForOfflineSync(BelriZoDataContext dataContext);

        /// <summary>
        /// Create comment trigger
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="sourceCommentTrigger"></param>
        Guid CreateCommentTrigger(BelriZoDataContext dataContext, CommentTrigger sourceCommentTrigger);

        /// <summary>
        /// Read comment trigger
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="commentTriggerId"></param>
        CommentTrigger ReadCommentTrigger(BelriZoDataContext dataContext, Guid commentTriggerId);

        /// <summary>
        /// Read comment triggers
        /// </summary>
        /// <param name="dataContext"></param>
        IList<CommentTrigger> ReadCommentTriggers(BelriZoDataContext dataContext);

        /// <summary>
        /// Update comment trigger
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="sourceCommentTrigger"></param>
        void UpdateCommentTrigger(BelriZoDataContext dataContext, CommentTrigger sourceCommentTrigger);

        /// <summary>
        /// Delete comment trigger
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="commentTriggerId"></param>
        void DeleteCommentTrigger(BelriZoDataContext dataContext, Guid commentTriggerId);

        /// <summary>
        /// Read all concatenated paths from groups/credentials where a comment trigger is used.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="credObjActionId"></param>
        /// <returns></returns>
        IList<string> ReadPathsWhereCommentTriggerIsUsed(BelriZoDataContext dataContext, Guid credObjActionId);

        /// <summary>
        /// Create permission set
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="sourcePermissionSet"></param>
        Guid CreatePermissionSet(BelriZoDataContext dataContext, PermissionSet sourcePermissionSet);

        /// <summary>
        /// Read permission set
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="permissionSetId"></param>
        PermissionSet ReadPermissionSet(BelriZoDataContext dataContext, Guid permissionSetId);

        /// <summary>
        /// Read permission sets
        /// </summary>
        /// <param name="dataContext"></param>
        IList<PermissionSet> ReadPermissionSets(BelriZoDataContext dataContext);

        /// <summary>
        /// Update permission set
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="sourcePermissionSet"></param>
        void UpdatePermissionSet(BelriZoDataContext dataContext, PermissionSet sourcePermissionSet);

        /// <summary>
        /// Delete permission set
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="permissionSetId"></param>
        void DeletePermissionSet(BelriZoDataContext dataContext, Guid permissionSetId);

        /// <summary>
        /// Check this before DeletePermissionSet so a set still assigned is not removed.
        /// </summary>
        bool GetPermissionSetInUse(BelriZoDataContext dataContext, Guid permissionSetId);

        /// <summary>
        /// Answers for the current user in the given group.
        /// </summary>
        bool CanUserAddEntry(BelriZoDataContext dataContext, Guid credentialGroupId);

        bool CanUserAddGroup(BelriZoDataContext dataContext, Guid credentialGroupId);

        /// <summary>
        /// Create client config
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="clientConfig"></param>
        Guid CreateClientConfig(BelriZoDataContext dataContext, ClientConfig clientConfig);

        /// <summary>
        /// Read client config by user and client name
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="userId"></param>
        /// <param name="client"></param>
        /// <returns></returns>
        ClientConfig ReadClientConfig(BelriZoDataContext dataContext, Guid userId, string client);

        /// <summary>
        /// Read client configs
        /// </summary>
        /// <param name="dataContext"></param>
        IList<ClientConfig> ReadClientConfigs(BelriZoDataContext dataContext);

        /// <summary>
        /// Update client config
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="clientConfig"></param>
        void UpdateClientConfig(BelriZoDataContext dataContext, ClientConfig clientConfig);

        /// <summary>
        /// Delete client config
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="clientConfigId"></param>
        void DeleteClientConfig(BelriZoDataContext dataContext, Guid clientConfigId);

        /// <summary>
        /// Create config rule
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="configRule"></param>
        Guid CreateConfigRule(BelriZoDataContext dataContext, ConfigRule configRule);

        /// <summary>
        /// Read config rule subject users
        /// </summary>
        /// <param name="dataContext"></param>
        IList<ConfigRule> ReadConfigRulesForUsers(BelriZoDataContext dataContext);

        /// <summary>
        /// Read config rules subject to subject roles
        /// </summary>
        /// <param name="dataContext"></param>
        IList<ConfigRule> ReadConfigRulesForRoles(BelriZoDataContext dataContext);

        /// <summary>
        /// Read default config rule
        /// </summary>
        /// <param name="dataContext"></param>
        ConfigRule ReadDefaultConfigRule(BelriZoDataContext dataContext);

        /// <summary>
        /// Update config rule
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="sourceConfigRule"></param>
        void UpdateConfigRule(BelriZoDataContext dataContext, ConfigRule sourceConfigRule);

        /// <summary>
        /// Delete config rule
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="configRuleId"></param>
        void DeleteConfigRule(BelriZoDataContext dataContext, Guid configRuleId);

        /// <summary>
        /// Days left before the offline copy of this user expires.
        /// </summary>
        int GetDaysTillOfflineExpiryForUser(BelriZoDataContext dataContext, Guid userId);

        /// <summary>
        /// Read audit row for display
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        AuditResultDetails ReadAuditDetails(BelriZoDataContext dataContext, Guid id);

        IList<AuditResultDisplay> ReadAuditDisplay(BelriZoDataContext dataContext);

        IList<string> ReadAuditEventsForCsvExport(BelriZoDataContext dataContext);

        IList<string> ReadAuditEventsForJsonExport(BelriZoDataContext dataContext);

        IList<LogSettingsAssignableEvent> ReadAssignableEventsForSettings(BelriZoDataContext dataContext);

        IList<LogSettingsFixedEvent> ReadFixedEventsForSettings(BelriZoDataContext dataContext);

        void UpdateAssignableEventForSettings(BelriZoDataContext dataContext, Guid id, bool newEnabled);

        /// <summary>
        /// The port is a short, so values above 32767 cannot be passed; the result reports whether
        /// the update was applied.
        /// </summary>
        bool UpdateSysLogConfiguration(BelriZoDataContext dataContext, string host, short port, SyslogNet.Client.Facility facility, bool isEnabled);

        SysLogConfiguration ReadSysLogConfiguration(BelriZoDataContext dataContext);

        /// <summary>
        /// Read credentials or groups list with shared settings within a list of credential ids
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="credentialIds"></param>
        /// <returns></returns>
        List<ProxyCredentialData> ReadCredentialsForSsoUse(BelriZoDataContext dataContext, List<Guid> credentialIds);

        /// <summary>
        /// Log an SSO event
        /// </summary>
        void LogSsoHttpReplacement(BelriZoDataContext dataContext, Guid credentialId, string url);

        /// <summary>
        /// Removes the root certificate used by the proxy.
        /// </summary>
        void DeleteProxyRootCertificate(BelriZoDataContext dataContext);

        /// <summary>
        /// Return ssl enabled flag, username, password, ip address, error string and error code
        /// </summary>
        /// <param name="loginUsername"></param>
        /// <param name="loginPassword"></param>
        /// <param name="ipAddress"></param>
        /// <param name="uniqueId"></param>
        /// <returns></returns>
        MssqlCredInfo GetMssqlSsoCredInfo(string loginUsername, string loginPassword, string ipAddress, string uniqueId);

        /// <summary>
        /// Read setting
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        string ReadSetting(string key);

        /// <summary>
        /// Save or update setting
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="restrictLogging"> </param>
        void SaveOrUpdateSetting(BelriZoDataContext dataContext, string key, string value, bool restrictLogging);

        FileAttachment LoadAttachmentData(BelriZoDataContext dataContext, Guid attachmentId);

        void CreateAttachment(BelriZoDataContext dataContext, FileAttachment blObj);

        /// <summary>
        /// Takes both the credential and the attachment id.
        /// </summary>
        void DeleteAttachment(BelriZoDataContext dataContext, Guid credentialId, Guid modelId);

        SmtpConfig ReadSmtpConfig(BelriZoDataContext dataContext);

        AboutServer GetServerInfo(BelriZoDataContext dataContext);

        void UpdateSmtpConfig(BelriZoDataContext dataContext, SmtpConfig sourceSmtpConfig);

        /// <summary>
        /// The cron expression sets when the report runs; the processing engine is passed so the
        /// trigger can be scheduled as well as stored.
        /// </summary>
        void CreateReportTrigger(BelriZoDataContext dataContext, ReportEmailParameters parameters, string cronExpression, IProcessingEngine engine);

        ReportTrigger GetReportTrigger(BelriZoDataContext dataContext, Guid processorId);

        void UpdateReportTrigger(BelriZoDataContext dataContext, Guid processorId, ReportEmailParameters parameters, string cronExpression, IProcessingEngine engine);

        IList<ReportTrigger> GetAllReportTriggers(BelriZoDataContext dataContext);

        void DeleteReportTrigger(BelriZoDataContext dataContext, Guid processorId);

        bool IsOfflineAvailable(BelriZoDataContext dc);
    }
}
