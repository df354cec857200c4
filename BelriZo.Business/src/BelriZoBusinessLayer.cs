using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using NHibernate;
using NHibernate.Hql.Ast.ANTLR.Tree;
using NHibernate.Linq;
using NHibernate.Type;
using Pleasant.Activation;
using MelveTec.Auditing;
using Pleasant.DependencyInjection;
using BeltaTor;
using Pleasant.Processing;
using Pleasant.Templating;
using Pleasant.VirtualFileSystem;
using BelriZo.Business;
using BelriZo.Business.AccessVerification;
using BelriZo.Business.Data;
using BelriZo.Business.PasswordAutoChange;
using BelriZo.Business.Security;
using BelriZo.Localization;
using BelriZo.Configuration;
using BelriZo.Business.Notifications;
using Pleasant;
using MelveTec;
using Tag = BelriZo.Business.Data.Tag;

namespace BelriZo.Business
{
    /// <summary>
    /// The main BelriZo business layer.
    /// </summary>
    public partial class BelriZoBusinessLayer : IBelriZoBusinessLayer
    {
        #region error message strings
        /// <summary>
        /// Error message when user not found
        /// </summary>
        public const string ErrorMessageUserNotFound = "Cannot find the requested user.";

        /// <summary>
        /// Error message when placeholder not found
        /// </summary>
        public const string ErrorMessagePlaceholderNotFound = "Cannot find the requested placeholder.";

        /// <summary>
        /// Error message when role not found
        /// </summary>
        public const string ErrorMessageRoleNotFound = "Cannot find the requested role.";

        /// <summary>
        /// Error message when configuration rule not found
        /// </summary>
        public const string ErrorMessageConfigRuleNotFound = "Cannot find the requested configuration rule.";

        /// <summary>
        /// Message when attempting an action that would cause admin removal for one's own user and no other admins exist.
        /// </summary>
        public const string ErrorMessageRemoveOwnAdmin = "Action disallowed as this would remove your administrative privileges.";

        /// <summary>
        /// Error message when source user not found for copying information from one user to another.
        /// </summary>
        public const string ErrorMessageSourceUserNotFound = "Cannot find the requested source user.";

        /// <summary>
        /// Error message when destination user not found for copying information from one user to another.
        /// </summary>
        public const string ErrorMessageDestinationUserNotFound = "Cannot find the requested destination user";

        /// <summary>
        /// Error message when client config not found
        /// </summary>
        public const string ErrorMessageClientConfigNotFound = "Cannot find the requested client configuration.";

        /// <summary>
        /// Error message when trying to delete a client config that is associated with config rules.
        /// </summary>
        public const string ErrorMessageClientConfigInUse = "Cannot delete a client configuration that is currently associated with a configuration rule.";

        /// <summary>
        /// Error message when audit event type not found
        /// </summary>
        public const string ErrorMessageAuditEventTypeNotFound = "Cannot find the requested audit event type.";

        /// <summary>
        /// Error when trying to change LDAP user password.
        /// </summary>
        public const string ErrorMessageCannotChangeLdapPassword = "Cannot change a password for an Active Directory / LDAP user.";

        /// <summary>
        /// Error message when the new password is null or 0 length
        /// </summary>
        public const string ErrorMessageMissingNewPassword = "New password required. Password not changed.";

        /// <summary>
        /// Error message when the new password does not meet minimum complexity levels.
        /// </summary>
        public const string ErrorMessagePasswordComplexity = "Password does not meet minimum complexity criteria.";

        /// <summary>
        /// Error message when the new full name is null or 0 length
        /// </summary>
        public const string ErrorMessageMissingNewFullName = "New full name required. Full name not changed.";

        /// <summary>
        /// Error message when credential or credential group not found
        /// </summary>
        public const string ErrorMessageCredentialObjectNotFound = "Cannot find the requested folder or entry.";

        /// <summary>
        /// Error message when permission set not found
        /// </summary>
        public const string ErrorMessagePermissionSetFound = "Cannot find the requested Permission Set.";

        /// <summary>
        /// Error message when credential group not found
        /// </summary>
        public const string ErrorMessageCredentialGroupNotFound = "Cannot find the requested folder.";

        /// <summary>
        /// Error message when credential not found
        /// </summary>
        public const string ErrorMessageCredentialNotFound = "Cannot find the requested entry.";

        /// <summary>
        /// Error message when access level not found
        /// </summary>
        public const string ErrorMessageAccessLevelNotFound = "Cannot find the requested access level.";

        /// <summary>
        /// Error message when attempt to delete access level
        /// </summary>
        public const string ErrorMessageCannotDeleteAccessLevel = "Cannot delete access level.";

        /// <summary>
        /// Error message when permission row not found
        /// </summary>
        public const string ErrorMessageAccessRowNotFound = "Cannot find the requested access row.";

        /// <summary>
        /// Error message in case the number of entries is limited in trial mode
        /// </summary>
        public const string ErrorMessageTrialModeLimitReached =
            "Access denied. The 20 entry limit in trial mode has been reached. Please register to remove this limit.";

        /// <summary>
        /// Error message when file attachment not found
        /// </summary>
        public const string ErrorMessageAttachmentNotFound = "Cannot find the requested file attachment.";

        /// <summary>
        /// Error message when notification not found
        /// </summary>
        public const string ErrorMessageNotificationNotFound = "Cannot find the requested Notification";

        /// <summary>
        /// Error message when notification trigger not found
        /// </summary>
        public const string ErrorMessageNotificationTriggerNotFound = "Cannot find the requested Notification Trigger";

        /// <summary>
        /// Error message when smtp config not found
        /// </summary>
        public const string ErrorMessageSmtpConfigNotFound = "Cannot find the requested SMTP Configuration";

        /// <summary>
        /// Error message when comment not found
        /// </summary>
        public const string ErrorMessageCommentNotFound = "Cannot find the requested Comment";

        /// <summary>
        /// Error message when comment trigger not found
        /// </summary>
        public const string ErrorMessageCommentTriggerNotFound = "Cannot find the requested Comment Trigger";

        /// <summary>
        /// Error message when tag not found
        /// </summary>
        public const string ErrorMessageTagNotFound = "Cannot find the requested Tag.";

        /// <summary>
        /// Error message when comment is not provided
        /// </summary>
        public const string ErrorMessageRequireComment = "Comment required.";
        #endregion

        private readonly BusinessWrapper _businessWrapper;
        private readonly AccessVerifier _accessVerifier;
        private readonly IAuditService _auditService;
        private readonly GrantAccessVerifier _grantAccessVerifier;
        private readonly ISecurityBusinessLayer _securityBusinessLayer;
        private readonly RegistrationBusinessLayer _registrationBusinessLayer;
        private readonly IBelriZoNotificationService _notificationService;
        private readonly IPrimaryPortProvider _primaryPortProvider;
        private readonly IPasswordAutoChangeBusinessLayer _autoChangeBusinessLayer;

        public BelriZoBusinessLayer()
        {
            // Every public method below routes its work through this wrapper, so all of them share
            // one execution path for whatever the wrapper does around the call.
            _businessWrapper = new BusinessWrapper();
            _accessVerifier = new AccessVerifier();
            _auditService = new AuditService();
            // This comes from the shared service locator, unlike the verifiers and audit service
            // above, which are created fresh for each business layer instance.
            _notificationService = Service.Get<IBelriZoNotificationService>();
            _grantAccessVerifier = new GrantAccessVerifier();
            // This must stay after the lines that set _grantAccessVerifier, _auditService and
            // _notificationService. Those fields are passed into the security layer here, so
            // moving this line above them would hand it nulls.
            _securityBusinessLayer = new SecurityBusinessLayer(_grantAccessVerifier, _auditService, _notificationService);
            _registrationBusinessLayer = new RegistrationBusinessLayer();
            // This is resolved through the service locator, like the notification service, so the
            // registered implementation decides its lifetime.
            _primaryPortProvider = Service.Get<IPrimaryPortProvider>();
            _autoChangeBusinessLayer = Service.Get<IPasswordAutoChangeBusinessLayer>();
        }

        #region credential group

        /// <summary>
        /// Create a new credential group bases on the values of the given valid source credential group.
        /// The IsValid() function of the credential group object passed in is not called.
        /// Returns the ID of the new credential group.
        /// </summary>
        /// <param name="dataContext">data context to use</param>
        /// <param name="sourceCredentialGroup">source credential group to use as source. Id is ignored.</param>
        /// <returns></returns>
        public System.Guid CreateCredentialGroup(BelriZoDataContext dataContext, CredentialGroup sourceCredentialGroup)
        {
            // Only this create call and CreateCredential pass writeAccess: true. Every other
            // method, including updates, deletes, restores and duplicates, uses the wrapper's
            // default for that flag.
            return _businessWrapper.DoBusinessWork(() => DoCreateCredentialGroup(dataContext, sourceCredentialGroup), writeAccess: true);
        }

        /// <summary>
        /// Read the matching credential group.
        /// The credential group and the root credential group will return their ID and URL as null.
        /// </summary>
        /// <param name="dataContext">data context to read from</param>
        /// <param name="credentialGroupId">id of the credential group to read, or null to read the root credential group</param>
        /// <param name="recurseLevel">depth of credential groups to return</param>
        /// <returns></returns>
        public CredentialGroup ReadCredentialGroup(BelriZoDataContext dataContext, Guid? credentialGroupId, int recurseLevel)
        {
            // A null credentialGroupId selects the root group. recurseLevel controls how many
            // levels of child groups come back.
            return _businessWrapper.DoBusinessWork(() => DoReadCredentialGroup(dataContext, credentialGroupId, recurseLevel));
        }

        /// <summary>
        /// Read the whole tree that can be accessed, structured in credential groups.
        /// This function is used for returning the tree to a client API.
        /// </summary>
        /// <returns></returns>
        public CredentialObjectForApi ReadFullTreeForApi(BelriZoDataContext dataContext)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadFullTreeForApi(dataContext));
        }

        /// <summary>
        /// Read the whole tree that can be accessed, structured in credential groups.
        /// </summary>
        /// <param name="dataContext">data context to use</param>
        /// <returns></returns>
        public CredentialGroup ReadFullTree(BelriZoDataContext dataContext)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadFullTree(dataContext));
        }

        /// <summary>
        /// Read the whole tree that can be accessed, structured in credential groups.
        /// Used for Offline functionality.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <returns></returns>
        public CredentialGroup ReadFullTreeOffline(BelriZoDataContext dataContext)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadFullTreeOffline(dataContext));
        }

        /// <summary>
        /// Read the matching credential group, not returning any child groups or credentials.
        /// </summary>
        /// <param name="dataContext">data context to read from</param>
        /// <param name="credentialGroupId">id of the credential group to read, or null to read the root credential group</param>
        /// <returns></returns>
        public CredentialGroup ReadCredentialGroupIgnoreChildren(BelriZoDataContext dataContext, Guid? credentialGroupId)
        {
            // A null id selects the root group here as well. Children are not loaded, whatever the
            // group contains.
            return _businessWrapper.DoBusinessWork(() => DoReadCredentialGroupIgnoreChildren(dataContext, credentialGroupId));
        }

        /// <summary>
        /// Read the matching credential group's proxy settings.
        /// </summary>
        /// <param name="dataContext">data context to read from</param>
        /// <param name="credentialGroupId">id of the credential group to read</param>
        /// <returns></returns>
        public CredentialGroupProxySettings ReadCredentialGroupProxySettings(BelriZoDataContext dataContext, Guid credentialGroupId)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadCredentialGroupProxySettings(dataContext, credentialGroupId));
        }

        /// <summary>
        /// Updated the metadata of an existing credential group.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="sourceCredentialGroup"></param>
        /// <param name="modifyCustomFields">true to modify custom field values on children, false to not</param>
        /// <param name="usageComment">comment to store in the audit for why the credential group was updated, may be null for interactive BelriZo sessions</param>
        public void UpdateCredentialGroup(BelriZoDataContext dataContext, CredentialGroup sourceCredentialGroup, bool modifyCustomFields = true, string usageComment = null)
        {
            // By default, modifyCustomFields is true, so a plain call also changes custom field
            // values on children.
            _businessWrapper.DoBusinessWork(() => DoUpdateCredentialGroup(dataContext, sourceCredentialGroup, modifyCustomFields, usageComment));
        }

        /// <summary>
        /// Updates the proxy settings of an existing credential group.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="credentialGroupProxySettings"></param>
        /// <param name="usageComment">comment to store in the audit for why the credential group was updated, may be null for interactive BelriZo sessions</param>
        public void UpdateCredentialGroupProxySettings(BelriZoDataContext dataContext, CredentialGroupProxySettings credentialGroupProxySettings, string usageComment = null)
        {
            _businessWrapper.DoBusinessWork(() => DoUpdateCredentialGroupProxySettings(dataContext, credentialGroupProxySettings, usageComment));
        }

        /// <summary>
        /// Delete the specified credential group and all of its contents.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="credentialGroupId"></param>
        /// <param name="usageComment">comment to store in the audit for why the credential group was deleted, may be null for interactive BelriZo sessions</param>
        public IList<CredentialUrlsWithId> DeleteCredentialGroup(BelriZoDataContext dataContext, Guid credentialGroupId, string usageComment = null)
        {
            // The third argument is fixed to false, so callers of this public method cannot set
            // it. The same holds for DeleteCredential below.
            return _businessWrapper.DoBusinessWork(() => DoDeleteCredentialGroup(dataContext, credentialGroupId, false, usageComment));
        }

        /// <summary>
        /// Search for credential groups matching the given free text query.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="query"></param>
        /// <returns></returns>
        public IList<CredentialGroupSearchResult> FindCredentialGroups(BelriZoDataContext dataContext, string query)
        {
            return _businessWrapper.DoBusinessWork(() => DoFindCredentialGroups(dataContext, query));
        }

        /// <summary>
        /// Duplicate the specified credential group and all of its contents.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="credentialGroupId"></param>
        public CredentialGroupDuplicateResult DuplicateCredentialGroup(BelriZoDataContext dataContext, Guid credentialGroupId)
        {
            // Nothing is returned from this method except the duplicate result produced by the
            // inner call.
            return _businessWrapper.DoBusinessWork(() => DoDuplicateCredentialGroup(dataContext, credentialGroupId));
        }
        #endregion

        #region credential
        /// <summary>
        /// Create a new credential based on the information in a valid source credential object.
        /// Function IsValid() on the source credential is not called.
        /// </summary>
        /// <param name="dataContext">data context to use</param>
        /// <param name="sourceCredential">source credential to create from; id is ignored</param>
        /// <returns></returns>
        public Guid CreateCredential(BelriZoDataContext dataContext, Credential sourceCredential)
        {
            // This is the second of the two calls that pass writeAccess: true. The source
            // credential's Id is ignored, and its IsValid() is not called here.
            return _businessWrapper.DoBusinessWork(() => DoCreateCredential(dataContext, sourceCredential), writeAccess: true);
        }

        /// <summary>
        /// Delete a credential.
        /// </summary>
        /// <param name="dataContext">data context to use</param>
        /// <param name="credentialId">credential id</param>
        /// <param name="usageComment">comment to store in the audit for why the credential was deleted, may be null for interactive BelriZo sessions</param>
        public CredentialUrls DeleteCredential(BelriZoDataContext dataContext, Guid credentialId, string usageComment = null)
        {
            // The third argument is always false from this entry point. usageComment is passed
            // through unchanged and may be null.
            return _businessWrapper.DoBusinessWork(() => DoDeleteCredential(dataContext, credentialId, false, usageComment));
        }

        /// <summary>
        /// Restore the credential having the given ID to the given revision.
        /// </summary>
        /// <param name="dataContext">data context to use</param>
        /// <param name="credentialId">credential id</param>
        /// <param name="revisionNumber">revision to restore</param>
        /// <param name="usageComment">comment to store in the audit for why the credential was restored, may be null for interactive BelriZo sessions</param>
        public void RestoreHistoricalCredential(BelriZoDataContext dataContext, Guid credentialId, long revisionNumber, string usageComment = null)
        {
            // revisionNumber is a long, matching the type used by the history read methods below.
            _businessWrapper.DoBusinessWork(() => DoRestoreHistoricalCredential(dataContext, credentialId, revisionNumber, usageComment));
        }

        /// <summary>
        /// Restore the previous version of the credential having the given ID.
        /// </summary>
        /// <param name="dataContext">data context to use</param>
        /// <param name="credentialId">credential id</param>
        public void RestorePreviousHistoricalCredential(BelriZoDataContext dataContext, Guid credentialId)
        {
            // No revision number or usage comment is taken here. The earlier revision to restore
            // is chosen by the inner method.
            _businessWrapper.DoBusinessWork(() => DoRestorePreviousHistoricalCredential(dataContext, credentialId));
        }

        /// <summary>
        /// Read the specified matching credential.
        /// </summary>
        /// <param name="dataContext">data context to use</param>
        /// <param name="credentialId">credential id</param>
        /// <returns></returns>
        public Credential ReadCredential(BelriZoDataContext dataContext, Guid credentialId)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadCredential(dataContext, credentialId));
        }

        /// <summary>
        /// Read the specified matching credential.
        /// </summary>
        /// <param name="dataContext">data context to use</param>
        /// <param name="url">credential url field value</param>
        /// <returns></returns>
        public Credential ReadCredential(BelriZoDataContext dataContext, string url)
        {
            // This overload looks the entry up by its url field value rather than its id. Both
            // overloads share one name, so a string argument always selects this one.
            return _businessWrapper.DoBusinessWork(() => DoReadCredential(dataContext, url));
        }

        /// <summary>
        /// Read the specified credential or credential group and information about its path.
        /// </summary>
        /// <param name="dataContext">data context to use</param>
        /// <param name="credObjId">credential or credential group id</param>
        /// <returns></returns>
        public CredentialObjectLinkInfo ReadCredentialObjectForLink(BelriZoDataContext dataContext, Guid credObjId)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadCredentialObjectForLink(dataContext, credObjId));
        }

        /// <summary>
        /// Read the credential data for single sign-on matching the given unique identifier.
        /// </summary>
        /// <param name="dataContext">data context to use</param>
        /// <param name="uniqueIdentifier">unique identifier of the credential</param>
        /// <returns></returns>
        public ProxyCredentialData ReadUniqueCredentialForSso(BelriZoDataContext dataContext, string uniqueIdentifier)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadUniqueCredentialForSso(dataContext, uniqueIdentifier));
        }

        /// <summary>
        /// Given a list of credential IDs, filter them and return only the IDs that are allowed for the current session user.
        /// </summary>
        /// <param name="dataContext">data context to use</param>
        /// <param name="credentialIds"></param>
        /// <returns></returns>
        public List<Guid> ReadAllowedCredentialIds(BelriZoDataContext dataContext, IList<Guid> credentialIds)
        {
            // Returns the subset of the given ids that the current session user may access. An id
            // can be left out without any error.
            return _businessWrapper.DoBusinessWork(() => DoReadAllowedCredentialIds(dataContext, credentialIds));
        }

        /// <summary>
        /// Read the password of the given credential.
        /// </summary>
        /// <param name="dataContext">data context to use</param>
        /// <param name="credentialId"></param>
        /// <param name="usageComment">comment to store in the audit for why the password has been read, may be null for interactive BelriZo sessions</param>
        /// <returns></returns>
        public string ReadCredentialPassword(BelriZoDataContext dataContext, Guid credentialId, string usageComment = null)
        {
            // usageComment goes to the audit record for this password read and may be null for
            // interactive sessions.
            return _businessWrapper.DoBusinessWork(() => DoReadCredentialPassword(dataContext, credentialId, usageComment));
        }

        /// <summary>
        /// Read the proxy settings of the given credential.
        /// </summary>
        /// <param name="dataContext">data context to use</param>
        /// <param name="credentialId">credential id</param>
        /// <returns></returns>
        public CredentialProxySettings ReadCredentialProxySettings(BelriZoDataContext dataContext, Guid credentialId)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadCredentialProxySettings(dataContext, credentialId));
        }

        /// <summary>
        /// Update the credential's proxy settings.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="credentialProxySettings"></param>
        /// <param name="usageComment">comment to store in the audit for why the credential was updated, may be null for interactive BelriZo sessions</param>
        /// <returns></returns>
        public CredentialUrls UpdateCredentialProxySettings(BelriZoDataContext dataContext, CredentialProxySettings credentialProxySettings, string usageComment = null)
        {
            return _businessWrapper.DoBusinessWork(() => DoUpdateCredentialProxySettings(dataContext, credentialProxySettings, usageComment));
        }

        /// <summary>
        /// Update the credential.
        /// </summary>
        /// <param name="dataContext">data context to use</param>
        /// <param name="sourceCredential">source credential; this provides the values to use and the credential to update</param>
        /// <param name="usageComment">comment to store in the audit for why the credential was updated, may be null for interactive BelriZo sessions</param>
        /// <param name="updateAll">indicates if the entry should be updated, or just the nonlogin values (username, password) of just the Default URL.</param>
        public void UpdateCredential(BelriZoDataContext dataContext, Credential sourceCredential, string usageComment = null, bool updateAll = false)
        {
            // The fifth argument is always false from this entry point. By default, updateAll is
            // false, so a plain call does not request the full update.
            _businessWrapper.DoBusinessWork(() => DoUpdateCredential(dataContext, sourceCredential, usageComment, updateAll, false));
        }

        /// <summary>
        /// Search for credentials matching the given free text query.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="query"></param>
        /// <returns></returns>
        public IList<CredentialSearchResult> FindCredentials(BelriZoDataContext dataContext, string query)
        {
            return _businessWrapper.DoBusinessWork(() => DoFindCredentials(dataContext, query));
        }

        /// <summary>
        /// Read all credentials with the specified tag.
        /// </summary>
        /// <param name="dataContext">data context to use</param>
        /// <param name="tagId">tag to look for</param>
        /// <param name="ignoreCase">if true, use case-insensitive comparison in queries</param>
        /// <returns></returns>
        public IList<Credential> ReadCredentialsByTag(BelriZoDataContext dataContext, Guid tagId, bool ignoreCase = false)
        {
            // By default, ignoreCase is false, so case-sensitive comparison is the default.
            return _businessWrapper.DoBusinessWork(() => DoReadCredentialsByTag(dataContext, tagId, ignoreCase));
        }

        /// <summary>
        /// Read credential history entries for the specified credential.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="credentialId"></param>
        /// <returns></returns>
        public IList<CredentialHistoryEntry> ReadCredentialHistory(BelriZoDataContext dataContext, Guid credentialId)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadCredentialHistory(dataContext, credentialId));
        }

        /// <summary>
        /// Read a historical credential entry.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="credentialId"></param>
        /// <returns></returns>
        public CredentialHistoryEntry ReadHistoricalCredential(BelriZoDataContext dataContext, Guid credentialId, long revisionNumber)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadHistoricalCredential(dataContext, credentialId, revisionNumber));
        }

        /// <summary>
        /// Read a historical credential entry's password.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="credentialId"></param>
        /// <param name="usageComment">comment to store in the audit for why the password has been read, may be null for interactive BelriZo sessions</param>
        /// <returns></returns>
        public string ReadHistoricalCredentialPassword(BelriZoDataContext dataContext, Guid credentialId, long revisionNumber, string usageComment = null)
        {
            // This works like ReadCredentialPassword but reads the password stored at the given
            // revision.
            return _businessWrapper.DoBusinessWork(() => DoReadHistoricalCredentialPassword(dataContext, credentialId, revisionNumber, usageComment));
        }

        /// <summary>
        /// Read a historical credential entry's proxy settings.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="credentialId"></param>
        /// <returns></returns>
        public CredentialProxySettings ReadHistoricalCredentialProxy(BelriZoDataContext dataContext, Guid credentialId, long revisionNumber)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadHistoricalCredentialProxy(dataContext, credentialId, revisionNumber));
        }

        /// <summary>
        /// Read the path to the root for the given credential.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="credentialId"></param>
        /// <returns></returns>
        public Guid[] GetCredentialPath(BelriZoDataContext dataContext, Guid credentialId)
        {
            // The result is an array of group ids leading from the entry to the root.
            return _businessWrapper.DoBusinessWork(() => DoGetCredentialPath(dataContext, credentialId));
        }

        /// <summary>
        /// Duplicate the specified credential.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="credentialId"></param>
        public CredentialUrlsWithId DuplicateCredential(BelriZoDataContext dataContext, Guid credentialId)
        {
            // The returned URLs come paired with an id, which identifies the copy.
            return _businessWrapper.DoBusinessWork(() => DoDuplicateCredential(dataContext, credentialId));
        }

        /// <summary>
        /// Synchronize offline data for the current session.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="usageComment">comment to store in audit, may be null for interactive BelriZo sessions</param>
        /// <returns></returns>
        public Dictionary<Guid, string> OfflineSync(BelriZoDataContext dataContext, string usageComment = null)
        {
            // The result maps each entry id to a string value. usageComment may be null for
            // interactive sessions.
            return _businessWrapper.DoBusinessWork(() => DoOfflineSync(dataContext, usageComment));
        }

        #endregion

        #region Tag

        /// <summary>
        /// Read the matching tag.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="tagId"></param>
        /// <returns></returns>
        public Tag ReadTag(BelriZoDataContext dataContext, Guid tagId)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadTag(dataContext, tagId));
        }

        /// <summary>
        /// Read all the specified sessions visible tags.
        /// </summary>
        /// <param name="dataContext">data context to use</param>
        /// <param name="ignoreCase">if true, use case-insensitive comparison in queries</param>
        /// <returns></returns>
        public IList<Tag> GetAllVisibleTags(BelriZoDataContext dataContext, bool ignoreCase = false)
        {
            // By default, ignoreCase is false here too, matching ReadCredentialsByTag.
            return _businessWrapper.DoBusinessWork(() => DoGetAllVisibleTags(dataContext, ignoreCase));
        }

        #endregion

        #region custom field

        /// <summary>
        /// Read all custom fields in the data context.
        /// </summary>
        /// <param name="dataContext">data context to use</param>
        /// <returns></returns>
        public IList<String> GetAllCustomFields(BelriZoDataContext dataContext)
        {
            return _businessWrapper.DoBusinessWork(() => DoGetAllCustomFields(dataContext));
        }

        /// <summary>
        /// Read all custom fields in the data context having matching tag.
        /// </summary>
        /// <param name="dataContext">data context to use</param>
        /// <param name="tagId"></param>
        /// <returns></returns>
        public IList<String> GetCustomFieldsByTag(BelriZoDataContext dataContext, Guid tagId)
        {
            return _businessWrapper.DoBusinessWork(() => DoGetCustomFieldsByTag(dataContext, tagId));
        }

        /// <summary>
        /// Read all custom fields related to the given credential group.
        /// </summary>
        /// <param name="dataContext">data context to use</param>
        /// <param name="id">credential group to use</param>
        /// <returns></returns>
        public IList<String> GetCustomFieldsByCredentialGroup(BelriZoDataContext dataContext, Guid id)
        {
            return _businessWrapper.DoBusinessWork(() => DoGetCustomFieldsByCredentialGroup(dataContext, id));
        }

        #endregion

    }
}
