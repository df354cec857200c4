/*
 * Manages comment triggers and permission sets (which the error messages call access levels), and
 * answers whether the current user may add an entry or a folder under a credential group. Each
 * method opens its own data scope and takes the acting user from the supplied data context. The
 * permission-set delete and the comment-trigger delete work inside a transactional scope that is
 * completed only after every check has passed. The two update methods first collect an audit
 * record by comparing the stored object with the incoming one, field by field. Only then do they
 * copy the incoming values onto the stored model and save it, so the comparison always sees the
 * old values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelriZo.Business.Data;
using MelveTec;

namespace BelriZo.Business
{
    public partial class BelriZoBusinessLayer : IBelriZoBusinessLayer
    {
        /// <summary>
        /// Applies an edited comment trigger onto its stored counterpart. The stored trigger is
        /// located by the incoming Id, and audit events are written when logging is on. The
        /// incoming object is then copied onto the stored model and saved. Nothing is returned;
        /// each failure is reported by throwing.
        /// </summary>
        private void DoUpdateCommentTrigger(BelriZoDataContext dataContext, CommentTrigger sourceCommentTrigger)
        {
            // A plain DataScope is used here rather than the transactional one, so the save at the
            // end is a single SaveAndFlush with no separate completion step.
            using (DataScope ds = new DataScope())
            {
                IUser currentUser = dataContext.CurrentUser;

                // The existence check comes before the permission check, so an unknown Id reports
                // "not found" even to a user who would have been denied.
                ICommentTrigger targetCommentTrigger = ds.Repository.SingleOrDefault<ICommentTrigger>(sourceCommentTrigger.Id);
                if (targetCommentTrigger == null)
                {
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageCommentTriggerNotFound);
                }

                // No Denied audit event is written on this path, unlike the comment-trigger
                // delete, which records the denial before throwing.
                if (!currentUser.HasPermission(new CommentTriggerPermission()))
                {
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + currentUser.UserName + "\" does not have permission to update comment triggers.");
                }

                // With logging disabled, the whole comparison is skipped and the method goes
                // straight to the copy and save.
                if (AuditEventTypeCatalog.LoggingEnabled)
                {
                    // A rename is recorded as its own event carrying the new name under the
                    // "newName" key, separate from the field-by-field record built below.
                    if (targetCommentTrigger.Name != sourceCommentTrigger.Name)
                    {
                        _auditService.Success(dataContext, AuditEventBase.CommentTriggerNameChanged, new(null, credObjAction: targetCommentTrigger, auditData: new() { { "newName", sourceCommentTrigger.Name } }));
                    }

                    // Each AddSet call receives the stored value, the incoming value and the key
                    // under which the pair is recorded. Whether an entry is added for a given pair
                    // is decided inside AddSet.
                    var auditData = new AuditData();
                    // These locals are the same two object references under other names; nothing
                    // is copied, so reads through them see the current stored and incoming values.
                    var targetCommentTriggerSecurity = targetCommentTrigger;
                    var sourceCommentTriggerSecurity = sourceCommentTrigger;
                    auditData.AddSet(targetCommentTriggerSecurity.AddEntries, sourceCommentTriggerSecurity.AddEntries, "addEntries");
                    auditData.AddSet(targetCommentTriggerSecurity.AddFolders, sourceCommentTriggerSecurity.AddFolders, "addFolders");
                    auditData.AddSet(targetCommentTriggerSecurity.DeleteEntries, sourceCommentTriggerSecurity.DeleteEntries, "deleteEntries");
                    auditData.AddSet(targetCommentTriggerSecurity.DeleteFolders, sourceCommentTriggerSecurity.DeleteFolders, "deleteFolders");
                    auditData.AddSet(targetCommentTriggerSecurity.ModifyEntries, sourceCommentTriggerSecurity.ModifyEntries, "modifyEntries");
                    auditData.AddSet(targetCommentTriggerSecurity.ModifyFolderNames, sourceCommentTriggerSecurity.ModifyFolderNames, "modifyFolderNames");
                    auditData.AddSet(targetCommentTriggerSecurity.ModifyProxySettings, sourceCommentTriggerSecurity.ModifyProxySettings, "modifyProxySettings");
                    auditData.AddSet(targetCommentTriggerSecurity.MoveEntries, sourceCommentTriggerSecurity.MoveEntries, "moveEntries");
                    auditData.AddSet(targetCommentTriggerSecurity.MoveFolders, sourceCommentTriggerSecurity.MoveFolders, "moveFolders");
                    auditData.AddSet(targetCommentTriggerSecurity.ViewEntryContents, sourceCommentTriggerSecurity.ViewEntryContents, "viewEntryContents");
                    auditData.AddSet(targetCommentTriggerSecurity.ViewEntryPassword, sourceCommentTriggerSecurity.ViewEntryPassword, "viewEntryPassword");
                    auditData.AddSet(targetCommentTriggerSecurity.ViewEntryNames, sourceCommentTriggerSecurity.ViewEntryNames, "viewEntryNames");
                    auditData.AddSet(targetCommentTriggerSecurity.ViewFolders, sourceCommentTriggerSecurity.ViewFolders, "viewFolders");
                    auditData.AddSet(targetCommentTriggerSecurity.ViewEntryHistory, sourceCommentTriggerSecurity.ViewEntryHistory, "viewEntryHistory");
                    auditData.AddSet(targetCommentTriggerSecurity.ViewSecurity, sourceCommentTriggerSecurity.ViewSecurity, "viewSecurity");
                    auditData.AddSet(targetCommentTriggerSecurity.UseViaProxy, sourceCommentTriggerSecurity.UseViaProxy, "useViaProxy");
                    auditData.AddSet(targetCommentTriggerSecurity.SetBlockInheritance, sourceCommentTriggerSecurity.SetBlockInheritance, "setBlockInheritance");
                    auditData.AddSet(targetCommentTriggerSecurity.GrantAddEntries, sourceCommentTriggerSecurity.GrantAddEntries, "grantAddEntries");
                    auditData.AddSet(targetCommentTriggerSecurity.GrantAddFolders, sourceCommentTriggerSecurity.GrantAddFolders, "grantAddFolders");
                    auditData.AddSet(targetCommentTriggerSecurity.GrantDeleteEntries, sourceCommentTriggerSecurity.GrantDeleteEntries, "grantDeleteEntries");
                    auditData.AddSet(targetCommentTriggerSecurity.GrantDeleteFolders, sourceCommentTriggerSecurity.GrantDeleteFolders, "grantDeleteFolders");
                    auditData.AddSet(targetCommentTriggerSecurity.GrantModifyEntries, sourceCommentTriggerSecurity.GrantModifyEntries, "grantModifyEntries");
                    auditData.AddSet(targetCommentTriggerSecurity.GrantModifyFolderNames, sourceCommentTriggerSecurity.GrantModifyFolderNames, "grantModifyFolderNames");
                    auditData.AddSet(targetCommentTriggerSecurity.GrantModifyProxySettings, sourceCommentTriggerSecurity.GrantModifyProxySettings, "grantModifyProxySettings");
                    auditData.AddSet(targetCommentTriggerSecurity.GrantMoveEntries, sourceCommentTriggerSecurity.GrantMoveEntries, "grantMoveEntries");
                    auditData.AddSet(targetCommentTriggerSecurity.GrantMoveFolders, sourceCommentTriggerSecurity.GrantMoveFolders, "grantMoveFolders");
                    auditData.AddSet(targetCommentTriggerSecurity.GrantViewEntryContents, sourceCommentTriggerSecurity.GrantViewEntryContents, "grantViewEntryContents");
                    auditData.AddSet(targetCommentTriggerSecurity.GrantViewEntryPassword, sourceCommentTriggerSecurity.GrantViewEntryPassword, "grantViewEntryPassword");
                    auditData.AddSet(targetCommentTriggerSecurity.GrantViewEntryNames, sourceCommentTriggerSecurity.GrantViewEntryNames, "grantViewEntryNames");
                    auditData.AddSet(targetCommentTriggerSecurity.GrantViewFolders, sourceCommentTriggerSecurity.GrantViewFolders, "grantViewFolders");
                    auditData.AddSet(targetCommentTriggerSecurity.GrantViewEntryHistory, sourceCommentTriggerSecurity.GrantViewEntryHistory, "grantViewEntryHistory");
                    auditData.AddSet(targetCommentTriggerSecurity.GrantViewSecurity, sourceCommentTriggerSecurity.GrantViewSecurity, "grantViewSecurity");
                    auditData.AddSet(targetCommentTriggerSecurity.GrantUseViaProxy, sourceCommentTriggerSecurity.GrantUseViaProxy, "grantUseViaProxy");
                    auditData.AddSet(targetCommentTriggerSecurity.GrantSetBlockInheritance, sourceCommentTriggerSecurity.GrantSetBlockInheritance, "grantSetBlockInheritance");
                    // The permission list for comment triggers has no notification, comment,
                    // password auto-change or offline keys; those appear only in the
                    // permission-set update below.
                    auditData.AddSet(targetCommentTriggerSecurity.GrantPermissions, sourceCommentTriggerSecurity.GrantPermissions, "grantPermissions");

                    // The update event is written only when the comparisons left at least one
                    // entry in auditData. A pure rename with no other differences therefore
                    // produces only the name-change event above.
                    if (auditData.Count > 0)
                    {
                        // The name is assigned before the event is written, so the trigger passed
                        // as credObjAction already carries the incoming name.
                        targetCommentTrigger.Name = sourceCommentTrigger.Name;
                        _auditService.Success(dataContext, AuditEventBase.CommentTriggerUpdated, new(null, credObjAction: targetCommentTrigger, auditData: auditData));
                    }
                }

                // The copy must follow the audit comparison. After CopyToModel the stored and
                // incoming values would match, and the comparisons could no longer see what
                // changed.
                sourceCommentTrigger.CopyToModel(targetCommentTrigger);
                ds.Repository.SaveAndFlush(targetCommentTrigger);
            }
        }

        /// <summary>
        /// Removes a comment trigger by Id inside a transactional scope. The order is existence
        /// check, permission check, audit, delete, then flush and complete.
        /// </summary>
        private void DoDeleteCommentTrigger(BelriZoDataContext dataContext, Guid commentTriggerId)
        {
            using (TransactionDataScope tds = new TransactionDataScope())
            {
                IUser currentUser = dataContext.CurrentUser;

                // The lookup runs inside the transaction so that the row that is checked is the
                // same row that is deleted.
                ICommentTrigger commentTrigger = tds.Repository.SingleOrDefault<ICommentTrigger>(commentTriggerId);
                if (commentTrigger == null)
                {
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageCommentTriggerNotFound);
                }

                // A refused delete is audited as Denied against the trigger before the exception
                // is thrown, so the trigger must already be loaded at this point.
                if (!currentUser.HasPermission(new CommentTriggerPermission()))
                {
                    _auditService.Denied(dataContext, AuditEventBase.CommentTriggerDeleted, new(null, credObjAction: commentTrigger));
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + currentUser.UserName + "\" does not have permission to delete comment triggers.");
                }

                // The success event is written before the delete is issued. If Delete or
                // FlushAndComplete then throws, the event has already been recorded.
                _auditService.Success(dataContext, AuditEventBase.CommentTriggerDeleted, new(null, credObjAction: commentTrigger));
                tds.Repository.Delete(commentTrigger);

                // Completion happens only at the very end. Any exception thrown earlier leaves the
                // scope disposed without FlushAndComplete having been reached.
                tds.FlushAndComplete();
            }
        }

        /// <summary>
        /// Lists the full path of every credential object whose RequireComments row refers to the
        /// given comment trigger. No permission check is made here.
        /// </summary>
        private IList<string> DoReadPathsWhereCommentTriggerIsUsed(BelriZoDataContext dataContext, Guid credObjActionId)
        {
            using (DataScope ds = new DataScope())
            {
                ICommentTrigger commentTrigger = ds.Repository.SingleOrDefault<ICommentTrigger>(credObjActionId);
                if (commentTrigger != null)
                {
                    // One path is produced per RequireComments row, in the order the collection
                    // yields them. A trigger that no row uses gives an empty list rather than an
                    // error.
                    return commentTrigger.RequireComments.Select(rq => rq.CredentialObject.FullPath).ToList();
                }

                // An unknown Id throws instead of returning an empty list, so callers can tell
                // "unused" apart from "not found".
                throw new BLFaultExceptionInvalidArgument(ErrorMessageCommentTriggerNotFound);
            }
        }

        /// <summary>
        /// Creates a new permission set from the incoming object and returns the Id of the stored
        /// model. The licence is checked first, then the user's AccessLevelsPermission.
        /// </summary>
        private Guid DoCreatePermissionSet(BelriZoDataContext dataContext, PermissionSet sourcePermissionSet)
        {
            // The result is held outside the using block, so it is returned only after the scope
            // has been disposed.
            Guid result;
            using (DataScope tds = new DataScope())
            {
                // The licence check runs before the user check. An unlicensed installation refuses
                // every caller, with the upgrade message appended to the error.
                if (!_registrationBusinessLayer.IsLicenseOk())
                {
                    throw new BLFaultExceptionAccessDenied("Access denied. " + _registrationBusinessLayer.GetUpgradeMessage(false));
                }

                IUser currentUser = dataContext.CurrentUser;
                if (!currentUser.HasPermission(new AccessLevelsPermission()))
                {
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + currentUser.UserName + "\" does not have permission to create access levels.");
                }

                // The repository supplies the new model, and CopyToModel fills it from the
                // incoming object before anything is audited or saved.
                IPermissionSet targetPermissionSet = tds.Repository.New<IPermissionSet>();
                sourcePermissionSet.CopyToModel(targetPermissionSet);
                // The creation event is written before the save, so it refers to the model as
                // filled but not yet flushed.
                _auditService.Success(dataContext, AuditEventBase.PermissionSetCreated, new(null, credObjAction: targetPermissionSet));

                tds.Repository.SaveAndFlush(targetPermissionSet);
                // The Id is read after SaveAndFlush, from the stored model rather than from the
                // incoming object.
                result = targetPermissionSet.Id;
            }

            return result;
        }

        /// <summary>
        /// Returns one permission set converted to the business type. An unknown Id throws instead
        /// of returning null, and no permission check is made.
        /// </summary>
        private PermissionSet DoReadPermissionSet(BelriZoDataContext dataContext, Guid permissionSetId)
        {
            using (DataScope ds = new DataScope())
            {
                IPermissionSet permissionSet = ds.Repository.SingleOrDefault<IPermissionSet>(permissionSetId);
                if (permissionSet == null)
                {
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageAccessLevelNotFound);
                }

                // The conversion runs inside the using block, so the mapping reads the model while
                // the scope is still open.
                return PermissionSet.FromDataModel(permissionSet);
            }
        }

        private IList<PermissionSet> DoReadPermissionSets(BelriZoDataContext dataContext)
        {
            using (DataScope ds = new DataScope())
            {
                // ToList forces the whole query and the conversion to run before the scope closes.
                // With no stored permission sets the result is an empty list.
                return ds.Repository.List<IPermissionSet>().Select(PermissionSet.FromDataModel).ToList();
            }
        }

        /// <summary>
        /// Same pattern as the comment-trigger update, with two differences: the permission check
        /// precedes the lookup, and the compared field list is longer.
        /// </summary>
        private void DoUpdatePermissionSet(BelriZoDataContext dataContext, PermissionSet sourcePermissionSet)
        {
            using (DataScope ds = new DataScope())
            {
                IUser currentUser = dataContext.CurrentUser;
                // Because permission is checked first, a user without AccessLevelsPermission is
                // refused even for an Id that does not exist.
                if (!currentUser.HasPermission(new AccessLevelsPermission()))
                {
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + currentUser.UserName + "\" does not have permission to update access levels.");
                }

                IPermissionSet targetPermissionSet = ds.Repository.SingleOrDefault<IPermissionSet>(sourcePermissionSet.Id);

                if (targetPermissionSet == null)
                {
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageAccessLevelNotFound);
                }

                // With logging disabled, neither the rename event nor the field comparison is
                // produced; only the copy and save run.
                if (AuditEventTypeCatalog.LoggingEnabled)
                {
                    if (sourcePermissionSet.Name != targetPermissionSet.Name)
                    {
                        _auditService.Success(dataContext, AuditEventBase.PermissionSetNameChanged, new(null, credObjAction: targetPermissionSet, auditData: new() { { "newName", sourcePermissionSet.Name } }));
                    }

                    // Stored and incoming values are passed to AddSet in that order with a key for
                    // each. The Count check below decides whether the update event is written at
                    // all.
                    var auditData = new AuditData();
                    var targetPermissionSetPermission = targetPermissionSet;
                    var sourcePermissionSetPermission = sourcePermissionSet;
                    auditData.AddSet(targetPermissionSetPermission.AddEntries, sourcePermissionSetPermission.AddEntries, "addEntries");
                    auditData.AddSet(targetPermissionSetPermission.AddFolders, sourcePermissionSetPermission.AddFolders, "addFolders");
                    auditData.AddSet(targetPermissionSetPermission.DeleteEntries, sourcePermissionSetPermission.DeleteEntries, "deleteEntries");
                    auditData.AddSet(targetPermissionSetPermission.DeleteFolders, sourcePermissionSetPermission.DeleteFolders, "deleteFolders");
                    auditData.AddSet(targetPermissionSetPermission.ModifyEntries, sourcePermissionSetPermission.ModifyEntries, "modifyEntries");
                    auditData.AddSet(targetPermissionSetPermission.ModifyFolderNames, sourcePermissionSetPermission.ModifyFolderNames, "modifyFolderNames");
                    auditData.AddSet(targetPermissionSetPermission.ModifyProxySettings, sourcePermissionSetPermission.ModifyProxySettings, "modifyProxySettings");
                    // These notification, comment and password auto-change keys, together with the
                    // offline ones further down, exist only for permission sets.
                    auditData.AddSet(targetPermissionSetPermission.ModifyNotificationSettings, sourcePermissionSetPermission.ModifyNotificationSettings, "modifyNotificationSettings");
                    auditData.AddSet(targetPermissionSetPermission.ModifyCommentSettings, sourcePermissionSetPermission.ModifyCommentSettings, "modifyCommentSettings");
                    auditData.AddSet(targetPermissionSetPermission.ModifyPasswordAutoChangeSettings, sourcePermissionSetPermission.ModifyPasswordAutoChangeSettings, "modifyPasswordAutochangeSettings");
                    auditData.AddSet(targetPermissionSetPermission.MoveEntries, sourcePermissionSetPermission.MoveEntries, "moveEntries");
                    auditData.AddSet(targetPermissionSetPermission.MoveFolders, sourcePermissionSetPermission.MoveFolders, "moveFolders");
                    auditData.AddSet(targetPermissionSetPermission.ViewEntryContents, sourcePermissionSetPermission.ViewEntryContents, "viewEntryContents");
                    auditData.AddSet(targetPermissionSetPermission.ViewEntryPassword, sourcePermissionSetPermission.ViewEntryPassword, "viewEntryPassword");
                    auditData.AddSet(targetPermissionSetPermission.ViewEntryNames, sourcePermissionSetPermission.ViewEntryNames, "viewEntryNames");
                    auditData.AddSet(targetPermissionSetPermission.ViewFolders, sourcePermissionSetPermission.ViewFolders, "viewFolders");
                    auditData.AddSet(targetPermissionSetPermission.ViewEntryHistory, sourcePermissionSetPermission.ViewEntryHistory, "viewEntryHistory");
                    auditData.AddSet(targetPermissionSetPermission.ViewSecurity, sourcePermissionSetPermission.ViewSecurity, "viewSecurity");
                    auditData.AddSet(targetPermissionSetPermission.ViewOffline, sourcePermissionSetPermission.ViewOffline, "viewOffline");
                    auditData.AddSet(targetPermissionSetPermission.UseViaProxy, sourcePermissionSetPermission.UseViaProxy, "useViaProxy");
                    auditData.AddSet(targetPermissionSetPermission.SetBlockInheritance, sourcePermissionSetPermission.SetBlockInheritance, "setBlockInheritance");
                    auditData.AddSet(targetPermissionSetPermission.GrantAddEntries, sourcePermissionSetPermission.GrantAddEntries, "grantAddEntries");
                    auditData.AddSet(targetPermissionSetPermission.GrantAddFolders, sourcePermissionSetPermission.GrantAddFolders, "grantAddFolders");
                    auditData.AddSet(targetPermissionSetPermission.GrantDeleteEntries, sourcePermissionSetPermission.GrantDeleteEntries, "grantDeleteEntries");
                    auditData.AddSet(targetPermissionSetPermission.GrantDeleteFolders, sourcePermissionSetPermission.GrantDeleteFolders, "grantDeleteFolders");
                    auditData.AddSet(targetPermissionSetPermission.GrantModifyEntries, sourcePermissionSetPermission.GrantModifyEntries, "grantModifyEntries");
                    auditData.AddSet(targetPermissionSetPermission.GrantModifyFolderNames, sourcePermissionSetPermission.GrantModifyFolderNames, "grantModifyFolderNames");
                    auditData.AddSet(targetPermissionSetPermission.GrantModifyProxySettings, sourcePermissionSetPermission.GrantModifyProxySettings, "grantModifyProxySettings");
                    auditData.AddSet(targetPermissionSetPermission.GrantModifyNotificationSettings, sourcePermissionSetPermission.GrantModifyNotificationSettings, "grantModifyNotificationSettings");
                    auditData.AddSet(targetPermissionSetPermission.GrantModifyCommentSettings, sourcePermissionSetPermission.GrantModifyCommentSettings, "grantModifyCommentSettings");
                    auditData.AddSet(targetPermissionSetPermission.GrantModifyPasswordAutoChangeSettings, sourcePermissionSetPermission.GrantModifyPasswordAutoChangeSettings, "grantModifyPasswordAutochangeSettings");
                    auditData.AddSet(targetPermissionSetPermission.GrantMoveEntries, sourcePermissionSetPermission.GrantMoveEntries, "grantMoveEntries");
                    auditData.AddSet(targetPermissionSetPermission.GrantMoveFolders, sourcePermissionSetPermission.GrantMoveFolders, "grantMoveFolders");
                    auditData.AddSet(targetPermissionSetPermission.GrantViewEntryContents, sourcePermissionSetPermission.GrantViewEntryContents, "grantViewEntryContents");
                    auditData.AddSet(targetPermissionSetPermission.GrantViewEntryPassword, sourcePermissionSetPermission.GrantViewEntryPassword, "grantViewEntryPassword");
                    auditData.AddSet(targetPermissionSetPermission.GrantViewEntryNames, sourcePermissionSetPermission.GrantViewEntryNames, "grantViewEntryNames");
                    auditData.AddSet(targetPermissionSetPermission.GrantViewFolders, sourcePermissionSetPermission.GrantViewFolders, "grantViewFolders");
                    auditData.AddSet(targetPermissionSetPermission.GrantViewEntryHistory, sourcePermissionSetPermission.GrantViewEntryHistory, "grantViewEntryHistory");
                    auditData.AddSet(targetPermissionSetPermission.GrantViewSecurity, sourcePermissionSetPermission.GrantViewSecurity, "grantViewSecurity");
                    auditData.AddSet(targetPermissionSetPermission.GrantUseViaProxy, sourcePermissionSetPermission.GrantUseViaProxy, "grantUseViaProxy");
                    auditData.AddSet(targetPermissionSetPermission.GrantSetBlockInheritance, sourcePermissionSetPermission.GrantSetBlockInheritance, "grantSetBlockInheritance");
                    auditData.AddSet(targetPermissionSetPermission.GrantPermissions, sourcePermissionSetPermission.GrantPermissions, "grantPermissions");
                    auditData.AddSet(targetPermissionSetPermission.GrantViewOffline, sourcePermissionSetPermission.GrantViewOffline, "grantViewOffline");

                    // As with comment triggers, a change that affects only the name produces the
                    // name-change event but no update event.
                    if (auditData.Count > 0)
                    {
                        // The stored name is set ahead of the event so that the logged permission
                        // set shows the incoming name.
                        targetPermissionSet.Name = sourcePermissionSet.Name;
                        _auditService.Success(dataContext, AuditEventBase.PermissionSetUpdated, new(null, credObjAction: targetPermissionSet, auditData: auditData));
                    }
                }

                // The copy follows the comparisons for the same reason as in the trigger update:
                // after it, stored and incoming values would no longer differ.
                sourcePermissionSet.CopyToModel(targetPermissionSet);
                ds.Repository.SaveAndFlush(targetPermissionSet);
            }
        }

        /// <summary>
        /// Deletes a permission set only if the user holds AccessLevelsPermission and the set
        /// exists. It must also not be assigned to any user or role, and must not be the default
        /// for private folders.
        /// </summary>
        private void DoDeletePermissionSet(BelriZoDataContext dataContext, Guid permissionSetId)
        {
            using (TransactionDataScope tds = new TransactionDataScope())
            {
                IUser currentUser = dataContext.CurrentUser;
                if (!currentUser.HasPermission(new AccessLevelsPermission()))
                {
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + currentUser.UserName + "\" does not have permission to delete access levels.");
                }

                IPermissionSet permissionSet = tds.Repository.SingleOrDefault<IPermissionSet>(permissionSetId);
                if (permissionSet == null)
                {
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageAccessLevelNotFound);
                }

                // An access row with a user set blocks the delete. This is checked before roles,
                // so a set assigned to both reports the user message.
                if (permissionSet.AccessRows.Any(ar => ar.User != null))
                {
                    throw new BLFaultExceptionInvalidArgument("Cannot delete a permission set currently assigned to a user.");
                }

                if (permissionSet.AccessRows.Any(ar => ar.Role != null))
                {
                    throw new BLFaultExceptionInvalidArgument("Cannot delete a permission set currently assigned to a role.");
                }

                // The default is read from the setting keyed "DefaultPermissionForPrivateFolders".
                // First throws if no such setting exists, and the Guid constructor throws if the
                // stored value is not in a GUID format.
                Guid defaultPermSetId = (from s in tds.Repository.Linq<ISetting>()
                                         where s.Key.Equals("DefaultPermissionForPrivateFolders")
                                         select new Guid(s.Value)).First();

                // Comparing by Id means the set named as the private-folder default can never be
                // removed through this method.
                if (permissionSet.Id == defaultPermSetId)
                {
                    throw new BLFaultExceptionInvalidArgument("Cannot delete the permission set that is currently set as the default access level.");
                }

                // The deletion is audited before the row is removed, while the permission set is
                // still loaded.
                _auditService.Success(dataContext, AuditEventBase.PermissionSetDeleted, new(null, credObjAction: permissionSet));

                tds.Repository.Delete(permissionSet);
                // FlushAndComplete is reached only after every refusal check above has passed
                // without throwing.
                tds.FlushAndComplete();
            }
        }

        /// <summary>
        /// Answers whether the current user may add an entry under the given group. A missing group
        /// or a missing AddEntries permission both yield false rather than an exception.
        /// </summary>
        private bool DoCanUserAddEntry(BelriZoDataContext dataContext, Guid parentCredentialGroupId)
        {
            using (DataScope ds = new DataScope())
            {
                IUser currentUser = dataContext.CurrentUser;

                // The group is loaded only to confirm that it exists; the access check below is
                // given the Id, not the loaded object.
                var parentCredentialGroup = ds.Repository.SingleOrDefault<ICredentialGroup>(parentCredentialGroupId);
                if (parentCredentialGroup == null)
                {
                    return false;
                }

                // The selector picks the AddEntries flag for the access verifier to test for this
                // user on this group.
                if (!_accessVerifier.UserHasPermissionOnObject(currentUser, parentCredentialGroupId, p => p.AddEntries))
                {
                    return false;
                }
            }

            // True is returned only after both checks have passed and the scope has been disposed.
            return true;
        }

        /// <summary>
        /// Mirrors the entry check above, but tests the AddFolders flag. An unknown group likewise
        /// returns false instead of throwing.
        /// </summary>
        private bool DoCanUserAddGroup(BelriZoDataContext dataContext, Guid parentCredentialGroupId)
        {
            using (DataScope ds = new DataScope())
            {
                IUser currentUser = dataContext.CurrentUser;

                var parentCredentialGroup = ds.Repository.SingleOrDefault<ICredentialGroup>(parentCredentialGroupId);
                if (parentCredentialGroup == null)
                {
                    return false;
                }

                // Only AddFolders is tested here; no other folder permission is consulted for this
                // answer.
                if (!_accessVerifier.UserHasPermissionOnObject(currentUser, parentCredentialGroupId, p => p.AddFolders))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
