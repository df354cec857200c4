/*
 * Manages credential hosts that drive scheduled password rotation: creating and deleting them,
 * attaching them to a folder or entry, and changing the passwords of the credentials beneath. The
 * wrapper methods at the top pass their Do* counterparts to BusinessWrapper.DoBusinessWork. Most
 * Do* methods check the licensed feature, a required usage comment and the caller's
 * ModifyPasswordAutoChangeSettings permission, then work inside a DataScope, notify, audit and
 * flush. Creating a host registers a scheduled trigger carrying the host id with the processing
 * engine, and stores the trigger id on the host so that deletion can unregister it.
 * DoChangePasswords expands scheduled objects into credentials and hands each to
 * ApplyPasswordChangeProcess, which saves a new password, asks the host to change it, and restores
 * the old password if that fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.Core.Internal;
using BelriZo.Business.AccessVerification;
using BelriZo.Business.Data;
using Pleasant;
using MelveTec;
using BelriZo.Business.Notifications;
using Pleasant.Processing;
using BelriZo.Localization;
using SelviTia.Support.Wpf;
using SelviTia.Support;
using Pleasant.Extensions;
using ITriggerInstance = BelriZo.Business.Data.ITriggerInstance;
using IScheduledTrigger = BelriZo.Business.Data.IScheduledTrigger;
using IProcessorInstance = BelriZo.Business.Data.IProcessorInstance;

namespace BelriZo.Business.PasswordAutoChange
{
    public class PasswordAutoChangeBusinessLayer : IPasswordAutoChangeBusinessLayer
    {
        /// <summary>
        /// Thrown by delete, select and change-passwords when a host id does not resolve. Select
        /// also throws it when the host is owned by a group that is not the target object or one of
        /// its ancestors.
        /// </summary>
        public const string ErrorMessageCredentialHostNotFound = "Cannot find the requested credential host";
        /// <summary>
        /// Thrown by VerifyRegistrationPermission when the activation lacks the PasswordAutoChanger
        /// feature.
        /// </summary>
        public const string ErrorMessageNoEnterprisePlusFeatures = "This feature is available in the Enterprise+ version.";

        private readonly BusinessWrapper _businessWrapper;
        private readonly AccessVerifier _accessVerifier;
        private readonly IAuditService _auditService;
        /// <summary>
        /// Resolved on first use through Value, so constructing this layer does not build the
        /// engine. Only trigger registration and removal touch it.
        /// </summary>
        private readonly Lazy<IProcessingEngine> _processingEngine;
        private readonly IBelriZoNotificationService _notificationService;


        public PasswordAutoChangeBusinessLayer(IAuditService auditService,
            Lazy<IProcessingEngine> processingEngine,
            IBelriZoNotificationService notificationService)
        {
            // Both helpers are created here rather than injected. _accessVerifier is also passed
            // into CredentialHost.FromDataModel when hosts are listed.
            _businessWrapper = new BusinessWrapper();
            _accessVerifier = new AccessVerifier();
            _auditService = auditService;
            _processingEngine = processingEngine;
            _notificationService = notificationService;
        }

        /// <summary>
        /// The public methods up to ChangePasswords each run their Do* counterpart through
        /// DoBusinessWork with the flag set to true. The Do* methods are public as well and can be
        /// called without the wrapper.
        /// </summary>
        public IList<CredentialHost> ReadCredentialHostsByCredentialObject(BelriZoDataContext dataContext, Guid credentialObjectId)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadCredentialHostsByCredentialObject(dataContext, credentialObjectId), true);
        }

        public Guid CreateCredentialHost(BelriZoDataContext dataContext, CredentialHost sourcehost, string usageComment = null)
        {
            return _businessWrapper.DoBusinessWork(() => DoCreateCredentialHost(dataContext, sourcehost, usageComment), true);
        }

        public void DeleteCredentialHost(BelriZoDataContext dataContext, Guid id, string usageComment = null)
        {
            _businessWrapper.DoBusinessWork(() => DoDeleteCredentialHost(dataContext, id, usageComment), true);
        }

        /// <summary>
        /// Takes the host object rather than an id, and does no feature or permission check of its
        /// own.
        /// </summary>
        public void PrepareCredentialHostForRemoval(ICredentialHost host)
        {
            _businessWrapper.DoBusinessWork(() => DoPrepareCredentialHostForRemoval(host), true);
        }

        public void SelectCredentialHost(BelriZoDataContext dataContext, Guid credentialHostId, Guid requestingCredentialObjectId, string usageComment = null)
        {
            _businessWrapper.DoBusinessWork(() => DoSelectCredentialHost(dataContext, credentialHostId, requestingCredentialObjectId, usageComment), true);
        }

        public void DeselectCredentialHost(BelriZoDataContext dataContext, Guid credentialHostId, Guid requestingCredentialObjectId, string usageComment = null)
        {
            _businessWrapper.DoBusinessWork(() => DoDeselectCredentialHost(dataContext, credentialHostId, requestingCredentialObjectId, usageComment), true);
        }

        /// <summary>
        /// When credentialObjectId is given, only that folder or entry is processed.
        /// abortOnException decides whether one credential's failure ends the whole run.
        /// </summary>
        public void ChangePasswords(BelriZoDataContext dataContext, Guid credentialHostId, Guid? credentialObjectId = null, bool abortOnException = false)
        {
            _businessWrapper.DoBusinessWork(() => DoChangePasswords(dataContext, credentialHostId, credentialObjectId, abortOnException), true);
        }

        /// <summary>
        /// Builds a trigger named from the host's name and id. For example, host "Web" gives
        /// "PasswordAutoChangeTrigger_Web_HostID(" plus the id plus ")". Its enabled flag and cron
        /// expression are copied from the host at this moment.
        /// </summary>
        private Guid CreateScheduledTriggerAndProcessor(ICredentialHost host)
        {
            IScheduledTrigger trigger = EntityFactory.Create<IScheduledTrigger>();
            trigger.Name = "PasswordAutoChangeTrigger_" + host.Name + "_HostID(" + host.Id.ToString() + ")";
            trigger.Enabled = host.IsEnabled;
            trigger.CronExpression = host.Schedule;

            IProcessorInstance processorInstance = EntityFactory.Create<IProcessorInstance>();
            processorInstance.ActualProcessorType = typeof(PasswordAutoChangeProcessor);
            // The parameter object carries only the host id; nothing else about the host is stored
            // on the trigger.
            processorInstance.ParameterObject = new PasswordAutoChangeProcessorParameters()
            {
                CredentialHostId = host.Id
            };

            // Clearing first leaves this processor as the trigger's only one.
            trigger.Processors.Clear();
            trigger.Processors.Add(processorInstance);

            // If Register throws, Unregister is attempted to undo any partial registration and the
            // original exception is rethrown. If Unregister itself throws, its exception
            // propagates instead.
            try
            {
                _processingEngine.Value.Register(trigger);
            }
            catch (Exception)
            {
                _processingEngine.Value.Unregister(trigger);
                throw;
            }
            // The id is read after registration; DoCreateCredentialHost stores it in the host's
            // TriggerId.
            return trigger.Id;
        }

        private void DeleteScheduledTriggerAndProcessor(Guid triggerId)
        {
            // An empty id means the host holds no trigger reference, so there is nothing to look
            // up.
            if (triggerId == Guid.Empty)
            {
                return;
            }
            // Lookup and unregister failures are swallowed, so host removal proceeds even when the
            // engine no longer knows the trigger.
            try
            {
                var trigger = _processingEngine.Value.Single<ITriggerInstance>(triggerId);
                _processingEngine.Value.Unregister(trigger);
            }
            catch (Exception)
            { }
        }

        public void DoPrepareCredentialHostForRemoval(ICredentialHost host)
        {
            // The trigger goes first, then the host's ScheduledCredentialObjects collection is
            // emptied. DoDeleteCredentialHost calls this just before auditing and DeleteAndFlush.
            DeleteScheduledTriggerAndProcessor(host.TriggerId);
            host.ScheduledCredentialObjects.Clear();
        }

        public IList<CredentialHost> DoReadCredentialHostsByCredentialObject(BelriZoDataContext dataContext, Guid credentialObjectId)
        {
            // The feature check runs before any data is read, so an unlicensed call fails without
            // touching the repository.
            VerifyRegistrationPermission();

            using (var dataScope = new DataScope())
            {
                var credObj = dataScope.Repository.SingleOrDefault<ICredentialObject>(credentialObjectId);

                if (credObj == null)
                {
                    throw new BLFaultExceptionInvalidArgument("Cannot find the requested folder or entry.");
                }
                VerifyUserPermission(dataContext, credObj);
                // Loads every host and keeps those owned by the object or one of its ancestors.
                // For an entry in folder B under root A, hosts owned by A or B are returned, and a
                // host owned by a sibling folder C is not. Each kept host is converted with the
                // object as context.
                var result = dataScope.Repository.List<ICredentialHost>().Where(h => IsCredentialHostOwnerIsEqualOrHigherOnTree(h, credObj)).Select(x => CredentialHost.FromDataModel(dataContext, x, credObj, _accessVerifier)).ToList();
                return result;
            }
        }

        /// <summary>
        /// Walks from the given object up through GetParent until null, and returns true at the
        /// first node whose id equals the host's owner group id. Equality counts, so a folder's own
        /// host qualifies; no match up to the root gives false.
        /// </summary>
        private bool IsCredentialHostOwnerIsEqualOrHigherOnTree(ICredentialHost host, ICredentialObject currentCredentialObject)
        {
            var rootObj = currentCredentialObject;
            while (rootObj != null)
            {
                if (host.OwnerCredentialGroup.Id == rootObj.Id)
                {
                    return true;
                }
                rootObj = rootObj.GetParent();
            }

            return false;
        }

        public Guid DoCreateCredentialHost(BelriZoDataContext dataContext, CredentialHost sourcehost, string usageComment = null)
        {
            VerifyRegistrationPermission();

            using (var dataScope = new DataScope())
            {
                // The comment rule is judged on sourcehost.OwnerCredentialGroupId, before the data
                // model exists. The permission check waits until CopyToDataModel has resolved
                // OwnerCredentialGroup.
                var hasComment = RequireCommentHelper.IsCommentRequired(dataContext.CurrentUser, sourcehost.OwnerCredentialGroupId, ct => ct.ModifyPasswordAutoChangeSettings);
                if (hasComment && string.IsNullOrWhiteSpace(usageComment))
                    throw new BLFaultExceptionRequireComment("Comment required.");

                // A caller-supplied id is kept, and only an empty one is replaced by a new Guid.
                // It is written back onto sourcehost before CopyToDataModel runs.
                sourcehost.Id = sourcehost.Id == Guid.Empty ? Guid.NewGuid() : sourcehost.Id;
                ICredentialHost dataModel = dataScope.Repository.New<ICredentialHost>();
                sourcehost.CopyToDataModel(dataScope, dataModel);
                VerifyUserPermission(dataContext, dataModel.OwnerCredentialGroup);

                // The notification is sent before the trigger is registered and before the host is
                // saved, so it precedes both of those steps.
                IBelriZoNotificationArgs args = BelriZoNotificationArgs.Create(dataModel.OwnerCredentialGroup,
                    x => x.ModifyPasswordAutoChangeSettings, "Added Credential Host");
                _notificationService.Send(dataContext, args, usageComment);

                // Registration happens before the host is created in the repository, so TriggerId
                // is already set when CreateAndFlush writes the host.
                dataModel.TriggerId = CreateScheduledTriggerAndProcessor(dataModel);
                _auditService.Success(dataContext, AuditEventBase.CredentialHostCreated, new AuditObjects
                    {
                        UsageComment = usageComment,
                        AuditData = (AuditData)null,
                        CredentialHost = dataModel
                    }
                );
                // The host is created under its own id, which is the value returned to the caller.
                dataScope.Repository.CreateAndFlush<ICredentialHost>(dataModel, dataModel.Id);

                return dataModel.Id;
            }
        }

        public void DoDeleteCredentialHost(BelriZoDataContext dataContext, Guid credentialHostId, string usageComment = null)
        {
            VerifyRegistrationPermission();

            using (var dataScope = new DataScope())
            {
                var currentUser = dataContext.CurrentUser;

                // Unlike create, the host is loaded first, because the comment rule and permission
                // are judged on its stored owner group.
                var dataModel = dataScope.Repository.SingleOrDefault<ICredentialHost>(credentialHostId);
                if (dataModel == null)
                {
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageCredentialHostNotFound);
                }

                var hasComment = RequireCommentHelper.IsCommentRequired(currentUser, dataModel.OwnerCredentialGroup.Id, ct => ct.ModifyPasswordAutoChangeSettings);
                if (hasComment && string.IsNullOrWhiteSpace(usageComment))
                    throw new BLFaultExceptionRequireComment("Comment required.");

                VerifyUserPermission(dataContext, dataModel.OwnerCredentialGroup);

                IBelriZoNotificationArgs args = BelriZoNotificationArgs.Create(dataModel.OwnerCredentialGroup,
                    x => x.ModifyPasswordAutoChangeSettings, "Deleted Credential Host");
                _notificationService.Send(dataContext, args, usageComment);

                // Unregisters the trigger and empties the host's scheduled objects before the
                // audit record and the delete.
                DoPrepareCredentialHostForRemoval(dataModel);

                _auditService.Success(dataContext, AuditEventBase.CredentialHostDeleted, new AuditObjects
                    {
                        UsageComment = usageComment,
                        AuditData = (AuditData)null,
                        CredentialHost = dataModel
                    }
                );
                dataScope.Repository.DeleteAndFlush(dataModel);
            }
        }

        public void DoSelectCredentialHost(BelriZoDataContext dataContext, Guid credentialHostId, Guid currentCredentialObjectId, string usageComment = null)
        {
            VerifyRegistrationPermission();

            using (var dataScope = new DataScope())
            {
                // The comment rule is keyed on the target object id and is checked before the
                // object is confirmed to exist.
                var hasComment = RequireCommentHelper.IsCommentRequired(dataContext.CurrentUser, currentCredentialObjectId, ct => ct.ModifyPasswordAutoChangeSettings);
                if (hasComment && string.IsNullOrWhiteSpace(usageComment))
                    throw new BLFaultExceptionRequireComment("Comment required.");

                var currentCredentialObject = dataScope.Repository.SingleOrDefault<ICredentialObject>(currentCredentialObjectId);
                if (currentCredentialObject == null)
                {
                    throw new BLFaultExceptionInvalidArgument("Cannot find the requested folder or entry.");
                }

                VerifyUserPermission(dataContext, currentCredentialObject);

                IBelriZoNotificationArgs args = BelriZoNotificationArgs.Create(currentCredentialObject,
                    x => x.ModifyPasswordAutoChangeSettings, "Selected Credential Host");
                _notificationService.Send(dataContext, args, usageComment);

                // The host is looked up only after the notification has been sent, so a rejected
                // host still follows a sent notification.
                var dataModel = dataScope.Repository.SingleOrDefault<ICredentialHost>(credentialHostId);
                // A host owned by a descendant or an unrelated group gets the same not-found
                // message as a missing host, so callers cannot tell the two apart.
                if (dataModel == null || !IsCredentialHostOwnerIsEqualOrHigherOnTree(dataModel, currentCredentialObject))
                {
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageCredentialHostNotFound);
                }

                // The object takes the host and every descendant loses its own. For example,
                // selecting on folder A clears a host set earlier on an entry inside A, so the
                // highest selection in a branch is the one kept.
                currentCredentialObject.ScheduledCredentialHost = dataModel;
                ResetCredentialHostForAllChildren(currentCredentialObject);

                _auditService.Success(dataContext, AuditEventBase.CredentialHostSelected, new AuditObjects
                    {
                        UsageComment = usageComment,
                        CredentialObject = currentCredentialObject,
                        CredentialHost = dataModel
                    }
                );
                // Only the target object is saved explicitly; descendants changed by the reset are
                // not passed to SaveAndFlush.
                dataScope.Repository.SaveAndFlush(currentCredentialObject);
            }
        }

        public void DoDeselectCredentialHost(BelriZoDataContext dataContext, Guid credentialHostId, Guid currentCredentialObjectId, string usageComment = null)
        {
            VerifyRegistrationPermission();

            using (var dataScope = new DataScope())
            {
                var hasComment = RequireCommentHelper.IsCommentRequired(dataContext.CurrentUser, currentCredentialObjectId, ct => ct.ModifyPasswordAutoChangeSettings);
                if (hasComment && string.IsNullOrWhiteSpace(usageComment))
                    throw new BLFaultExceptionRequireComment("Comment required.");

                var currentCredentialObject = dataScope.Repository.SingleOrDefault<ICredentialObject>(currentCredentialObjectId);
                if (currentCredentialObject == null)
                {
                    throw new BLFaultExceptionInvalidArgument("Cannot find the requested folder or entry.");
                }

                VerifyUserPermission(dataContext, currentCredentialObject);

                IBelriZoNotificationArgs args = BelriZoNotificationArgs.Create(currentCredentialObject,
                    x => x.ModifyPasswordAutoChangeSettings, "Deselected Credential Host");
                _notificationService.Send(dataContext, args, usageComment);

                // Clears the host on the object and, through the reset, on every descendant.
                currentCredentialObject.ScheduledCredentialHost = null;
                ResetCredentialHostForAllChildren(currentCredentialObject);

                // The host id is looked up only for the audit record. It is not compared with the
                // host the object had, and a missing host leaves the audit's CredentialHost null.
                var dataModel = dataScope.Repository.SingleOrDefault<ICredentialHost>(credentialHostId);

                _auditService.Success(dataContext, AuditEventBase.CredentialHostDeselected, new AuditObjects
                    {
                        UsageComment = usageComment,
                        CredentialObject = currentCredentialObject,
                        CredentialHost = dataModel
                    }
                );
                dataScope.Repository.SaveAndFlush(currentCredentialObject);
            }
        }

        /// <summary>
        /// An object that is not a group returns unchanged, since the caller has already set its
        /// own value. For a group, direct credentials are cleared, then each child group is cleared
        /// and recursed into, so the recursion depth equals the depth of the folder tree.
        /// </summary>
        private void ResetCredentialHostForAllChildren(ICredentialObject currentCredentialObject)
        {
            var group = currentCredentialObject as ICredentialGroup;
            if (group == null)
            {
                return;
            }

            group.Credentials.ForEach(c => c.ScheduledCredentialHost = null);

            group.Children.ForEach(c =>
                {
                    c.ScheduledCredentialHost = null;
                    ResetCredentialHostForAllChildren(c);
                });
        }

        private void VerifyUserPermission(BelriZoDataContext dataContext, ICredentialObject credentialObject)
        {
            // Permission is checked against this specific object's id for
            // ModifyPasswordAutoChangeSettings. The message names the user and the object.
            if (!_accessVerifier.UserHasPermissionOnObject(dataContext.CurrentUser,
                    credentialObject.Id, p => p.ModifyPasswordAutoChangeSettings))
            {
                throw new BLFaultExceptionAccessDenied("Access denied. \"" + dataContext.CurrentUser.UserName +
                                                       "\" does not have permission to modify the PasswordAutoChange for \"" +
                                                       credentialObject.Name + "\".");
            }
        }

        private void VerifyRegistrationPermission()
        {
            // This licensing gate runs first in every Do* method except
            // DoPrepareCredentialHostForRemoval.
            if (!PasswordServerActivation.HasFeature(PasswordServerActivation.PasswordAutoChanger))
            {
                throw new BLFaultExceptionAccessDenied(ErrorMessageNoEnterprisePlusFeatures);
            }
        }

        private void DoChangePasswords(BelriZoDataContext dataContext, Guid credentialHostId, Guid? credentialObjectId = null, bool abortOnException = false)
        {
            VerifyRegistrationPermission();

            using (var dataScope = new DataScope())
            {
                var host = dataScope.Repository.SingleOrDefault<ICredentialHost>(credentialHostId);
                if (host == null)
                {
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageCredentialHostNotFound);
                }

                // A disabled host returns quietly, with no error and no audit, even when a
                // specific target is named.
                if (!host.IsEnabled)
                {
                    return;
                }

                // By default every object scheduled on the host is processed.
                IEnumerable<ICredentialObject> credentialObjects = host.ScheduledCredentialObjects;
                if (credentialObjectId != null)
                {
                    var currentCredentialObject = dataScope.Repository.SingleOrDefault<ICredentialObject>(credentialObjectId);
                    if (currentCredentialObject == null)
                    {
                        throw new BLFaultExceptionInvalidArgument("Cannot find the requested folder or entry.");
                    }

                    VerifyUserPermission(dataContext, currentCredentialObject);

                    // The supplied object replaces the scheduled list, after the permission check
                    // on that object.
                    credentialObjects = new List<ICredentialObject> { currentCredentialObject };
                }
                try
                {
                    foreach (var co in credentialObjects)
                    {
                        IList<ICredential> credentialList = GetCredentialsForACredentialObject(co);
                        // Objects with no credentials produce no ProcessorExecuted audit record,
                        // though the loop below then has nothing to do.
                        if (credentialList.Count > 0)
                        {
                            _auditService.Success(dataContext, AuditEventBase.PasswordAutoChangeProcessorExecuted,
                                new AuditObjects()
                                {
                                    CredentialObject = co,
                                    CredentialHost = host
                                });
                        }
                        foreach (var c in credentialList)
                        {
                            try
                            {
                                ApplyPasswordChangeProcess(dataContext, c, host);
                            }
                            catch (Exception ex)
                            {
                                // Without abortOnException, a failed credential is skipped and the
                                // loop continues; ApplyPasswordChangeProcess has already audited
                                // the failure.
                                if (abortOnException)
                                {
                                    // A ConnectionFailed PasswordAutoChangeException selects the
                                    // connection-failure text, and any other exception selects the
                                    // general one.
                                    string errorMsg = (ex is PasswordAutoChangeException) &&
                                                      (((PasswordAutoChangeException) ex).ExceptionType ==
                                                       PasswordAutoChangeExceptionType.ConnectionFailed)
                                        ? BelriZo_Website_Resources.PasswordChangeConnectionFailure
                                        : BelriZo_Website_Resources.PasswordChangeFailure;
                                    // The resource text receives the credential name as {0} and
                                    // the host name as {1}. The appended " {2}" adds the exception
                                    // message.
                                    string msg = string.Format(errorMsg + " {2}", c.Name, host.Name, ex.Message);
                                    throw new BLFaultException(msg, ex);
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // The flush runs in finally, so changes tracked by this scope are written even
                    // when an abort exception leaves the loop.
                    dataScope.Repository.Flush();
                }
            }
        }

        private void ApplyPasswordChangeProcess(BelriZoDataContext dataContext, ICredential credential, ICredentialHost host)
        {
            // A null credential or host returns without auditing anything.
            if (credential == null || host == null)
            {
                return;
            }

            var auditData = new AuditData();
            // An empty username or password is audited and thrown before any changer is created.
            // The throw is outside the try below, so this failure is audited only once.
            if (string.IsNullOrEmpty(credential.Username) || string.IsNullOrEmpty(credential.PlainTextPassword))
            {
                var ex = new PasswordAutoChangeException(BelriZo_Website_Resources.CredentialUserOrPasswordEmpty);
                auditData["ErrorType"] = ex.ExceptionType.ToString();
                auditData["ErrorMessage"] = ex.Message;
                _auditService.Error(dataContext, AuditEventBase.PasswordAutoUpdateFailed, new AuditObjects()
                    {
                        AuditData = auditData,
                        CredentialObject = credential,
                        CredentialHost = host
                    });
                throw ex;
            }
            // Declared outside the try so that finally can dispose it whenever Create returned
            // one.
            IPasswordChanger passwordChanger = null;
            try
            {
                // Creation and Bind come before any password is generated. If either fails,
                // nothing is saved and the outer catch audits the failure.
                passwordChanger = PasswordChangerFactory.Create(credential, host); 
                passwordChanger.Bind(); 
                string oldPassword = credential.PlainTextPassword;

                string newPassword;
                // Without a password profile the default PasswordGenerator is used; otherwise the
                // profile generates the password.
                if (host.PasswordProfile == null)
                {
                    var pg = new PasswordGenerator();
                    newPassword = pg.Generate();
                }
                else
                {
                    newPassword = host.PasswordProfile.GeneratePassword();
                }

                // The new password is stored before the host is changed, so the vault already
                // holds it if the host accepts the change. If the host call fails, the catch below
                // writes the old password back.
                using (var dataScope = new DataScope())
                {
                    // Each save uses its own DataScope and flushes at once, apart from the
                    // caller's scope.
                    credential.PlainTextPassword = newPassword;
                    dataScope.Repository.SaveAndFlush(credential);
                }

                try
                {
                    // Success is audited only after the host accepts the change.
                    passwordChanger.ChangePassword(newPassword);
                    _auditService.Success(dataContext, AuditEventBase.PasswordAutoUpdateSucceeded,
                        new AuditObjects()
                        {
                            CredentialObject = credential,
                            CredentialHost = host
                        });
                }
                catch (Exception)
                {
                    // Any failure, known or not (a timeout, say), restores the old password before
                    // the outer handler audits it.
                    using (var dataScope = new DataScope())
                    {
                        credential.PlainTextPassword = oldPassword;
                        dataScope.Repository.SaveAndFlush(credential);
                    }
                    throw;
                }
            }
            catch (Exception ex)
            {
                // A PasswordAutoChangeException records its ExceptionType, and anything else is
                // recorded as "Other". A failed host change reaches this point after the inner
                // catch has restored the old password.
                auditData["ErrorType"] = (ex is PasswordAutoChangeException)
                       ? ((PasswordAutoChangeException)ex).ExceptionType.ToString()
                       : "Other";
                auditData["ErrorMessage"] = ex.Message;
                _auditService.Error(dataContext, AuditEventBase.PasswordAutoUpdateFailed, new AuditObjects()
                {
                    AuditData = auditData,
                    CredentialObject = credential,
                    CredentialHost = host
                });
                // The rethrow lets DoChangePasswords decide whether to abort or move on.
                throw;
            }
            finally
            {
                // Create may have thrown, which leaves the changer null.
                if (passwordChanger != null)
                { 
                    passwordChanger.Dispose();
                }
            }
        }

        /// <summary>
        /// Flattens an object into credentials. Null gives an empty list; a group gives its direct
        /// credentials followed, recursively, by those of each child group; anything else is cast
        /// to ICredential. For example, group A holding a1 and a2 with child B holding b1 gives
        /// [a1, a2, b1].
        /// </summary>
        private IList<ICredential> GetCredentialsForACredentialObject(ICredentialObject credentialObject)
        {
            var credentials = new List<ICredential>();
            if (credentialObject == null)
            {
                return credentials;
            }
            if (credentialObject is ICredentialGroup)
            {
                var targetGroup = (ICredentialGroup) credentialObject;
                credentials.AddRange(targetGroup.Credentials);
                foreach (ICredentialGroup childGroup in targetGroup.Children)
                {
                    credentials.AddRange(GetCredentialsForACredentialObject(childGroup));
                }
            }
            else
            {
                credentials.Add((ICredential) credentialObject);
            }
            return credentials;
        }


    }
}
