/*
 * Exposes the business layer's administration operations for folders, notifications, comment
 * rules, permission sets, client configuration, auditing, SSO, attachments, SMTP, syslog, trial
 * limits and report triggers. Each public method passes its arguments unchanged to a private Do
 * counterpart inside a lambda run by _businessWrapper.DoBusinessWork, and each such call passes
 * requireMultipleDataContexts: true. The two private credential methods at the end work inside a
 * single DataScope. Their order of steps is: look up the object, check the current user's
 * permission through _accessVerifier, send a notification through _notificationService, then build
 * or return the result; creation also records audit events through _auditService.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Castle.Core;
using BelriZo.Business.Data;
using Pleasant;
using Pleasant.Configuration;
using MelveTec;
using BelriZo.Business.Notifications;
using BelriZo.Licensing;
using Pleasant.Net.Mail;
using Pleasant.Licensing;
using Pleasant.Processing;
using BelriZo.Business.AccessVerification;
using Quartz;
using SyslogNet.Client;
using Pleasant.Security;
using Newtonsoft.Json;
using System.Runtime.Remoting;
using System.Collections;
using System.Security.AccessControl;
using System.Text.RegularExpressions;
using BeltaTor;

#endregion

namespace BelriZo.Business
{
    /// <summary>
    /// Default implementation of IBelriZoBusinessLayer.
    /// </summary>
    public partial class BelriZoBusinessLayer : IBelriZoBusinessLayer
    {
        #region Credential Group Handling

        #region ReadNextLevel

        /// <summary>
        /// Returns the folder levels that DoReadNextLevel computes below the given group; a null
        /// credentialGroupId is forwarded as is.
        /// </summary>
        public IList<CredentialGroupLevel> ReadNextLevel(BelriZoDataContext dataContext, Guid? credentialGroupId)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadNextLevel(dataContext, credentialGroupId), requireMultipleDataContexts: true);
        }

        
        #endregion

        /// <summary>
        /// Runs DoCreatePrivateCredentialGroup for the given user id through the wrapper; nothing
        /// is returned to the caller.
        /// </summary>
        public void CreatePrivateCredentialGroup(BelriZoDataContext dataContext, Guid userId)
        {
            _businessWrapper.DoBusinessWork(() => DoCreatePrivateCredentialGroup(dataContext, userId), requireMultipleDataContexts: true);
        }

        #endregion

        #region Notification Handling

        /// <summary>
        /// Returns the Guid that DoCreateNotification produces for the new notification;
        /// usageComment defaults to null when the caller omits it.
        /// </summary>
        public Guid CreateNotification(BelriZoDataContext dataContext, Notification sourceNotification, string usageComment = null)
        {
            return _businessWrapper.DoBusinessWork(() => DoCreateNotification(dataContext, sourceNotification, usageComment), requireMultipleDataContexts: true);
        }

        /// <summary>
        /// Looks up one notification by its Guid through DoReadNotification and returns what that
        /// method yields.
        /// </summary>
        public Notification ReadNotification(BelriZoDataContext dataContext, Guid NotificationGuid)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadNotification(dataContext, NotificationGuid), requireMultipleDataContexts: true);
        }

        /// <summary>
        /// Forwards the credential object id to DoReadNotifications, which supplies the list of
        /// notifications attached to that object.
        /// </summary>
        public IList<Notification> ReadNotificationsByCredentialObject(BelriZoDataContext dataContext, Guid sourceCredentialId)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadNotifications(dataContext, sourceCredentialId), requireMultipleDataContexts: true);
        }

        /// <summary>
        /// Applies the changes in sourceNotification through DoUpdateNotification, passing along
        /// the optional usage comment.
        /// </summary>
        public void UpdateNotification(BelriZoDataContext dataContext, Notification sourceNotification, string usageComment = null)
        {
            _businessWrapper.DoBusinessWork(() => DoUpdateNotification(dataContext, sourceNotification, usageComment), requireMultipleDataContexts: true);
        }

        /// <summary>
        /// Removes the notification with the given Guid through DoDeleteNotification; the optional
        /// comment is forwarded unchanged.
        /// </summary>
        public void DeleteNotification(BelriZoDataContext dataContext, Guid NotificationGuid, string usageComment = null)
        {
            _businessWrapper.DoBusinessWork(() => DoDeleteNotification(dataContext, NotificationGuid, usageComment), requireMultipleDataContexts: true);
        }

        #endregion

        #region NotificationTrigger Handling

        /// <summary>
        /// Returns the Guid assigned by DoCreateNotificationTrigger; unlike the notification
        /// methods, trigger methods take no usage comment.
        /// </summary>
        public Guid CreateNotificationTrigger(BelriZoDataContext dataContext, NotificationTrigger sourceNotificationTrigger)
        {
            return _businessWrapper.DoBusinessWork(() => DoCreateNotificationTrigger(dataContext, sourceNotificationTrigger), requireMultipleDataContexts: true);
        }

        public NotificationTrigger ReadNotificationTrigger(BelriZoDataContext dataContext, Guid NotificationTriggerGuid)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadNotificationTrigger(dataContext, NotificationTriggerGuid), requireMultipleDataContexts: true);
        }

        /// <summary>
        /// Returns every trigger that DoReadNotificationTriggers reads; no filter argument is
        /// passed.
        /// </summary>
        public IList<NotificationTrigger> ReadNotificationTriggers(BelriZoDataContext dataContext)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadNotificationTriggers(dataContext), requireMultipleDataContexts: true);
        }

        public void UpdateNotificationTrigger(BelriZoDataContext dataContext, NotificationTrigger sourceNotificationTrigger)
        {
            _businessWrapper.DoBusinessWork(() => DoUpdateNotificationTrigger(dataContext, sourceNotificationTrigger), requireMultipleDataContexts: true);
        }

        public void DeleteNotificationTrigger(BelriZoDataContext dataContext, Guid NotificationTriggerGuid)
        {
            _businessWrapper.DoBusinessWork(() => DoDeleteNotificationTrigger(dataContext, NotificationTriggerGuid), requireMultipleDataContexts: true);
        }

        /// <summary>
        /// Given a credential object action id, returns the path strings that
        /// DoReadPathsWhereNotificationTriggerIsUsed builds for the places where the trigger is
        /// used.
        /// </summary>
        public IList<string> ReadPathsWhereNotificationTriggerIsUsed(BelriZoDataContext dataContext, Guid credObjActionId)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadPathsWhereNotificationTriggerIsUsed(dataContext, credObjActionId), requireMultipleDataContexts: true);
        }

        #endregion

        #region RequireComment Handling

        /// <summary>
        /// Creates a require-comment rule through DoCreateRequireComment and returns its new Guid.
        /// </summary>
        public Guid CreateRequireComment(BelriZoDataContext dataContext, RequireComment sourceRequireComment, string usageComment = null)
        {
            return _businessWrapper.DoBusinessWork(() => DoCreateRequireComment(dataContext, sourceRequireComment, usageComment), requireMultipleDataContexts: true);
        }

        public RequireComment ReadRequireComment(BelriZoDataContext dataContext, Guid requireCommentGuid)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadRequireComment(dataContext, requireCommentGuid), requireMultipleDataContexts: true);
        }

        /// <summary>
        /// Returns the require-comment rules attached to the given credential object, as listed by
        /// DoReadRequireCommentsByCredentialObject.
        /// </summary>
        public IList<RequireComment> ReadRequireCommentsByCredentialObject(BelriZoDataContext dataContext, Guid sourceCredentialId)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadRequireCommentsByCredentialObject(dataContext, sourceCredentialId), requireMultipleDataContexts: true);
        }

        public void UpdateRequireComment(BelriZoDataContext dataContext, RequireComment sourceRequireComment, string usageComment = null)
        {
            _businessWrapper.DoBusinessWork(() => DoUpdateRequireComment(dataContext, sourceRequireComment, usageComment), requireMultipleDataContexts: true);
        }

        public void DeleteRequireComment(BelriZoDataContext dataContext, Guid requireCommentGuid, string usageComment = null)
        {
            _businessWrapper.DoBusinessWork(() => DoDeleteRequireComment(dataContext, requireCommentGuid, usageComment), requireMultipleDataContexts: true);
        }

        /// <summary>
        /// Answers whether the named action on the given credential object needs a comment; the
        /// decision is made entirely in DoIsCommentRequired.
        /// </summary>
        public bool IsCommentRequired(BelriZoDataContext dataContext, Guid credObjId, string actionName)
        {
            return _businessWrapper.DoBusinessWork(() => DoIsCommentRequired(dataContext, credObjId, actionName), requireMultipleDataContexts: true);
        }

        /// <summary>
        /// Takes only the data context, so the answer from DoIsCommentRequiredForOfflineSync
        /// depends on no object or action argument.
        /// </summary>
        public bool IsCommentRequiredForOfflineSync(BelriZoDataContext dataContext)
        {
            return _businessWrapper.DoBusinessWork(() => DoIsCommentRequiredForOfflineSync(dataContext), requireMultipleDataContexts: true);
        }

        #endregion

        #region CommentTrigger Handling

        /// <summary>
        /// Returns the Guid created by DoCreateCommentTrigger for the supplied trigger.
        /// </summary>
        public Guid CreateCommentTrigger(BelriZoDataContext dataContext, CommentTrigger sourceCommentTrigger)
        {
            return _businessWrapper.DoBusinessWork(() => DoCreateCommentTrigger(dataContext, sourceCommentTrigger), requireMultipleDataContexts: true);
        }

        public CommentTrigger ReadCommentTrigger(BelriZoDataContext dataContext, Guid commentTriggerId)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadCommentTrigger(dataContext, commentTriggerId), requireMultipleDataContexts: true);
        }

        public IList<CommentTrigger> ReadCommentTriggers(BelriZoDataContext dataContext)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadCommentTriggers(dataContext), requireMultipleDataContexts: true);
        }

        public void UpdateCommentTrigger(BelriZoDataContext dataContext, CommentTrigger sourceCommentTrigger)
        {
            _businessWrapper.DoBusinessWork(() => DoUpdateCommentTrigger(dataContext, sourceCommentTrigger), requireMultipleDataContexts: true);
        }

        public void DeleteCommentTrigger(BelriZoDataContext dataContext, Guid commentTriggerId)
        {
            _businessWrapper.DoBusinessWork(() => DoDeleteCommentTrigger(dataContext, commentTriggerId), requireMultipleDataContexts: true);
        }

        /// <summary>
        /// Mirrors the notification-trigger path lookup, but goes through
        /// DoReadPathsWhereCommentTriggerIsUsed.
        /// </summary>
        public IList<string> ReadPathsWhereCommentTriggerIsUsed(BelriZoDataContext dataContext, Guid credObjActionId)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadPathsWhereCommentTriggerIsUsed(dataContext, credObjActionId), requireMultipleDataContexts: true);
        }

        #endregion

        #region PermissionSet Handling

        /// <summary>
        /// Returns the id that DoCreatePermissionSet assigns to the new permission set.
        /// </summary>
        public Guid CreatePermissionSet(BelriZoDataContext dataContext, PermissionSet sourcePermissionSet)
        {
            return _businessWrapper.DoBusinessWork(() => DoCreatePermissionSet(dataContext, sourcePermissionSet), requireMultipleDataContexts: true);
        }

        public PermissionSet ReadPermissionSet(BelriZoDataContext dataContext, Guid permissionSetId)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadPermissionSet(dataContext, permissionSetId), requireMultipleDataContexts: true);
        }

        public IList<PermissionSet> ReadPermissionSets(BelriZoDataContext dataContext)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadPermissionSets(dataContext), requireMultipleDataContexts: true);
        }

        public void UpdatePermissionSet(BelriZoDataContext dataContext, PermissionSet sourcePermissionSet)
        {
            _businessWrapper.DoBusinessWork(() => DoUpdatePermissionSet(dataContext, sourcePermissionSet), requireMultipleDataContexts: true);
        }

        /// <summary>
        /// Deletes by id through DoDeletePermissionSet; GetPermissionSetInUse is a separate call
        /// and is not run here first.
        /// </summary>
        public void DeletePermissionSet(BelriZoDataContext dataContext, Guid permissionSetId)
        {
            _businessWrapper.DoBusinessWork(() => DoDeletePermissionSet(dataContext, permissionSetId), requireMultipleDataContexts: true);
        }

        /// <summary>
        /// Returns the in-use flag computed by DoGetPermissionSetInUse for the given permission set
        /// id.
        /// </summary>
        public bool GetPermissionSetInUse(BelriZoDataContext dataContext, Guid permissionSetId)
        {
            return _businessWrapper.DoBusinessWork(() => DoGetPermissionSetInUse(dataContext, permissionSetId), requireMultipleDataContexts: true);
        }

        #endregion

        #region ClientConfig Handling

        public Guid CreateClientConfig(BelriZoDataContext dataContext, ClientConfig sourceClientConfig)
        {
            return _businessWrapper.DoBusinessWork(() => DoCreateClientConfig(dataContext, sourceClientConfig), requireMultipleDataContexts: true);
        }

        /// <summary>
        /// Client configuration is looked up by the pair of user id and client string, not by its
        /// own id, while deletion takes the configuration id.
        /// </summary>
        public ClientConfig ReadClientConfig(BelriZoDataContext dataContext, Guid userId, string client)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadClientConfig(dataContext, userId, client), requireMultipleDataContexts: true);
        }

        public IList<ClientConfig> ReadClientConfigs(BelriZoDataContext dataContext)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadClientConfigs(dataContext), requireMultipleDataContexts: true);
        }

        public void UpdateClientConfig(BelriZoDataContext dataContext, ClientConfig sourceClientConfig)
        {
            _businessWrapper.DoBusinessWork(() => DoUpdateClientConfig(dataContext, sourceClientConfig), requireMultipleDataContexts: true);
        }

        public void DeleteClientConfig(BelriZoDataContext dataContext, Guid clientConfigId)
        {
            _businessWrapper.DoBusinessWork(() => DoDeleteClientConfig(dataContext, clientConfigId), requireMultipleDataContexts: true);
        }

        #endregion

        #region ConfigRule Handling

        public Guid CreateConfigRule(BelriZoDataContext dataContext, ConfigRule sourceConfigRule)
        {
            return _businessWrapper.DoBusinessWork(() => DoCreateConfigRule(dataContext, sourceConfigRule), requireMultipleDataContexts: true);
        }

        /// <summary>
        /// Users and roles have separate readers for config rules, and ReadDefaultConfigRule
        /// returns a single rule rather than a list.
        /// </summary>
        public IList<ConfigRule> ReadConfigRulesForUsers(BelriZoDataContext dataContext)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadConfigRulesForUsers(dataContext), requireMultipleDataContexts: true);
        }

        public IList<ConfigRule> ReadConfigRulesForRoles(BelriZoDataContext dataContext)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadConfigRulesForRoles(dataContext), requireMultipleDataContexts: true);
        }

        public ConfigRule ReadDefaultConfigRule(BelriZoDataContext dataContext)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadDefaultConfigRule(dataContext), requireMultipleDataContexts: true);
        }

        /// <summary>
        /// Returns the day count that DoGetDaysTillOfflineExpiryForUser computes for the given
        /// user.
        /// </summary>
        public int GetDaysTillOfflineExpiryForUser(BelriZoDataContext dataContext, Guid userId)
        {
            return _businessWrapper.DoBusinessWork(() => DoGetDaysTillOfflineExpiryForUser(dataContext, userId), requireMultipleDataContexts: true);
        }

        public void UpdateConfigRule(BelriZoDataContext dataContext, ConfigRule sourceConfigRule)
        {
            _businessWrapper.DoBusinessWork(() => DoUpdateConfigRule(dataContext, sourceConfigRule), requireMultipleDataContexts: true);
        }

        public void DeleteConfigRule(BelriZoDataContext dataContext, Guid configRuleId)
        {
            _businessWrapper.DoBusinessWork(() => DoDeleteConfigRule(dataContext, configRuleId), requireMultipleDataContexts: true);
        }

        #endregion

        #region Auditing

        /// <summary>
        /// Returns the details of one audit entry by id; ReadAuditDisplay returns the list form for
        /// display.
        /// </summary>
        public AuditResultDetails ReadAuditDetails(BelriZoDataContext dataContext, Guid id)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadAuditDetails(dataContext, id), requireMultipleDataContexts: true);
        }

        public IList<AuditResultDisplay> ReadAuditDisplay(BelriZoDataContext dataContext)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadAuditDisplay(dataContext), requireMultipleDataContexts: true);
        }

        #endregion

        /// <summary>
        /// Returns the audit events as strings prepared by DoReadAuditEventsForCsvExport; the JSON
        /// variant below returns the same list type.
        /// </summary>
        public IList<string> ReadAuditEventsForCsvExport(BelriZoDataContext dataContext)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadAuditEventsForCsvExport(dataContext), requireMultipleDataContexts: true);
        }

        public IList<string> ReadAuditEventsForJsonExport(BelriZoDataContext dataContext)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadAuditEventsForJsonExport(dataContext), requireMultipleDataContexts: true);
        }

        #region Audit Log Settings

        /// <summary>
        /// Assignable events are read separately from fixed events; only assignable events have an
        /// update method in this group.
        /// </summary>
        public IList<LogSettingsAssignableEvent> ReadAssignableEventsForSettings(BelriZoDataContext dataContext)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadAssignableEventsForSettings(dataContext), requireMultipleDataContexts: true);
        }

        public IList<LogSettingsFixedEvent> ReadFixedEventsForSettings(BelriZoDataContext dataContext)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadFixedEventsForSettings(dataContext), requireMultipleDataContexts: true);
        }

        /// <summary>
        /// Sets the enabled flag of one assignable audit event, identified by id, to newEnabled.
        /// </summary>
        public void UpdateAssignableEventForSettings(BelriZoDataContext dataContext, Guid id, bool newEnabled)
        {
            _businessWrapper.DoBusinessWork(() => DoUpdateAssignableEventForSettings(dataContext, id, newEnabled), requireMultipleDataContexts: true);
        }

        #endregion

        /// <summary>
        /// Returns the proxy credential data that DoReadCredentialsForSsoUse produces for the given
        /// list of credential ids.
        /// </summary>
        public List<ProxyCredentialData> ReadCredentialsForSsoUse(BelriZoDataContext dataContext, List<Guid> credentialIds)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadCredentialsForSsoUse(dataContext, credentialIds), requireMultipleDataContexts: true);
        }

        /// <summary>
        /// Records, through DoLogSsoHttpReplacement, the credential id and URL involved in an SSO
        /// HTTP replacement.
        /// </summary>
        public void LogSsoHttpReplacement(BelriZoDataContext dataContext, Guid credentialId, string url)
        {
            _businessWrapper.DoBusinessWork(() => DoLogSsoHttpReplacement(dataContext, credentialId, url), requireMultipleDataContexts: true);
        }

        public void DeleteProxyRootCertificate(BelriZoDataContext dataContext)
        {
            _businessWrapper.DoBusinessWork(() => DoDeleteProxyRootCertificate(dataContext), requireMultipleDataContexts: true);
        }

        /// <summary>
        /// The only public method in this group without a data context; it passes login name,
        /// password, IP address and unique id straight to DoGetMssqlSsoCredInfo and returns its
        /// result.
        /// </summary>
        public MssqlCredInfo GetMssqlSsoCredInfo(string loginUsername, string loginPassword, string ipAddress, string uniqueId)
        {
            return _businessWrapper.DoBusinessWork(() => DoGetMssqlSsoCredInfo(loginUsername, loginPassword, ipAddress, uniqueId), requireMultipleDataContexts: true);
        }

        /// <summary>
        /// Stores a key/value setting through DoSaveOrUpdateSetting; restrictLogging is forwarded
        /// unchanged.
        /// </summary>
        public void SaveOrUpdateSetting(BelriZoDataContext dataContext, string key, string value, bool restrictLogging)
        {
            _businessWrapper.DoBusinessWork(() => DoSaveOrUpdateSetting(dataContext, key, value, restrictLogging), requireMultipleDataContexts: true);
        }

        #region Attachments

        /// <summary>
        /// Returns the attachment with the given id as loaded by DoLoadAttachmentData.
        /// </summary>
        public FileAttachment LoadAttachmentData(BelriZoDataContext dataContext, Guid attachmentId)
        {
            return _businessWrapper.DoBusinessWork(() => DoLoadAttachmentData(dataContext, attachmentId), requireMultipleDataContexts: true);
        }

        /// <summary>
        /// The type argument bool is given explicitly for the wrapper, and the value
        /// DoCreateAttachment returns is discarded, so callers get nothing back.
        /// </summary>
        public void CreateAttachment(BelriZoDataContext dataContext, FileAttachment attachment)
        {
            _businessWrapper.DoBusinessWork<bool>(() => DoCreateAttachment(dataContext, attachment), requireMultipleDataContexts: true);
        }

        /// <summary>
        /// An attachment is deleted by the pair of credential id and model id, while it is loaded
        /// by a single attachment id.
        /// </summary>
        public void DeleteAttachment(BelriZoDataContext dataContext, Guid credentialId, Guid modelId)
        {
            _businessWrapper.DoBusinessWork(() => DoDeleteAttachment(dataContext, credentialId, modelId), requireMultipleDataContexts: true);
        }

        #endregion

        #region SMTP Configuration
        public SmtpConfig ReadSmtpConfig(BelriZoDataContext dataContext)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadSmtpConfig(dataContext), requireMultipleDataContexts: true);
        }

        public void UpdateSmtpConfig(BelriZoDataContext dataContext, SmtpConfig smtpConfig)
        {
            _businessWrapper.DoBusinessWork(() => DoUpdateSmtpConfig(dataContext, smtpConfig), requireMultipleDataContexts: true);
        }

        /// <summary>
        /// Returns the server information that DoGetServerInfo assembles; it sits beside the SMTP
        /// methods but takes no SMTP input.
        /// </summary>
        public AboutServer GetServerInfo(BelriZoDataContext dataContext)
        {
            return _businessWrapper.DoBusinessWork(() => DoGetServerInfo(dataContext), requireMultipleDataContexts: true);
        }

        public bool IsOfflineAvailable(BelriZoDataContext dataContext)
        {
            return _businessWrapper.DoBusinessWork(() => DoIsOfflineAvailable(dataContext), requireMultipleDataContexts: true);
        }

        #endregion

        /// <summary>
        /// Calls DoChangeSysLogConfiguration with host, port, facility and enabled flag, and
        /// returns its boolean result to the caller.
        /// </summary>
        public bool UpdateSysLogConfiguration(BelriZoDataContext dataContext, string host, short port, Facility facility, bool isEnabled)
        {
            return _businessWrapper.DoBusinessWork(() => DoChangeSysLogConfiguration(dataContext, host, port, facility, isEnabled), requireMultipleDataContexts: true);
        }

        public SysLogConfiguration ReadSysLogConfiguration(BelriZoDataContext dataContext)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadSysLogConfiguration(dataContext), requireMultipleDataContexts: true);
        }

        #region Free Trial & Advance Mode

        /// <summary>
        /// Returns the boolean from DoCanUserAddEntry for the given credential group id;
        /// DoCreateCredential below applies its own trial limit as well.
        /// </summary>
        public bool CanUserAddEntry(BelriZoDataContext dataContext, Guid credentialGroupId)
        {
            return _businessWrapper.DoBusinessWork(() => DoCanUserAddEntry(dataContext, credentialGroupId), requireMultipleDataContexts: true);
        }

        public bool CanUserAddGroup(BelriZoDataContext dataContext, Guid credentialGroupId)
        {
            return _businessWrapper.DoBusinessWork(() => DoCanUserAddGroup(dataContext, credentialGroupId), requireMultipleDataContexts: true);
        }

        #endregion

        #region ReportTriggers
        /// <summary>
        /// Creates a scheduled report from the email parameters and cron expression; the processing
        /// engine is handed to DoCreateReportTrigger as well.
        /// </summary>
        public void CreateReportTrigger(BelriZoDataContext dataContext, ReportEmailParameters parameters, string cronExpression, IProcessingEngine engine)
        {
            _businessWrapper.DoBusinessWork(() => DoCreateReportTrigger(dataContext, parameters, cronExpression, engine), requireMultipleDataContexts: true);
        }

        /// <summary>
        /// Report triggers are addressed by processor id, and an update passes a new cron
        /// expression and engine along with the parameters.
        /// </summary>
        public void UpdateReportTrigger(BelriZoDataContext dataContext, Guid processorId, ReportEmailParameters parameters, string cronExpression, IProcessingEngine engine)
        {
            _businessWrapper.DoBusinessWork(() => DoUpdateReportTrigger(dataContext, processorId, parameters,cronExpression, engine), requireMultipleDataContexts: true);
        }


        public IList<ReportTrigger> GetAllReportTriggers(BelriZoDataContext dataContext)
        {
            return _businessWrapper.DoBusinessWork(() => DoGetAllReportTriggers(dataContext), requireMultipleDataContexts: true);
        }

        public void DeleteReportTrigger(BelriZoDataContext dataContext, Guid processorId)
        {
            _businessWrapper.DoBusinessWork(() => DoDeleteReportTrigger(dataContext, processorId), requireMultipleDataContexts: true);
        }

        /// <summary>
        /// Returns the single report trigger for the given processor id as produced by
        /// DoGetReportTrigger.
        /// </summary>
        public ReportTrigger GetReportTrigger(BelriZoDataContext dataContext, Guid processorId)
        {
            return _businessWrapper.DoBusinessWork(() => DoGetReportTrigger(dataContext, processorId), requireMultipleDataContexts: true);
        }
        #endregion

        #region Credential

        /// <summary>
        /// Creates a credential entry under an existing folder and returns its id, or throws when a
        /// check fails.
        /// </summary>
        private Guid DoCreateCredential(BelriZoDataContext dataContext, Credential sourceCredential)
        {
            // Every repository call below runs inside this one scope, which is disposed when the
            // method returns or throws.
            using (DataScope ds = new DataScope())
            {
                IUser currentUser = dataContext.CurrentUser;

                // The entry limit is enforced only while PasswordServerActivation.IsRegistered is
                // false.
                if (!PasswordServerActivation.IsRegistered)
                {
                    // Counts every credential in the repository that has a folder, not only the
                    // caller's, and loads them all into a list before counting.
                    List<ICredential> entries = ds.Repository.Linq<ICredential>().Where(cr => cr.CredentialGroup != null).ToList();
                    // With 19 such entries the create goes on; with 20 it is refused, so an
                    // unregistered installation stops at 20 foldered entries.
                    if (entries.Count() >= 20)
                    {
                        throw new BLFaultExceptionAccessDenied(ErrorMessageTrialModeLimitReached);
                    }
                }

                // The parent is looked up before any permission check, so a missing folder is
                // reported as an invalid argument rather than as access denied.
                ICredentialGroup parent = ds.Repository.SingleOrDefault<ICredentialGroup>(sourceCredential.CredentialGroupId);
                if (parent == null)
                {
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageCredentialGroupNotFound);
                }

                // Permission is checked on the parent folder with the AddEntries selector, since
                // the new entry has no id in the store yet.
                if (!_accessVerifier.UserHasPermissionOnObject(currentUser, parent.Id, p => p.AddEntries))
                {
                    // The denied attempt is audited with the parent as the object before the
                    // exception is thrown, so refusals leave an audit record.
                    _auditService.Denied(dataContext, AuditEventBase.CredentialCreated, new AuditObjects(parentCredentialObject: parent));

                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + currentUser.UserName + "\" does not have permission to create an entry in parent folder \"" + parent.Name + "\".");
                }

                // The AddEntries notification for the parent is sent here, before the entry is
                // copied and flushed, so it is sent even if a later step throws.
                var notificationArgs = BelriZoNotificationArgs.Create(parent, x => x.AddEntries, action: "Added Entry To Folder");
                _notificationService.Send(dataContext, notificationArgs);

                ICredential newCredential = ds.Repository.New<ICredential>();
                // A caller-supplied non-empty id is kept; Guid.Empty is replaced with a fresh
                // Guid, so a source with an empty id still gets a concrete id.
                newCredential.Id = sourceCredential.Id == Guid.Empty ? Guid.NewGuid() : sourceCredential.Id;

                // Copies the source's values onto the new data model inside the same scope; the
                // three boolean arguments are all passed as true.
                sourceCredential.CopyToDataModel(ds, newCredential, true, true, true);

                if (newCredential.Id == Guid.Empty)
                {
                    ds.Repository.CreateAndFlush(newCredential);
                }
                else
                {
                    // Passing the id explicitly makes the stored key equal the id returned to the
                    // caller.
                    ds.Repository.CreateAndFlush(newCredential, newCredential.Id);
                }

                // The success audit runs only after the flush has returned, so it refers to an
                // entry that has been written.
                _auditService.Success(dataContext, AuditEventBase.CredentialCreated, new AuditObjects(credentialObject: newCredential));

                return newCredential.Id;
            }
        }

        /// <summary>
        /// Returns the given credential converted for the current user, or throws when the entry is
        /// missing or the user may not see it.
        /// </summary>
        private Credential DoReadCredential(BelriZoDataContext dataContext, Guid credentialId)
        {
            using (DataScope ds = new DataScope())
            {
                IUser currentUser = dataContext.CurrentUser;

                // The existence check comes first, so an unknown id gives the not-found error even
                // for users who could not view it.
                ICredential credential = ds.Repository.SingleOrDefault<ICredential>(credentialId);
                if (credential == null)
                {
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageCredentialNotFound);
                }

                // Access is granted when the user has ViewEntryNames on the entry itself, or
                // failing that on its parent; only when both checks fail is the request refused.
                if (!_accessVerifier.UserHasPermissionOnObject(currentUser, credentialId, p => p.ViewEntryNames))
                {
                    if (!_accessVerifier.UserHasPermissionOnParent(currentUser, credentialId, p => p.ViewEntryNames))
                    {
                        // Unlike the create path, a refused read throws without writing a denied
                        // audit record.
                        throw new BLFaultExceptionAccessDenied("Access denied. \"" + currentUser.UserName + "\" does not have permission to read entry \"" + credential.Name + "\".");
                    }
                }

                // The conversion gets the current user as well as the data model.
                var result = Credential.FromDataModel(credential, dataContext.CurrentUser);

                // The notification uses the ViewEntryContents selector, while the access check
                // above used ViewEntryNames; it is sent after the result is built and before it is
                // returned.
                var notificationArgs = BelriZoNotificationArgs.Create(credential, x => x.ViewEntryContents, action: "Viewed Entry");
                _notificationService.Send(dataContext, notificationArgs);

                return result;
            }
        }
        #endregion
    }
}
