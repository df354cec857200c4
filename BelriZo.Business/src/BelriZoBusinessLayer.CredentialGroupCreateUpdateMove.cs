/*
 * Creates, updates and moves credential folders, each with its own DataScope around repository
 * work. Creation checks the license and the parent folder, requires AddFolders on the parent,
 * notifies, then inserts the folder. Updating loads the stored folder and enforces a required
 * comment and root-folder rules. If the parent id changed it hands off to MoveCredentialGroup;
 * otherwise it needs ModifyFolderNames on the parent and saves in place. A move needs MoveFolders
 * on both old and new parents and rejects circular moves.
 * MoveGrantsOrRevokesPermissionBeyondGrantingAbility then compares both parents' access rows
 * against what the user may grant.
 */
using System;
using System.Collections.Generic;
using BelriZo.Business.Data;
using System.Linq;
using System.ServiceModel;
using MelveTec;
using CommonServiceLocator;
using System.Linq.Expressions;
using BelriZo.Business.Notifications;
using BelriZo.Business.AccessVerification;
using BelriZo.Business.Security;
using BelriZo.Licensing;
using BeltaTor.Model;

#pragma warning disable 612 //Obsolete properties

namespace BelriZo.Business
{
    public partial class BelriZoBusinessLayer : IBelriZoBusinessLayer
    {
        /// <summary>
        /// Returns the Id of the new folder. A caller-supplied Id is kept; an empty one is replaced
        /// with a fresh Guid. Throws before any write if the license, parent id, name, parent
        /// lookup or AddFolders permission check fails.
        /// </summary>
        private Guid DoCreateCredentialGroup(BelriZoDataContext dataContext, CredentialGroup sourceCredentialGroup)
        {
            using (DataScope transaction = new DataScope())
            {
                // The license check comes first, so an unlicensed call fails before any lookup and
                // without a Denied audit entry.
                if(!_registrationBusinessLayer.IsLicenseOk())
                    throw new BLFaultExceptionAccessDenied("Access denied. " + _registrationBusinessLayer.GetUpgradeMessage(false));

                var currentUser = dataContext.CurrentUser;

                // A folder cannot be created without a parent, so Guid.Empty is rejected here
                // rather than producing an orphan folder.
                if (sourceCredentialGroup.ParentId == Guid.Empty)
                {
                    throw new BLFaultExceptionInvalidArgument("Please specify a parent ID");
                }
                
                // Only null or "" is rejected; a name made only of spaces passes this check.
                if(String.IsNullOrEmpty(sourceCredentialGroup.Name))
                {
                    throw new BLFaultExceptionInvalidArgument("Must provide a folder name");
                }
                
                //Get the parent folder...
                var parentFolder = transaction.Repository.SingleOrDefault<ICredentialGroup>(sourceCredentialGroup.ParentId);
                if (parentFolder == null)
                {
                    throw new BLFaultExceptionInvalidArgument("Cannot find the parent folder to which to add the submitted folder.");
                }

                //Do we have permission to add folders to that folder?
                if (!_accessVerifier.UserHasPermissionOnObject(currentUser, parentFolder.Id, p => p.AddFolders))
                {
                    //We're returning "Access Denied" when the user doesn't have permission on the parent, and "not found" when the parent isn't found, 
                    // which sort of violates security-by-obscurity, but this error is easy to fix, and is a lot more informative for the user, and
                    // this isn't really a situation where security by obscurity is that big of a deal anyway.  
                    // (Even so, this has to happen AFTER we've checked that the parent actually exists...)
                    _auditService.Denied(dataContext, AuditEventBase.CredentialGroupCreated, new AuditObjects(parentCredentialObject: parentFolder));
                    // The parent's name appears in the message only because the existence check
                    // above has already succeeded.
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + currentUser.UserName + "\" does not have permission to create a folder within the folder \"" + parentFolder.Name + "\".");
                }

                //Send notifications...
                IBelriZoNotificationArgs args = BelriZoNotificationArgs.Create(parentFolder, x => x.AddFolders, action: "Added Folder");
                // The notification is sent against the parent folder before the new folder is
                // written, with no usage comment.
                _notificationService.Send(dataContext, args, null);

                //Create the folder...
                var result = transaction.Repository.New<ICredentialGroup>();
                // Example: a source Id of Guid.Empty yields a new Guid, while a non-empty Id is
                // reused as is, so the caller can choose the key.
                result.Id = (sourceCredentialGroup.Id == Guid.Empty) ? Guid.NewGuid() : sourceCredentialGroup.Id;
                // Copies the remaining fields from the supplied object into the new entity, after
                // Id has already been assigned.
                sourceCredentialGroup.CopyToDataModel(transaction, result, true, false, true);

                //Save the folder...
                if (result.Id == Guid.Empty)
                {
                    transaction.Repository.CreateAndFlush(result);
                }
                else
                {
                    // Passes the Id explicitly so the stored row uses the Id chosen above.
                    transaction.Repository.CreateAndFlush(result, id: result.Id);
                }

                // Success is audited only after CreateAndFlush returns, so an insert that throws
                // leaves no success entry.
                _auditService.Success(dataContext, AuditEventBase.CredentialGroupCreated, new AuditObjects(credentialObject: result));

                //Return the id...
                return result.Id;
            }
        }

        /// <summary>
        /// modifyCustomFields is forwarded to CopyToDataModel for in-place updates. usageComment
        /// goes to the comment check, audits and notifications, and also to MoveCredentialGroup
        /// when the folder's parent changes.
        /// </summary>
        private void DoUpdateCredentialGroup(BelriZoDataContext dataContext, CredentialGroup sourceCredentialGroup, bool modifyCustomFields = true, string usageComment = null)
        {
            using (DataScope transaction = new DataScope())
            {
                // The stored folder, not the supplied object, is the source of truth for the
                // current parent, name and notes that are compared below.
                var group = transaction.Repository.SingleOrDefault<ICredentialGroup>(sourceCredentialGroup.Id);
                if (group == null)
                {
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageCredentialGroupNotFound);
                }

                var currentUser = dataContext.CurrentUser;

                //Check required comment property...
                bool commentIsRequired = RequireCommentHelper.IsCommentRequired(currentUser, sourceCredentialGroup.Id, ct => ct.ModifyFolderNames);
                if (commentIsRequired && String.IsNullOrWhiteSpace(usageComment))
                {
                    throw new BLFaultExceptionRequireComment(ErrorMessageRequireComment);
                }
                
                // A folder with no Parent is treated as the root folder.
                if (group.Parent == null)
                {
                    var fieldsUpdated = UpdateRootCustomApplicationFields(group, sourceCredentialGroup);
                    // When root custom application fields were updated, the method returns here,
                    // so the permission check and the copy below do not run for that call.
                    if (fieldsUpdated) return;

                    //This group is the Root group.
                    if (!currentUser.HasPermission(new GlobalSettingsPermission()))
                    {
                        _auditService.Denied(dataContext, AuditEventBase.CredentialGroupUpdated, new AuditObjects(usageComment: usageComment, credentialObject: group));
                        throw new BLFaultExceptionAccessDenied("Access denied. \"" + currentUser.UserName + "\" does not have permission to update the root folder");
                    }

                    // The root must keep ParentId empty; any other value would be read as an
                    // attempt to move it.
                    if (sourceCredentialGroup.ParentId != Guid.Empty)
                    {
                        throw new BLFaultException("Cannot move the root folder");
                    }
                }

                // Example: a folder stored under A with a source ParentId of B goes to the move
                // branch, and a ParentId of A updates in place. The root has no Parent and always
                // takes the else branch.
                if (group.Parent != null && group.Parent.Id != sourceCredentialGroup.ParentId)
                {
                    //The folder is being moved to a new parent.
                    MoveCredentialGroup(dataContext, sourceCredentialGroup, group, usageComment);
                }
                else
                {
                    //We are updating the folder [in place] without moving it. 
                    //We need to make sure the user has permission to update sub-folders of the parent folder!
                    if (group.Parent != null) //If it's not null, it's not the ROOT folder...
                    {
                        // Renaming a sub-folder is governed by ModifyFolderNames on its parent,
                        // not on the folder itself.
                        if (!_accessVerifier.UserHasPermissionOnObject(currentUser, group.Parent.Id, p => p.ModifyFolderNames))
                        {
                            _auditService.Denied(dataContext, AuditEventBase.CredentialGroupUpdated, new AuditObjects(usageComment: usageComment, credentialObject: group));
                            throw new BLFaultExceptionAccessDenied("Access denied. \"" + currentUser.UserName + "\" does not have permission on \"" + group.Parent.Name + "\" to update its sub-folders.");
                        }
                    }

                    AuditData auditData = new AuditData();
                    // Example: renaming "Web" to "Servers" records oldName "Web" and newName
                    // "Servers"; an unchanged name adds nothing.
                    if (group.Name != sourceCredentialGroup.Name)
                    {
                        auditData["oldName"] = group.Name;
                        auditData["newName"] = sourceCredentialGroup.Name;
                    }
                    if (group.Notes != sourceCredentialGroup.Notes)
                    {
                        // Only the fact that notes changed is recorded, not their text.
                        auditData["newNotes"] = "true";
                    }

                    // The audit entry and notification are issued before the copy and save, so
                    // they use the stored group as it was before the update.
                    _auditService.Success(dataContext, AuditEventBase.CredentialGroupUpdated, new AuditObjects(usageComment: usageComment, auditData: auditData, credentialObject: group));
                    IBelriZoNotificationArgs args = BelriZoNotificationArgs.Create(group, x => x.ModifyFolderNames, action: "Modified Folder Name");
                    _notificationService.Send(dataContext, args, usageComment);

                    //Otherwise, just update the values...
                    sourceCredentialGroup.CopyToDataModel(transaction, group, modifyCustomFields, false, false);
                    // SaveAndFlush writes the copied values within this DataScope.
                    transaction.Repository.SaveAndFlush(group);
                }
            }
        }

        /// <summary>
        /// Returns true when moving the object from oldParent to newParent would add or remove
        /// access rows that the current user cannot grant. It returns false when every difference
        /// is allowed. The object is reloaded with Single, so an unknown id is not turned into a
        /// null here.
        /// </summary>
        private bool MoveGrantsOrRevokesPermissionBeyondGrantingAbility(BelriZoDataContext dataContext, ICredentialGroup oldParent, ICredentialGroup newParent, Guid credentialObjId)
        {
            using (DataScope transaction = new DataScope())
            {
                var obj = transaction.Repository.Single<ICredentialObject>(credentialObjId);
                var currentUser = dataContext.CurrentUser;
                // userSet holds the current user's own permissions on the moved object; its Grant*
                // flags limit which differences are acceptable.
                var userSet = obj.UserAccess(currentUser);

                bool inheritanceWasBlocked = obj.PermissionInheritanceBlocked;
                // The object counts as a folder when its id does not resolve to an ICredential,
                // which chooses the folder or entry flags below.
                bool objIsFolder = transaction.Repository.SingleOrDefault<ICredential>(credentialObjId) == null;

                bool grantMove = objIsFolder ? userSet.GrantMoveFolders : userSet.GrantMoveEntries;
                bool grantDelete = objIsFolder ? userSet.GrantDeleteFolders : userSet.GrantDeleteEntries;
                // ModifyFolderNames is used for both kinds, but for entries newRename is forced
                // false, so it only matters for folders.
                bool grantRenameFolders = userSet.ModifyFolderNames; //there is no "Grant Rename Folders on entries" flag
                bool grantView = objIsFolder ? userSet.ViewFolders : userSet.ViewEntryNames;

                // The casts below reach internal members of SecurityBusinessLayer, so any other
                // implementation is rejected before they run.
                if (!(_securityBusinessLayer is SecurityBusinessLayer))
                {
                    //We shouldn't need to check this, since the ISecurityBusinessLayer interface 
                    // isn't really extensible by plugins, but it's here in case it is, so the 
                    // StyleCop warning will be resolved without altering this method...
                    throw new BLFaultExceptionInvalidArgument(
                        "We need to access the SecurityBusinessLayer's internal methods, but we have the wrong type of SBL.");
                }

                IList<CredentialObjectAccessRule> oldRuleRows = ((SecurityBusinessLayer) _securityBusinessLayer).DoReadAccessRowsByCredentialObjectInternal(dataContext, oldParent.Id, false);
                IList<CredentialObjectAccessRule> newRuleRows = ((SecurityBusinessLayer) _securityBusinessLayer).DoReadAccessRowsByCredentialObjectInternal(dataContext, newParent.Id, false);
                // grantablePermissionSets are the permission sets the user may grant on this
                // object; differing rows whose set is in this list are accepted without further
                // checks.
                IList<PermissionSet> grantablePermissionSets = ((SecurityBusinessLayer) _securityBusinessLayer).DoReadGrantablePermissionSets(dataContext, credentialObjId);

                //Determine if this credential object received new permissions by virtue of being moved...
                Func<CredentialObjectAccessRule, IList<CredentialObjectAccessRule>, bool, bool> newGrantIsOkay =
                    (changedRow, otherRows, selfGrant) =>
                    {

                        // When inheritance was blocked, the move does not change the object's
                        // access, so any row difference is allowed.
                        if (inheritanceWasBlocked)
                        {
                            return true;
                        }
                        var newSet = changedRow.PermissionSetValue;
                        bool newMove;
                        bool newDelete;
                        bool newRename;
                        bool newView;
                        if (objIsFolder)
                        {
                            newMove = newSet.MoveFolders && !otherRows.Any(ar => ar.Id == changedRow.Id && ar.PermissionSetValue.MoveFolders);
                            newDelete = newSet.DeleteFolders && !otherRows.Any(ar => ar.Id == changedRow.Id && ar.PermissionSetValue.DeleteFolders);
                            newRename = newSet.ModifyFolderNames && !otherRows.Any(ar => ar.Id == changedRow.Id && ar.PermissionSetValue.ModifyFolderNames);
                            newView = newSet.ViewFolders && !otherRows.Any(ar => ar.Id == changedRow.Id && ar.PermissionSetValue.ViewFolders);
                        }
                        else
                        {
                            newMove = newSet.MoveEntries && !otherRows.Any(ar => ar.Id == changedRow.Id && ar.PermissionSetValue.MoveEntries);
                            newDelete = newSet.DeleteEntries && !otherRows.Any(ar => ar.Id == changedRow.Id && ar.PermissionSetValue.DeleteEntries);
                            newRename = false;
                            newView = newSet.ViewEntryNames && !otherRows.Any(ar => ar.Id == changedRow.Id && ar.PermissionSetValue.ViewEntryNames);
                        }

                        if (newMove)
                        {
                            if (!grantMove || selfGrant)
                            {
                                return false;
                            }
                        }
                        if (newDelete)
                        {
                            if (!grantDelete || selfGrant)
                            {
                                return false;
                            }
                        }
                        if (newRename)
                        {
                            if (!grantRenameFolders || selfGrant)
                            {
                                return false;
                            }
                        }
                        if (newView)
                        {
                            if (!grantView || selfGrant)
                            {
                                return false;
                            }
                        }
                        return true;
                    };

                //Check for revoked permissions...
                foreach (CredentialObjectAccessRule oldRow in oldRuleRows)
                {
                    // An old row is a change when the new parent has no row with the same Id and
                    // an equivalent permission set. Checking it against newRuleRows finds the
                    // flags that the move would remove.
                    if (!newRuleRows.Any(ar => ar.PermissionSetValue.EquivalentTo(oldRow.PermissionSetValue) && ar.Id == oldRow.Id))
                    {
                        if (!grantablePermissionSets.Any(ps => ps.Id == oldRow.PermissionSetId)) //It's possible for this user not to have an access row for a PermissionSet that BOTH the new AND old folder have...
                        {
                            // Revocations are never treated as self grants, so only the user's
                            // grant flags decide them.
                            if (!newGrantIsOkay(oldRow, newRuleRows, false))
                            {
                                return true;
                            }
                        }
                    }
                }

                //Check for newly granted permissions...
                foreach (CredentialObjectAccessRule newRow in newRuleRows)
                {
                    // A row whose Id equals the active user's id is treated as the user granting
                    // to themselves.
                    var selfGrant = newRow.Id == dataContext.ActiveUserId;
                    if (!oldRuleRows.Any(ar => ar.PermissionSetValue.EquivalentTo(newRow.PermissionSetValue) && ar.Id == newRow.Id))
                    {
                        // Reads as "self grant, or a permission set the user cannot grant".
                        // Example: a non-self row with a grantable set skips the check, while a
                        // self row is always examined further even when its set is grantable.
                        if (!(!selfGrant && grantablePermissionSets.Any(ps => ps.Id == newRow.PermissionSetId))) //It's possible for this user not to have an access row for a PermissionSet that BOTH the new AND old folder have...
                        {
                            //Self grants are only those that can be granted for self via system policy...
                            var grantForSelf = (selfGrant && ((SecurityBusinessLayer) _securityBusinessLayer).CanBeGrantedToSelf(
                                dataContext, newRow.CredentialObjectId, newRow.PermissionSetValue));
                            if (!grantForSelf)
                            {
                                // Non-self rows reaching here are checked against oldRuleRows, so
                                // only flags that the move would add are tested.
                                if (!newGrantIsOkay(newRow, oldRuleRows, selfGrant))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            // Reached only when no revoked or newly granted row failed its check.
            return false;
        }

        /// <summary>
        /// Moves credentialGroup under the folder named by sourceCredentialGroup.ParentId and
        /// changes only its Parent. The comment requirement, both parents' existence, circularity,
        /// MoveFolders on both parents and the permission-change check must all pass before saving.
        /// </summary>
        private void MoveCredentialGroup(BelriZoDataContext dataContext, CredentialGroup sourceCredentialGroup, ICredentialGroup credentialGroup, string usageComment = null)
        {
            using (DataScope transaction = new DataScope())
            {
                var currentUser = dataContext.CurrentUser;

                //Check required comment property...
                bool commentIsRequired = RequireCommentHelper.IsCommentRequired(currentUser, sourceCredentialGroup.Id, ct => ct.MoveFolders);
                if (commentIsRequired && String.IsNullOrWhiteSpace(usageComment))
                {
                    throw new BLFaultExceptionRequireComment(ErrorMessageRequireComment);
                }
                
                var newParent = transaction.Repository.SingleOrDefault<ICredentialGroup>(sourceCredentialGroup.ParentId);
                if (newParent == null)
                {
                    throw new BLFaultExceptionInvalidArgument("Cannot find the folder to which the requested folder is being moved.");
                }

                // credentialGroup.Parent is dereferenced here, so this method expects a non-root
                // folder; DoUpdateCredentialGroup only calls it when Parent is not null.
                var previousParent = transaction.Repository.SingleOrDefault<ICredentialGroup>(credentialGroup.Parent.Id);
                if (previousParent == null)
                {
                    throw new BLFaultExceptionInvalidArgument("Cannot find the folder from which the requested folder is being moved.");
                }

                // A move into the folder itself or one of its descendants is rejected in the else
                // branch before any permission check or write.
                if (!CredentialGroup.MoveCreatesCircularReference(credentialGroup, newParent))
                {
                    //Check to see if the user has permission to move this to the current parent...
                    if (!_accessVerifier.UserHasPermissionOnObject(currentUser, previousParent.Id, p => p.MoveFolders) || !_accessVerifier.UserHasPermissionOnObject(currentUser, newParent.Id, p => p.MoveFolders))
                    {
                        _auditService.Denied(dataContext, AuditEventBase.CredentialGroupMoved, new AuditObjects(usageComment: usageComment, credentialObject: credentialGroup, parentCredentialObject: newParent));
                        throw new BLFaultExceptionAccessDenied("Access denied. \"" + currentUser.UserName + "\" requires MoveFolders permission on folder \"" + previousParent.Name + "\" and \"" + newParent.Name + "\".");
                    }

                    //Now that we've verified that they can move the folder, we need to check to see if they
                    // would be granting/revoking any permissions beyond what they are capable of granting.
                    if (MoveGrantsOrRevokesPermissionBeyondGrantingAbility(dataContext, previousParent, newParent, credentialGroup.Id))
                    {
                        _auditService.Denied(dataContext, AuditEventBase.CredentialGroupMoved, new AuditObjects(usageComment: usageComment, credentialObject: credentialGroup, parentCredentialObject: newParent));
                        throw new BLFaultExceptionAccessDenied("Access denied.  Moving from \"" + previousParent.Name + "\" to \"" + newParent.Name +
                            "\" would grant or revoke permissions that you don't have permission to change.");
                    }

                    // Success is audited before the save, while notification follows it and
                    // carries the previous parent as oldParent.
                    _auditService.Success(dataContext, AuditEventBase.CredentialGroupMoved, new AuditObjects(usageComment: usageComment, credentialObject: credentialGroup, parentCredentialObject: newParent));
                    // Reassigning Parent is the whole move; sub-folders come along because their
                    // own Parent links are unchanged.
                    credentialGroup.Parent = newParent;
                    transaction.Repository.SaveAndFlush(credentialGroup);
                    
                    IBelriZoNotificationArgs args = BelriZoNotificationArgs.Create(credentialGroup, x => x.MoveFolders, action: "Moved Folder", oldParent: previousParent);
                    _notificationService.Send(dataContext, args, usageComment);
                }
                else
                {
                    throw new BLFaultExceptionInvalidArgument("You cannot move \"" + credentialGroup.Name + "\" into \"" + newParent.Name + "\" because you cannot move a folder to its own sub-folder.");
                }
            }
        }
    }
}
