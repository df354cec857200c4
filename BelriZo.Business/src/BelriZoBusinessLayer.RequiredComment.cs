/*
 * Create, read, update and delete of comment requirements, which link a comment trigger to a
 * credential object, plus checks for whether a comment is needed for an action and create and read
 * of comment triggers. Each method opens its own DataScope, loads entities through
 * scope.Repository, and checks the current user's ModifyCommentSettings right on the linked
 * credential object through _accessVerifier. Create, update and delete of requirements record a
 * Denied audit just before throwing an access fault, and a Success audit plus a notification once
 * the check passes. Creation of requirements and triggers checks the license first, before any
 * data access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelriZo.Business.AccessVerification;
using BelriZo.Business.Data;
using BelriZo.Business.Notifications;
using MelveTec;
using BeltaTor.Model;
using IUser = BelriZo.Business.Data.IUser;

namespace BelriZo.Business
{
    public partial class BelriZoBusinessLayer
    {
        #region Create

        /// <summary>
        /// Returns the Id of the newly stored requirement. A source Id of Guid.Empty gets a fresh
        /// Guid; any other Id is kept, so the caller can choose the key. The source must carry both
        /// a CommentTrigger and a CredentialObject, otherwise an invalid-argument fault is thrown
        /// before anything is stored.
        /// </summary>
        private Guid DoCreateRequireComment(BelriZoDataContext dataContext, RequireComment sourceRequireComment,
                                            string usageComment = null)
        {
            using (var scope = new DataScope())
            {
                // Runs before any entity is built or loaded, so an unlicensed call fails without
                // touching the repository; the fault text is completed by
                // GetUpgradeMessage(false).
                if (!_registrationBusinessLayer.IsLicenseOk())
                    throw new BLFaultExceptionAccessDenied("Access denied. " + _registrationBusinessLayer.GetUpgradeMessage(false));

                IUser currentUser = dataContext.CurrentUser;
                // New only builds the entity in this scope; nothing is written until
                // CreateAndFlush below.
                IRequireComment targetRequireComment = scope.Repository.New<IRequireComment>();

                //Set Id accordingly based on Guid.Empty
                targetRequireComment.Id = (sourceRequireComment.Id == Guid.Empty) ? Guid.NewGuid() : sourceRequireComment.Id;

                // The CredentialObject and CommentTrigger references are assigned again below from
                // entities loaded in this scope, so whatever CopyToModel sets for them is
                // replaced.
                sourceRequireComment.CopyToModel(targetRequireComment);


                // These null checks run after the copy, so a rejected source has already been
                // copied into the unsaved target, which is discarded with the scope.
                if (sourceRequireComment.CommentTrigger == null)
                {
                    throw new BLFaultExceptionInvalidArgument("CommentTrigger Not Specified");
                }

                if (sourceRequireComment.CredentialObject == null)
                {
                    throw new BLFaultExceptionInvalidArgument("CredentialObject Not Specified");
                }

                // Loads the stored entities by the Ids the source carries, so the new record
                // points at instances tracked by this scope rather than at the caller's objects.
                targetRequireComment.CredentialObject =
                    scope.Repository.Single<ICredentialObject>(sourceRequireComment.CredentialObject.Id);

                targetRequireComment.CommentTrigger =
                    scope.Repository.Single<ICommentTrigger>(sourceRequireComment.CommentTrigger.Id);

                // The right is checked on the source's credential object Id, the same Id the
                // stored object was just loaded by. On denial the attempt is audited with the
                // loaded entities and then an access fault names the user and the object.
                if (!_accessVerifier.
                         UserHasPermissionOnObject(currentUser, sourceRequireComment.CredentialObject.Id,
                                                   p => p.ModifyCommentSettings))
                {
                    _auditService.Denied(dataContext, AuditEventBase.RequireCommentCreated
                        , new AuditObjects(
                            status: null,
                            usageComment: usageComment,
                            credentialObject: targetRequireComment.CredentialObject,
                            credObjAction: targetRequireComment.CommentTrigger
                        ));
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + currentUser.UserName +
                                                           "\" does not have permission to create a comment requirement on CredentialObject \"" +
                                                           sourceRequireComment.CredentialObject.Name + "\".");
                }


                if (targetRequireComment.Id == Guid.Empty)
                {
                    scope.Repository.CreateAndFlush(targetRequireComment);
                }
                else
                {
                    // Passes the Id chosen above explicitly, so the record is stored under that
                    // Guid.
                    scope.Repository.CreateAndFlush(targetRequireComment, targetRequireComment.Id);
                }

                // Recorded only after CreateAndFlush has returned, so the Success audit follows
                // the insert.
                _auditService.Success(dataContext, AuditEventBase.RequireCommentCreated,
                                      new AuditObjects(
                                          status: null,
                                          usageComment: usageComment,
                                          credentialObject: targetRequireComment.CredentialObject,
                                          credObjAction: targetRequireComment.CommentTrigger
                                      ));


                // The notification is built from the credential object with the
                // ModifyCommentSettings selector and a fixed text; usageComment travels with it
                // when sent.
                var notificationArgs = BelriZoNotificationArgs.Create(
                    targetRequireComment.CredentialObject,
                    x => x.ModifyCommentSettings, "Created required comment setting");

                _notificationService.Send(dataContext, notificationArgs, usageComment);

                return targetRequireComment.Id;
            }
        }

        #endregion

        #region Read

        /// <summary>
        /// Reading a single requirement still demands ModifyCommentSettings on its credential
        /// object; unlike the write methods it writes no audit and sends no notification.
        /// </summary>
        private RequireComment DoReadRequireComment(BelriZoDataContext dataContext, Guid requireCommentGuid)
        {
            using (var scope = new DataScope())
            {
                IUser currentUser = dataContext.CurrentUser;

                IRequireComment requireComment = scope.Repository.SingleOrDefault<IRequireComment>(requireCommentGuid);

                if (requireComment == null)
                {
                    throw new BLFaultExceptionInvalidArgument("RequireComment Not Found");
                }

                // new Guid() equals Guid.Empty, so a requirement with no credential object and one
                // whose credential object has an empty Id both reach the same fault below.
                Guid credObjectId = (requireComment.CredentialObject == null)
                                        ? new Guid()
                                        : requireComment.CredentialObject.Id;

                if (credObjectId == Guid.Empty)
                {
                    throw new BLFaultExceptionInvalidArgument("RequireComment Has Non Existent Credential attached");
                }
                if (
                    !_accessVerifier.UserHasPermissionOnObject(currentUser, credObjectId,
                                                               p => p.ModifyCommentSettings))
                {
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + currentUser.UserName +
                                                           "\" does not have permission to read comment requirement.");
                }

                return RequireComment.FromDataModel(requireComment);
            }
        }

        /// <summary>
        /// Gathers the requirements of every object in the given credential object's
        /// VisibleAncestors, flattened into one list. For example, if VisibleAncestors yields two
        /// objects holding two and one requirements, the result holds three items, grouped by
        /// ancestor in enumeration order. An empty Id or an unknown object gives an
        /// invalid-argument fault.
        /// </summary>
        private IList<RequireComment> DoReadRequireCommentsByCredentialObject(BelriZoDataContext dataContext,
                                                                              Guid sourceCredentialId)
        {
            using (var scope = new DataScope())
            {
                IUser currentUser = dataContext.CurrentUser;

                if (sourceCredentialId == Guid.Empty)
                {
                    throw new BLFaultExceptionInvalidArgument("Trying to Read RequireComments with Non Existent Credential Id");
                }

                //Get CredentialObject based on Id
                var credentialObject = scope.Repository.SingleOrDefault<ICredentialObject>(sourceCredentialId);

                if (credentialObject == null)
                {
                    throw new
                        BLFaultExceptionInvalidArgument("Trying to Read RequireComments with Non Existent Credential");
                }

                // ToList forces the query while the scope is still open, so the returned list does
                // not depend on the scope after it is disposed. The list is built before the
                // permission check, but it is only returned if the check passes.
                IList<RequireComment> targetRequireComment =
                    credentialObject.VisibleAncestors.SelectMany(ancestor => ancestor.RequireComments).Select(
                        RequireComment.FromDataModel).ToList();

                // The right is checked only on the requested credential object, not separately on
                // each ancestor whose requirements are included.
                if (!_accessVerifier.UserHasPermissionOnObject(currentUser, sourceCredentialId,
                                                               p => p.ModifyCommentSettings))
                {
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + currentUser.UserName +
                                                           "\" does not have permission to read comment requirements on entry \"" +
                                                           credentialObject.Name + "\".");
                }

                return targetRequireComment;
            }
        }
        #endregion

        #region Update

        /// <summary>
        /// Updates an existing requirement found by the source's Id. The stored record, not the
        /// source, must already have a trigger and a credential object, and the right is checked on
        /// the stored credential object.
        /// </summary>
        private void DoUpdateRequireComment(BelriZoDataContext dataContext, RequireComment sourceRequireComment,
                                            string usageComment = null)
        {
            using (var scope = new DataScope())
            {
                IUser currentUser = dataContext.CurrentUser;

                IRequireComment requiredComment =
                    scope.Repository.SingleOrDefault<IRequireComment>(sourceRequireComment.Id);

                if (requiredComment == null)
                {
                    throw new BLFaultExceptionInvalidArgument("RequireComment Not Found");
                }

                if (requiredComment.CommentTrigger == null)
                {
                    throw new BLFaultExceptionInvalidArgument("CommentTrigger Not Found");
                }

                if (requiredComment.CredentialObject == null)
                {
                    throw new BLFaultExceptionInvalidArgument("CredentialObject Not Found");
                }

                // This check uses the credential object stored before the update, since the source
                // values are copied in only further down.
                if (!_accessVerifier.UserHasPermissionOnObject(
                    currentUser,
                    requiredComment.CredentialObject.Id,
                    p => p.ModifyCommentSettings))
                {
                    _auditService.Denied(dataContext, AuditEventBase.RequireCommentUpdated,
                                         new AuditObjects(
                                             status: null,
                                             usageComment: usageComment,
                                             credentialObject: requiredComment.CredentialObject,
                                             credObjAction: requiredComment.CommentTrigger
                                         ));
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + currentUser.UserName +
                                                           "\" requires ModifyCommentSettings permission on entry/folder \"" +
                                                           requiredComment.CredentialObject.Name + "\".");
                }

                // The Success audit and the notification are written before CopyToModel, so they
                // name the trigger and credential object the record held before this update.
                _auditService.Success(dataContext, AuditEventBase.RequireCommentUpdated, new AuditObjects(
                                                                                              status: null,
                                                                                              usageComment:
                                                                                                  usageComment,
                                                                                              credentialObject:
                                                                                                  requiredComment.
                                                                                                      CredentialObject,
                                                                                              credObjAction:
                                                                                                  requiredComment.
                                                                                                      CommentTrigger
                                                                                          ));

                var notificationArgs = BelriZoNotificationArgs.Create(
                    requiredComment.CredentialObject,
                    x => x.ModifyCommentSettings, "Updated required comment setting");

                _notificationService.Send(dataContext, notificationArgs, usageComment);

                // Source values overwrite the loaded entity only after the check, audit and
                // notification; SaveAndFlush then writes the change.
                sourceRequireComment.CopyToModel(requiredComment);

                scope.Repository.SaveAndFlush(requiredComment);
            }
        }
        #endregion

        #region Delete
        /// <summary>
        /// Deletes the requirement with the given Id after the same existence, link and permission
        /// checks as the update.
        /// </summary>
        private void DoDeleteRequireComment(BelriZoDataContext dataContext, Guid requireCommentGuid,
                                            string usageComment = null)
        {
            using (var scope = new DataScope())
            {
                IUser currentUser = dataContext.CurrentUser;

                IRequireComment requireComment = scope.Repository.SingleOrDefault<IRequireComment>(requireCommentGuid);

                if (requireComment == null)
                {
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageRequireComment);
                }

                if (requireComment.CommentTrigger == null)
                {
                    throw new BLFaultExceptionInvalidArgument("CommentTrigger Not Found");
                }

                if (requireComment.CredentialObject == null)
                {
                    throw new BLFaultExceptionInvalidArgument("CredentialObject Not Found");
                }

                if (
                    !_accessVerifier.UserHasPermissionOnObject(currentUser, requireComment.CredentialObject.Id,
                                                               p => p.ModifyCommentSettings))
                {
                    _auditService.Denied(dataContext, AuditEventBase.RequireCommentDeleted,
                                         new AuditObjects(
                                             status: null,
                                             usageComment: usageComment,
                                             credentialObject: requireComment.CredentialObject,
                                             credObjAction: requireComment.CommentTrigger
                                         ));
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + currentUser.UserName +
                                                           "\" does not have permission to delete the RequireComment.");
                }

                // Runs only once the permission check has passed; the Success audit below still
                // reads the entity's CredentialObject and CommentTrigger after this call.
                requireComment.PrepareRequireCommentForRemoval();

                _auditService.Success(dataContext, AuditEventBase.RequireCommentDeleted, new AuditObjects(
                                                                                              status: null,
                                                                                              usageComment:
                                                                                                  usageComment,
                                                                                              credentialObject:
                                                                                                  requireComment.
                                                                                                      CredentialObject,
                                                                                              credObjAction:
                                                                                                  requireComment.
                                                                                                      CommentTrigger
                                                                                          ));


                var notificationArgs = BelriZoNotificationArgs.Create(
                    requireComment.CredentialObject,
                    x => x.ModifyCommentSettings, "Deleted required comment setting");

                _notificationService.Send(dataContext, notificationArgs, usageComment);

                // The delete is flushed last, after the audit and the notification.
                scope.Repository.DeleteAndFlush(requireComment);
            }
        }
        

        #endregion

        #region Misc

        /// <summary>
        /// Returns whether the current user must give a comment for the named action on the given
        /// credential object. A name missing from the map returns false; the lookup uses the
        /// default string comparer, so it is case-sensitive: "ViewOffline" is found, "viewoffline"
        /// returns false. A missing object and one the user cannot see throw the same fault.
        /// </summary>
        private bool DoIsCommentRequired(BelriZoDataContext dataContext,
                                         Guid credObjId,
                                         string actionName)
        {
            var currentUser = dataContext.CurrentUser;

            //find CredObj
            using (var scope = new DataScope())
            {
                var credObj = scope.Repository.SingleOrDefault<ICredentialObject>(credObjId);

                // This scope covers only the existence and visibility check; it is disposed before
                // RequireCommentHelper is called.
                if (credObj == null || !credObj.UserCanSeeCredObject(currentUser))
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageCredentialObjectNotFound);
            }

            // Maps each accepted action name to an expression selecting the matching flag of
            // ICredObjAction; these are expression trees, not delegates, handed on to
            // RequireCommentHelper. The map is rebuilt on each call.
            var expressions = new Dictionary<string, System.Linq.Expressions.Expression<Func<ICredObjAction, bool>>>()
                {
                    {"ViewEntryPassword", ct=>ct.ViewEntryPassword},
                    {"ModifyEntries", ct=>ct.ModifyEntries},
                    {"ModifyFolderNames", ct=>ct.ModifyFolderNames},
                    {"DeleteEntries", ct=>ct.DeleteEntries},
                    {"DeleteFolders", ct=>ct.DeleteFolders},
                    {"MoveEntries", ct=>ct.MoveEntries},
                    {"MoveFolders", ct=>ct.MoveFolders},
                    {"GrantPermissions", ct=>ct.GrantPermissions},
                    {"ViewOffline", ct=>ct.ViewOffline},
                    {"ModifyCommentSettings", ct=>ct.ModifyCommentSettings},
                    {"ModifyProxySettings", ct=>ct.ModifyProxySettings},
                    {"ModifyNotificationSettings", ct=>ct.ModifyNotificationSettings},
                    {"ModifyPasswordAutoChangeSettings", ct=>ct.ModifyPasswordAutoChangeSettings}
                };

            // Only names present in the map reach the helper; for example "MoveFolders" passes ct
            // => ct.MoveFolders, while any other name returns false without a query.
            return expressions.ContainsKey(actionName)
                ? RequireCommentHelper.
                      IsCommentRequired(currentUser, credObjId, expressions[actionName])
                : false;
        }

        /// <summary>
        /// Returns true when at least one credential object from GetCredentialObjects for this
        /// context requires a comment from the current user on a trigger that has ViewOffline or
        /// ViewEntryPassword set.
        /// </summary>
        private bool DoIsCommentRequiredForOfflineSync(BelriZoDataContext dataContext)
        {
            var currentUser = dataContext.CurrentUser;

            // The unnamed scope stays open while Any() runs the query, which happens inside the
            // using block.
            using (new DataScope())
            {
                var queryable = GetCredentialObjects(dataContext).Where(
                    RequireCommentExpressions.RequiresComment<ICredentialObject>(dataContext.CurrentUser,
                                                                                 ct =>
                                                                                 ct.ViewOffline ||
                                                                                 ct.ViewEntryPassword));

                return queryable.Any();
            }
        }

        #endregion

        /// <summary>
        /// Creates a comment trigger from the source and returns its Id. The license is checked
        /// first, then the right comes from the user's CommentTriggerPermission rather than from
        /// rights on a credential object, and no Denied audit is written on refusal.
        /// </summary>
        private Guid DoCreateCommentTrigger(BelriZoDataContext dataContext, CommentTrigger sourceCommentTrigger)
        {
            using (var scope = new DataScope())
            {
                if (!_registrationBusinessLayer.IsLicenseOk())
                    throw new BLFaultExceptionAccessDenied("Access denied. " + _registrationBusinessLayer.GetUpgradeMessage(false));

                var currentUser = dataContext.CurrentUser;
                var targetTrigger = scope.Repository.New<ICommentTrigger>();
                sourceCommentTrigger.CopyToModel(targetTrigger);

                //verify permission
                if (!((BeltaTor.Model.IUser)currentUser).HasPermission(new CommentTriggerPermission()))
                { 
                    // The message uses dataContext.ActiveUserName, where the requirement methods
                    // use currentUser.UserName.
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + dataContext.ActiveUserName +
                                                           "\" does not have permission to create comment triggers.");
                }

                // The Success audit is written before SaveAndFlush, and the trigger is passed as
                // the audit's credObjAction.
                _auditService.Success(dataContext, AuditEventBase.CommentTriggerCreated,
                                      new AuditObjects(
                                          status: null,
                                          credObjAction: targetTrigger
                                      ));

                scope.Repository.SaveAndFlush(targetTrigger);

                return targetTrigger.Id;
            }
        }


        /// <summary>
        /// Returns a single trigger by Id with no permission check; an unknown Id gives an
        /// invalid-argument fault.
        /// </summary>
        private CommentTrigger DoReadCommentTrigger(BelriZoDataContext dataContext, Guid commentTriggerId)
        {
            using (var scope = new DataScope())
            {
                var targetTrigger = scope.Repository.SingleOrDefault<ICommentTrigger>(commentTriggerId);
                var currentUser = dataContext.CurrentUser;

                if (targetTrigger == null)
                {
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageCommentTriggerNotFound);
                }

                return CommentTrigger.FromDataModel(targetTrigger);
            }
        }


        /// <summary>
        /// Returns every stored trigger with no filtering or permission check; ToList completes the
        /// query before the scope is disposed.
        /// </summary>
        private IList<CommentTrigger> DoReadCommentTriggers(BelriZoDataContext dataContext)
        {
            using (var scope = new DataScope())
            {
                return
                (scope.Repository.List<ICommentTrigger>().Select(
                    CommentTrigger.FromDataModel)).ToList();
            }
        }
    }
}
