/*
 * Handles create, read, update and delete for notifications tied to credential objects, and for
 * the shared notification triggers that notifications reference. Each method opens its own
 * DataScope, loads entities through scope.Repository, checks access, writes an audit entry, and
 * only then flushes. Per-notification access is a ModifyNotificationSettings check on the linked
 * credential object through _accessVerifier. Trigger writes instead need the user-wide
 * NotificationTriggerPermission. Create, update and delete of a notification also send a
 * notification through _notificationService, scoped to the same credential object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelriZo.Business.AccessVerification;
using BelriZo.Business.Data;
using BelriZo.Business.Notifications;
using MelveTec;
using BeltaTor.Model;

namespace BelriZo.Business
{
    public partial class BelriZoBusinessLayer
    {
        /// <summary>
        /// Create a notification on an existing credential object.
        ///  Preconditions:
        ///    1. Need ModifyNotificationSettings permission on CredObj 
        ///    2. Must reference valid notification trigger 
        /// </summary>
        /// <returns>The Id of the newly created notification</returns>
        private Guid DoCreateNotification(BelriZoDataContext dataContext, Notification sourceNotification, string usageComment = null)
        {
            // Only the creation paths (this one and DoCreateNotificationTrigger) check the
            // license; the read, update and delete methods below skip it.
            using (DataScope scope = new DataScope())
            {
                // 1. RegistrationBL Check
                if (!(_registrationBusinessLayer.IsLicenseOk()))
                {
                    // A failed license check throws before anything is created, so no audit entry
                    // or notification is produced.
                    throw new BLFaultExceptionAccessDenied("Access denied. " + _registrationBusinessLayer.GetUpgradeMessage(false));
                }

                var user = dataContext.CurrentUser;

                // The model is new and unsaved until CreateAndFlush below, so any exception thrown
                // before that point leaves nothing persisted.
                var notification = scope.Repository.New<Data.INotification>();
                // A caller-supplied Id is kept and only an empty one is replaced; for example, a
                // source Id of Guid.Empty yields a fresh Guid, while any other Id is reused as the
                // stored key.
                notification.Id = sourceNotification.Id == Guid.Empty ? Guid.NewGuid() : sourceNotification.Id;
                // Values are copied first, and the credential object and trigger references are
                // then reassigned below from repository lookups whenever the source supplies them.
                sourceNotification.CopyToModel(notification);

                if (sourceNotification.CredentialObject != null)
                {
                    // The check uses the Id from the caller's object; the link stored at the next
                    // step is the entity loaded by that same Id, not the caller's instance.
                    if (!_accessVerifier.UserHasPermissionOnObject(user, sourceNotification.CredentialObject.Id, p => p.ModifyNotificationSettings))
                    {
                        throw new BLFaultExceptionAccessDenied("Access denied. \"" + dataContext.ActiveUserName +
                                                          "\" does not have permission to create a notification on CredentialObject \"" + sourceNotification.CredentialObject.Name + "\".");
                    }
                    notification.CredentialObject = scope.Repository.Single<Data.ICredentialObject>(sourceNotification.CredentialObject.Id);
                }

                // Unlike the credential object, the trigger reference needs no permission; it is
                // only resolved by Id.
                if (sourceNotification.NotificationTrigger != null)
                {
                    notification.NotificationTrigger = scope.Repository.Single<Data.INotificationTrigger>(sourceNotification.NotificationTrigger.Id);
                }

                // The overload taking notification.Id is handed the Id set above, which is also
                // the value this method returns.
                if (notification.Id == Guid.Empty) scope.Repository.CreateAndFlush(notification);
                else scope.Repository.CreateAndFlush(notification, notification.Id);

                // The success audit is written only after the flush, so a failed write leaves no
                // NotificationCreated entry.
                _auditService.Success(dataContext, AuditEventBase.NotificationCreated, new AuditObjects(
                                                                                           credentialObject: notification.CredentialObject, usageComment: usageComment, notification: notification));

                IBelriZoNotificationArgs notificationTriggerService = BelriZoNotificationArgs.Create(notification.CredentialObject, x => x.ModifyNotificationSettings, "Created notification setting");
                _notificationService.Send(dataContext, notificationTriggerService, usageComment);

                // Callers get either the Id they supplied or the one generated above.
                return notification.Id;
            }
        }

        /// <summary>
        /// Returns one notification, refusing it unless the user has ModifyNotificationSettings on
        /// the credential object it hangs from.
        /// </summary>
        private Notification DoReadNotification(BelriZoDataContext dataContext, Guid notificationId)
        {
            using (DataScope scope = new DataScope())
            {
                var user = dataContext.CurrentUser;
                var notification = scope.Repository.SingleOrDefault<Data.INotification>(notificationId);
                if (notification == null)
                {
                    throw new BLFaultExceptionInvalidArgument("Notification Not Found");
                }

                // default(Guid) equals Guid.Empty, so a notification with no credential object and
                // one whose object has an empty Id both end in the same fault.
                var attachedCredentialId = notification.CredentialObject == null ? default(Guid) : notification.CredentialObject.Id;
                if (attachedCredentialId == Guid.Empty)
                {
                    throw new BLFaultExceptionInvalidArgument("Notification Has Non Existent Credential attached");
                }

                // All notifications will have atleast one attached credential object
                if (!_accessVerifier.UserHasPermissionOnObject(user, attachedCredentialId, p => p.ModifyNotificationSettings))
                {
                    // The check happens after loading, so a missing notification reports "Not
                    // Found" instead of access denied.
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + dataContext.ActiveUserName +
                                                      "\" does not have permission to read notification\"" + notification.Name + "\".");
                }

                // The data model is converted while the scope is still open.
                return Notification.FromDataModel(notification);
            }
        }

        /// <summary>
        /// Gathers the notifications found on the objects in the given credential object's
        /// VisibleAncestors, after validating the Id and the user's access.
        /// </summary>
        private IList<Notification> DoReadNotifications(BelriZoDataContext dataContext, Guid sourceCredentialId)
        {
            using (DataScope scope = new DataScope())
            {
                var user = dataContext.CurrentUser;

                // Cannot search for notifications with an invalid guid
                if (sourceCredentialId == Guid.Empty)
                {
                    // An empty Id is rejected before any repository lookup.
                    throw new BLFaultExceptionInvalidArgument("Trying to Read Notifications with Non Existent Credential Id");
                }

                var sourceCredentialObject = scope.Repository.SingleOrDefault<Data.ICredentialObject>(sourceCredentialId);
                if (sourceCredentialObject == null)
                {
                    throw new BLFaultExceptionInvalidArgument("Trying to Read RequireComments with Non Existent Credential");
                }

                // Notifications are flattened per ancestor in enumeration order; for example,
                // ancestors holding 1 and 2 notifications give a list of 3, with the first
                // ancestor's one first.
                var apiNotificationList = sourceCredentialObject.VisibleAncestors
                    .SelectMany(ancestor => ancestor.Notifications)
                    .Select(Notification.FromDataModel).ToList();

                // The list is built before this check; on denial it is discarded and the exception
                // is thrown instead.
                if (!_accessVerifier.UserHasPermissionOnObject(user, sourceCredentialId, p => p.ModifyNotificationSettings))
                {
                    // The name for the message comes from a separate ICredential lookup by the
                    // same Id.
                    var cred = scope.Repository.SingleOrDefault<Data.ICredential>(sourceCredentialId);
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + dataContext.ActiveUserName + "\" does not have permission to read notifications on entry \"" + cred.Name + "\".");
                }

                return apiNotificationList;
            }
        }

        /// <summary>
        /// Applies the caller's notification values to the stored notification once the user holds
        /// ModifyNotificationSettings on both the currently linked credential object and the one
        /// named in the source.
        /// </summary>
        private void DoUpdateNotification(BelriZoDataContext dataContext, Notification sourceNotification, string usageComment = null)
        {
            using (DataScope scope = new DataScope())
            {
                var user = dataContext.CurrentUser;
                var notification = scope.Repository.SingleOrDefault<Data.INotification>(sourceNotification.Id);
                if (notification == null)
                {
                    throw new BLFaultExceptionInvalidArgument("Notification Not Found");
                }

                // The stored link is checked here; the next lookup resolves the link requested in
                // the source, which may be a different object.
                if (notification.CredentialObject == null)
                {
                    throw new BLFaultExceptionInvalidArgument("Notification Has Invalid Credential Object");
                }

                // Reads sourceNotification.CredentialObject.Id, so the source must carry a
                // credential object; this is what lets an update move a notification between
                // objects.
                var attachedCredentialObject = scope.Repository.SingleOrDefault<Data.ICredentialObject>(sourceNotification.CredentialObject.Id);
                if (attachedCredentialObject == null)
                {
                    throw new BLFaultExceptionInvalidArgument("Notification Has Invalid Credential Object");
                }

                // Both checks must pass; for example, moving a notification from folder A to
                // folder B needs the permission on A and on B.
                if (!_accessVerifier.UserHasPermissionOnObject(user, notification.CredentialObject.Id, p => p.ModifyNotificationSettings)
                    || !_accessVerifier.UserHasPermissionOnObject(user, attachedCredentialObject.Id, p => p.ModifyNotificationSettings))
                {
                    // Denials are audited before the throw, so refused updates still appear in the
                    // audit log.
                    _auditService.Denied(dataContext, AuditEventBase.NotificationUpdated, new AuditObjects(
                                                                                              credentialObject: notification.CredentialObject, usageComment: usageComment, notification: notification));
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + dataContext.ActiveUserName + "\" requires ModifyNotificationSettings permission on entry/folder \"" + sourceNotification.CredentialObject.Name + "\".");
                }

                // The success audit and the notification are issued before the values are copied
                // and saved; if SaveAndFlush throws, both have already been recorded.
                _auditService.Success(dataContext, AuditEventBase.NotificationUpdated, new AuditObjects(
                                                                                           credentialObject: notification.CredentialObject, usageComment: usageComment, notification: notification));

                IBelriZoNotificationArgs notificationTriggerService = BelriZoNotificationArgs.Create(notification.CredentialObject, x => x.ModifyNotificationSettings, "Updated notification setting");
                _notificationService.Send(dataContext, notificationTriggerService, usageComment);

                // The copy happens after the permission checks, so a denied call never changes the
                // loaded model.
                sourceNotification.CopyToModel(notification);

                scope.Repository.SaveAndFlush(notification);
            }
        }

        /// <summary>
        /// Removes a notification from its parent credential object once the user holds
        /// ModifyNotificationSettings on that object.
        /// </summary>
        private void DoDeleteNotification(BelriZoDataContext dataContext, Guid notificationId, string usageComment = null)
        {
            using (DataScope scope = new DataScope())
            {
                var user = dataContext.CurrentUser;

                // The null-coalescing throw turns a missing notification into an invalid-argument
                // fault before any access check.
                var notification = 
                    scope.Repository.SingleOrDefault<Data.INotification>(notificationId)
                    ?? throw new BLFaultExceptionInvalidArgument(ErrorMessageNotificationNotFound);

                // Access is checked on the credential object the notification is attached to; a
                // denial is audited before the exception.
                if (!_accessVerifier.UserHasPermissionOnObject(user, notification.CredentialObject.Id, p => p.ModifyNotificationSettings))
                {
                    _auditService.Denied(dataContext, AuditEventBase.NotificationDeleted, new AuditObjects(
                                                                                              credentialObject: notification.CredentialObject, usageComment: usageComment, notification: notification));
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + dataContext.ActiveUserName +
                                                        "\" does not have permission to delete the notification \"" + notification.CredentialObject.Name + "\".");
                }

                // The notification is sent while the entity is still attached, before it is
                // prepared for removal.
                IBelriZoNotificationArgs notificationTriggerService = BelriZoNotificationArgs.Create(notification.CredentialObject, x => x.ModifyNotificationSettings, "Deleted notification setting");
                _notificationService.Send(dataContext, notificationTriggerService, usageComment);

                // Preparation runs before the success audit, which then records the notification
                // in whatever state this call leaves it.
                notification.PrepareNotificationForRemoval();

                _auditService.Success(dataContext, AuditEventBase.NotificationDeleted, new AuditObjects(
                                                                                           credentialObject: notification.CredentialObject, usageComment: usageComment, notification: notification));

                // The notification is detached by removing it from the parent's Notifications
                // collection and saving the parent; no Repository.Delete is called on it here.
                var notificationParentCredential = notification.CredentialObject;
                notificationParentCredential.Notifications.Remove(notification);
                scope.Repository.SaveAndFlush(notificationParentCredential);
            }
        }

        /// <summary>
        /// Creates a new notification trigger from the caller's values, gated on the license and on
        /// NotificationTriggerPermission.
        /// </summary>
        private Guid DoCreateNotificationTrigger(BelriZoDataContext dataContext, NotificationTrigger sourceNotificationTrigger)
        {
            using (DataScope scope = new DataScope())
            {
                // 1. RegistrationBL Check
                if (!(_registrationBusinessLayer.IsLicenseOk()))
                {
                    throw new BLFaultExceptionAccessDenied("Access denied. " + _registrationBusinessLayer.GetUpgradeMessage(false));
                }

                // 0. Basic variables
                var user = dataContext.CurrentUser;

                // 1. Create new object and copy all values
                var notificationTrigger = scope.Repository.New<Data.INotificationTrigger>();
                // Values are copied onto a new unsaved model before the permission check; a denial
                // throws and leaves that model unsaved.
                sourceNotificationTrigger.CopyToModel(notificationTrigger);

                // 2. Permission preconditions
                if (!user.HasPermission(new NotificationTriggerPermission()))
                {
                    // Unlike the update and delete paths, a denied create is not audited.
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + dataContext.ActiveUserName +
                                                        "\" does not have permission to create notification triggers.");
                }
                // The success audit is written before the save, so a failing SaveAndFlush leaves a
                // NotificationTriggerCreated entry for a trigger that was never stored.
                _auditService.Success(dataContext, AuditEventBase.NotificationTriggerCreated, new AuditObjects(credObjAction: notificationTrigger));

                // 5. Create the object in the database
                scope.Repository.SaveAndFlush(notificationTrigger);

                // The Id is read from the model after SaveAndFlush, since CopyToModel is not shown
                // setting it.
                return notificationTrigger.Id;
            }
        }

        /// <summary>
        /// Loads one trigger by Id; only its existence is checked, with no permission or license
        /// test.
        /// </summary>
        private NotificationTrigger DoReadNotificationTrigger(BelriZoDataContext dataContext, Guid notificationTriggerId)
        {
            using (DataScope scope = new DataScope())
            {
                var dataNotificationTrigger = scope.Repository.SingleOrDefault<Data.INotificationTrigger>(notificationTriggerId);
                var user = dataContext.CurrentUser;

                if (dataNotificationTrigger == null)
                {
                    // A missing trigger raises the shared not-found message used by the other
                    // trigger methods.
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageNotificationTriggerNotFound);
                }
                return NotificationTrigger.FromDataModel(dataNotificationTrigger);
            }
        }

        private IList<NotificationTrigger> DoReadNotificationTriggers(BelriZoDataContext dataContext)
        {
            using (DataScope scope = new DataScope())
            {
                // ToList forces the lazy Select to run inside the scope, so every trigger is
                // converted before the scope is disposed.
                return scope.Repository.List<Data.INotificationTrigger>().Select(NotificationTrigger.FromDataModel).ToList();
            }
        }

        /// <summary>
        /// Overwrites a stored trigger with the caller's values, logging the name change and the
        /// flag differences first when audit logging is enabled.
        /// </summary>
        private void DoUpdateNotificationTrigger(BelriZoDataContext dataContext, NotificationTrigger sourceNotificationTrigger)
        {
            using (DataScope scope = new DataScope())
            {
                // 0. Initial variables
                var user = dataContext.CurrentUser;

                // 1. Check that the notification trigger exists
                var notificationTrigger = scope.Repository.SingleOrDefault<Data.INotificationTrigger>(sourceNotificationTrigger.Id);
                // Existence is checked before permission, so a missing trigger yields
                // invalid-argument even for a user without the permission.
                if (notificationTrigger == null)
                {
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageNotificationTriggerNotFound);
                }
                if (!user.HasPermission(new NotificationTriggerPermission()))
                {
                    // Denials are audited before the throw, as in the delete path.
                    _auditService.Denied(dataContext, AuditEventBase.NotificationTriggerUpdated, new AuditObjects(credObjAction: notificationTrigger));
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + dataContext.ActiveUserName + "\" does not have permission to read notification triggers.");
                }

                // 2. Log all changes made
                if (AuditEventTypeCatalog.LoggingEnabled)
                {
                    // A rename gets its own NotificationTriggerNameChanged event, carrying the new
                    // name under "newName".
                    if (notificationTrigger.Name != sourceNotificationTrigger.Name)
                        _auditService.Success(dataContext, AuditEventBase.NotificationTriggerNameChanged, new AuditObjects(credObjAction: notificationTrigger, auditData: new AuditData() { { "newName", sourceNotificationTrigger.Name } }));

                    // Each AddSet call receives the stored value first, the incoming value second
                    // and a fixed key; the Count test below treats a non-empty AuditData as a
                    // reason to log the update.
                    var updateAuditData = new AuditData();
                    var dest = notificationTrigger;
                    var source = sourceNotificationTrigger;
                    updateAuditData.AddSet(dest.AddEntries, source.AddEntries, "addEntries");
                    updateAuditData.AddSet(dest.AddFolders, source.AddFolders, "addFolders");
                    updateAuditData.AddSet(dest.DeleteEntries, source.DeleteEntries, "deleteEntries");
                    updateAuditData.AddSet(dest.DeleteFolders, source.DeleteFolders, "deleteFolders");
                    updateAuditData.AddSet(dest.ModifyEntries, source.ModifyEntries, "modifyEntries");
                    updateAuditData.AddSet(dest.ModifyFolderNames, source.ModifyFolderNames, "modifyFolderNames");
                    updateAuditData.AddSet(dest.ModifyProxySettings, source.ModifyProxySettings, "modifyProxySettings");
                    updateAuditData.AddSet(dest.MoveEntries, source.MoveEntries, "moveEntries");
                    updateAuditData.AddSet(dest.MoveFolders, source.MoveFolders, "moveFolders");
                    updateAuditData.AddSet(dest.ViewEntryContents, source.ViewEntryContents, "viewEntryContents");
                    updateAuditData.AddSet(dest.ViewEntryPassword, source.ViewEntryPassword, "viewEntryPassword");
                    updateAuditData.AddSet(dest.ViewEntryNames, source.ViewEntryNames, "viewEntryNames");
                    updateAuditData.AddSet(dest.ViewFolders, source.ViewFolders, "viewFolders");
                    updateAuditData.AddSet(dest.ViewEntryHistory, source.ViewEntryHistory, "viewEntryHistory");
                    updateAuditData.AddSet(dest.ViewSecurity, source.ViewSecurity, "viewSecurity");
                    updateAuditData.AddSet(dest.UseViaProxy, source.UseViaProxy, "useViaProxy");
                    updateAuditData.AddSet(dest.SetBlockInheritance, source.SetBlockInheritance, "setBlockInheritance");
                    updateAuditData.AddSet(dest.GrantAddEntries, source.GrantAddEntries, "grantAddEntries");
                    updateAuditData.AddSet(dest.GrantAddFolders, source.GrantAddFolders, "grantAddFolders");
                    updateAuditData.AddSet(dest.GrantDeleteEntries, source.GrantDeleteEntries, "grantDeleteEntries");
                    updateAuditData.AddSet(dest.GrantDeleteFolders, source.GrantDeleteFolders, "grantDeleteFolders");
                    updateAuditData.AddSet(dest.GrantModifyEntries, source.GrantModifyEntries, "grantModifyEntries");
                    updateAuditData.AddSet(dest.GrantModifyFolderNames, source.GrantModifyFolderNames, "grantModifyFolderNames");
                    updateAuditData.AddSet(dest.GrantModifyProxySettings, source.GrantModifyProxySettings, "grantModifyProxySettings");
                    updateAuditData.AddSet(dest.GrantMoveEntries, source.GrantMoveEntries, "grantMoveEntries");
                    updateAuditData.AddSet(dest.GrantMoveFolders, source.GrantMoveFolders, "grantMoveFolders");
                    updateAuditData.AddSet(dest.GrantViewEntryContents, source.GrantViewEntryContents, "grantViewEntryContents");
                    updateAuditData.AddSet(dest.GrantViewEntryPassword, source.GrantViewEntryPassword, "grantViewEntryPassword");
                    updateAuditData.AddSet(dest.GrantViewEntryNames, source.GrantViewEntryNames, "grantViewEntryNames");
                    updateAuditData.AddSet(dest.GrantViewFolders, source.GrantViewFolders, "grantViewFolders");
                    updateAuditData.AddSet(dest.GrantViewEntryHistory, source.GrantViewEntryHistory, "grantViewEntryHistory");
                    updateAuditData.AddSet(dest.GrantViewSecurity, source.GrantViewSecurity, "grantViewSecurity");
                    updateAuditData.AddSet(dest.GrantUseViaProxy, source.GrantUseViaProxy, "grantUseViaProxy");
                    updateAuditData.AddSet(dest.GrantSetBlockInheritance, source.GrantSetBlockInheritance, "grantSetBlockInheritance");
                    updateAuditData.AddSet(dest.GrantPermissions, source.GrantPermissions, "grantPermissions");
                    if (updateAuditData.Count > 0)
                    {
                        // The name is assigned before the audit call, so the
                        // NotificationTriggerUpdated entry is written against the renamed trigger.
                        notificationTrigger.Name = sourceNotificationTrigger.Name;
                        _auditService.Success(dataContext, AuditEventBase.NotificationTriggerUpdated, new AuditObjects(credObjAction: notificationTrigger, auditData: updateAuditData));
                    }
                }

                // 3. Update model
                sourceNotificationTrigger.CopyToModel(notificationTrigger);

                // 4. Save
                scope.Repository.SaveAndFlush(notificationTrigger);
            }
        }

        /// <summary>
        /// Deletes a trigger inside a transactional scope once the user holds
        /// NotificationTriggerPermission.
        /// </summary>
        private void DoDeleteNotificationTrigger(BelriZoDataContext dataContext, Guid notificationTriggerId)
        {
            // Unlike the other methods here, deletion uses a TransactionDataScope that ends in
            // FlushAndComplete; an exception before that call leaves the scope disposed without
            // being completed.
            using (TransactionDataScope scope = new TransactionDataScope())
            {
                var user = dataContext.CurrentUser;
                var notificationTrigger = scope.Repository.SingleOrDefault<Data.INotificationTrigger>(notificationTriggerId);
                if (notificationTrigger == null)
                {
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageNotificationTriggerNotFound);
                }
                if (!user.HasPermission(new NotificationTriggerPermission()))
                {
                    _auditService.Denied(dataContext, AuditEventBase.NotificationTriggerDeleted, new AuditObjects(credObjAction: notificationTrigger));
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + dataContext.ActiveUserName + "\" does not have permission to delete notification triggers.");
                }

                // The success audit is written before the delete is flushed.
                _auditService.Success(dataContext, AuditEventBase.NotificationTriggerDeleted, new AuditObjects(credObjAction: notificationTrigger));

                scope.Repository.Delete(notificationTrigger);
                // Delete and flush finish together here, after the audit and the permission
                // checks.
                scope.FlushAndComplete();
            }
        }

        /// <summary>
        /// Lists the FullPath of the credential object behind each notification that uses the given
        /// trigger, for example to show where a trigger is in use.
        /// </summary>
        private IList<string> DoReadPathsWhereNotificationTriggerIsUsed(BelriZoDataContext dataContext, Guid credObjActionId)
        {
            using (DataScope scope = new DataScope())
            {
                var unit = scope.Repository.SingleOrDefault<Data.INotificationTrigger>(credObjActionId);
                if (unit != null)
                {
                    // No permission check is made; a trigger with no notifications yields an empty
                    // list, and two notifications on one object yield that path twice.
                    return unit.Notifications.Select(rq => rq.CredentialObject.FullPath).ToList();
                }
                else
                {
                    // An unknown Id throws the not-found fault rather than returning an empty
                    // list.
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageNotificationTriggerNotFound);
                }
            }
        }
    }
}
