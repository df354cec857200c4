/*
 * Deletes, duplicates and lists folders (credential groups) in a tree of folders and entries, each
 * operation inside its own DataScope. Deletion checks the comment rule, existence, the root flag
 * and, for the top folder only, permissions, then recursively deletes entries via
 * DoDeleteCredential and subfolders. It collects the URL data of each deleted entry. Duplication
 * checks visibility and AddFolders permission on the parent, then copies the tree recursively
 * while filling shared lists and path dictionaries. After a flush,
 * DuplicateCredentialGroupNotifyAndAudit turns those collections into bulk audit events and a
 * notification. DoReadNextLevel returns a folder's accessible children, or the single root folder
 * when no id is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelriZo.Business.AccessVerification;
using BelriZo.Business.Data;
using BelriZo.Business.Notifications;
using BelriZo.Business.PasswordAutoChange;
using MelveTec;

namespace BelriZo.Business
{
    public partial class BelriZoBusinessLayer : IBelriZoBusinessLayer
    {
        /// <summary>
        /// Returns URL data for every entry deleted anywhere in the subtree. Callers start with
        /// cascade false; the method passes true to itself and to DoDeleteCredential for everything
        /// below. The same usageComment travels down to every level.
        /// </summary>
        private IList<CredentialUrlsWithId> DoDeleteCredentialGroup(BelriZoDataContext dataContext,
                                                                    Guid credentialGroupId,
                                                                    bool cascade = false,
                                                                    string usageComment = null)
        {
            using (DataScope dataScope = new DataScope())
            {
                var urls = new List<CredentialUrlsWithId>();

                IUser user = dataContext.CurrentUser;

                // This rule is checked before the folder is even loaded, so a required-but-missing
                // comment fails ahead of the not-found and root checks. It runs at every level of
                // the recursion, not only for the top folder.
                bool commentRequired = RequireCommentHelper.IsCommentRequired(user,
                                                                              credentialGroupId,
                                                                              ct => ct.ModifyFolderNames);
                if (commentRequired && string.IsNullOrWhiteSpace(usageComment))
                {
                    throw new BLFaultExceptionRequireComment(ErrorMessageRequireComment);
                }

                ICredentialGroup credentialGroup = dataScope.Repository.SingleOrDefault<ICredentialGroup>(credentialGroupId);

                if (credentialGroup == null)
                {
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageCredentialGroupNotFound);
                }

                if (credentialGroup.IsRoot)
                {
                    throw new BLFaultExceptionInvalidArgument("Cannot delete root folder");
                }

                // Permission checks run only for the top-level call. Subfolders and entries are
                // deleted with cascade true, so the parent permission plus the CantDeleteGroups
                // and CantDeleteEntries tests on this folder must cover the whole subtree. Each
                // refusal writes a Denied audit event before throwing.
                if (!cascade)
                {
                    if (!_accessVerifier.UserHasPermissionOnParent(user, credentialGroupId, p => p.DeleteFolders))
                    {
                        _auditService.Denied(dataContext, AuditEventBase.CredentialGroupDeleted,
                                             new AuditObjects(null, usageComment, null, null, credentialGroup));
                        throw new BLFaultExceptionAccessDenied("Access denied. " +
                                                               "\"" + user.UserName + "\" does not have permission to delete folders from " +
                                                               "\"" + (credentialGroup.Parent).Name + "\".");
                    }

                    if (CantDeleteGroups(credentialGroup, user))
                    {
                        _auditService.Denied(dataContext, AuditEventBase.CredentialGroupDeleted,
                                             new AuditObjects(null, usageComment, null, null, credentialGroup));
                        throw new BLFaultExceptionAccessDenied("Access denied. " +
                                                               "\"" + user.UserName + "\" does not have permission to delete hidden folder inside " +
                                                               "\"" + credentialGroup.Name + "\".");
                    }
                    if (CantDeleteEntries(credentialGroup, user))
                    {
                        _auditService.Denied(dataContext, AuditEventBase.CredentialGroupDeleted,
                                             new AuditObjects(null, usageComment, null, null, credentialGroup));
                        throw new BLFaultExceptionAccessDenied("Access denied. " +
                                                               "\"" + user.UserName + "\" does not have permission to delete hidden entry inside " +
                                                               "\"" + credentialGroup.Name + "\".");
                    }
                }

                credentialGroup.Owner = null;
                // Each entry's URL data is paired with its id so the caller can tell which entry
                // it came from.
                foreach (var credential in credentialGroup.Credentials)
                {
                    CredentialUrls credentialUrls = DoDeleteCredential(dataContext, credential.Id, true, usageComment);
                    urls.Add(new CredentialUrlsWithId(credential.Id, credentialUrls));
                }

                // Recursion is depth-first, so the list holds this folder's own entries first,
                // then each subtree in Children order. For folder A with entry e1 and subfolder B
                // holding e2, the result is [e1, e2].
                foreach (var subCredGroup in credentialGroup.Children)
                {
                    urls.AddRange(DoDeleteCredentialGroup(dataContext, subCredGroup.Id, true, usageComment));
                }

                // Every folder in the subtree reaches this point, so each gets its own success
                // audit and notification. Both are sent before its row is deleted.
                _auditService.Success(dataContext, AuditEventBase.CredentialGroupDeleted,
                                      new AuditObjects(null, usageComment, null, null, credentialGroup));

                var notification = BelriZoNotificationArgs.Create(credentialGroup, x => x.DeleteFolders, "Deleted Folder");
                _notificationService.Send(dataContext, notification, usageComment);

                // Dependent notification, comment-rule and allowed-host records are prepared for
                // removal before the group itself is deleted.
                foreach (var n in credentialGroup.Notifications)
                {
                    n.PrepareNotificationForRemoval();
                }

                foreach (var require in credentialGroup.RequireComments)
                {
                    require.PrepareRequireCommentForRemoval();
                }

                foreach (var credentialHost in credentialGroup.AllowedCredentialHosts)
                {
                    _autoChangeBusinessLayer.PrepareCredentialHostForRemoval(credentialHost);
                }
                credentialGroup.Notifications.Clear();

                // Subfolders were already deleted and flushed by the recursive calls above, so
                // children go before their parent.
                dataScope.Repository.DeleteAndFlush(credentialGroup);
                return urls;
            }
        }

        /// <summary>
        /// Points the copy at the new parent, then copies the fields folders share with entries
        /// from the source group.
        /// </summary>
        private void DuplicateCredentialGroupFields(ICredentialGroup model, ICredentialGroup group,
                                                    ICredentialGroup parent)
        {
            using (DataScope dataScope = new DataScope())
            {
                model.Parent = parent;

                DuplicateCredentialObjectSharedFields(model, group);
            }
        }

        /// <summary>
        /// Copies one folder and, depth-first, its visible entries and subfolders. Results
        /// accumulate in the shared lists and dictionary passed in. Paths are built by appending
        /// the name and a slash, so a parent path "Root/" and folder "Team" give "Root/Team/".
        /// </summary>
        private ICredentialGroup DuplicateCredentialGroupRecursive(IUser user, ICredentialGroup group, ICredentialGroup parent,
                                                       IList<HasPasswordAccessWithCredential> originalCredentials,
                                                        string originalParentPath, IDictionary<Guid, string> originalPaths,
                                                       IList<CredentialUrlsWithCredential> urls,
                                                       string newParentPath, IList<ICredentialGroup> newGroups)
        {
            using (DataScope dataScope = new DataScope())
            {
                string originalPath = originalParentPath + group.Name + "/";
                // Keyed by source folder id; the audit pass later builds an original entry's path
                // from its folder's entry here plus the entry name.
                originalPaths.Add(group.Id, originalPath);

                var model = dataScope.Repository.New<ICredentialGroup>();
                DuplicateCredentialGroupFields(model, group, parent);
                dataScope.Repository.Save(model);

                // The new path is stored as the copy's audit name, which
                // DoDuplicateCredentialGroup reads back to build the new path dictionary.
                string newPath = newParentPath + model.Name + "/";
                ((ICredentialObject)model).SetAuditName(newPath);

                newGroups.Add(model);

                foreach (var credential in group.Credentials)
                {
                    // Only entries whose contents the user can view are copied. ViewEntryPassword
                    // decides whether the password goes along and is recorded with the source
                    // entry, so a PasswordFetched audit is written only for those.
                    var permission = credential.UserAccess(user);
                    if (permission.ViewEntryContents)
                    {
                        var newCredential = dataScope.Repository.New<ICredential>();
                        DuplicateCredentialFields(newCredential, credential, model, permission.ViewEntryPassword);
                        dataScope.Repository.Save(newCredential);
                        urls.Add(new CredentialUrlsWithCredential(newCredential, newCredential.ProxyCredentialUrls));

                        originalCredentials.Add(new HasPasswordAccessWithCredential(credential, permission.ViewEntryPassword));
                    }
                }

                foreach (var subGroup in group.Children)
                {
                    // A hidden subfolder is copied only when it holds an entry the user sees or
                    // leads to something visible below it, as the folder tree shows it.
                    var subGroupId = subGroup.Id;
                    // The || tests stop at the first true one, so the entry query and the
                    // descendant check run only for folders the folder-visibility query does not
                    // match.
                    bool subGroupVisible = dataScope.Repository.Linq<ICredentialGroup>()
                        .Where(m => m.Id == subGroupId)
                        .Where(CredentialObjectExpressions.IsFolderVisible(user))
                        .Any()
                        || dataScope.Repository.Linq<ICredential>()
                        .Where(m => m.CredentialGroup.Id == subGroupId)
                        .Where(CredentialObjectExpressions.IsCredentialVisible(user))
                        .Any()
                        || subGroup.UserCanSeeDescendantOfInvisibleGroup(user);
                    if (!subGroupVisible)
                    {
                        continue;
                    }
                    // The returned copy is not needed here; it is linked through its Parent and
                    // added to newGroups.
                    DuplicateCredentialGroupRecursive(user, subGroup, model,
                                                      originalCredentials,
                                                      originalPath, originalPaths,
                                                      urls,
                                                      newPath, newGroups);
                }

                return model;
            }
        }

        /// <summary>
        /// Sets each object's audit name to its full path and adds one bulk-event message per
        /// object. When GetBulkInfo returns null, nothing is named or logged and null is returned.
        /// An entry's path is its folder's path plus its name, for example "Root/Team/" plus
        /// "Mail". A folder's path is the dictionary value itself. Every folder id needed must be
        /// present in paths, or the lookup throws.
        /// </summary>
        private AuditBulkInfo DuplicateCredentialGroupAuditCredObjs<T>(DataRepository repo, BelriZoDataContext dataContext,
                                                                       IAuditEventType eventType,
                                                                       bool addAuditData,
                                                                       IList<T> credObjs, IDictionary<Guid, string> paths,
                                                                       List<string> messages, bool isCredential) where T: ICredentialObject
        {
            var bulkInfo = _auditService.GetBulkInfo(repo, dataContext, eventType);
            if (bulkInfo != null)
            {
                // Callers pass true only for newly created entries and folders, marking those
                // events as coming from a duplicate.
                var auditData = addAuditData ? new AuditData { { "duplicate", "true" } } : null;

                foreach (var credObj in credObjs)
                {
                    string path;
                    if (isCredential)
                    {
                        var credential = (ICredential) credObj;
                        path = paths[credential.CredentialGroup.Id] + credObj.Name;
                    }
                    else
                    {
                        path = paths[credObj.Id];
                    }
                    credObj.SetAuditName(path);

                    messages.Add(_auditService.HandleBulkEvent(bulkInfo,
                                                               new AuditObjects(credentialObject: credObj,
                                                                                auditData: auditData)));
                }
            }
            return bulkInfo;
        }

        private void DuplicateCredentialGroupNotifyAndAudit(
            BelriZoDataContext dataContext,
            IList<ICredential> originalCredentials, IDictionary<Guid, string> originalPaths,
            IList<ICredential> passwordCredentials,
            IList<ICredential> newCredentials, IDictionary<Guid, string> newPaths,
            IList<ICredentialGroup> newGroups)
        {
            using (DataScope dataScope = new DataScope())
            {
                var messages = new List<string>();

                // All four passes append to one message list, in this order: duplicated originals,
                // password fetches, created entries, created folders. Originals use the source
                // paths and copies use the new ones.
                var originalCredentialBulkInfo = DuplicateCredentialGroupAuditCredObjs(dataScope.Repository, dataContext, AuditEventBase.CredentialDuplicated, false,
                                                                                       originalCredentials, originalPaths, messages, true);
                var passwordCredentialsBulkInfo = DuplicateCredentialGroupAuditCredObjs(dataScope.Repository, dataContext, AuditEventBase.PasswordFetched, false,
                                                                                        passwordCredentials, originalPaths, messages, true);
                var newCredentialsBulkInfo = DuplicateCredentialGroupAuditCredObjs(dataScope.Repository, dataContext, AuditEventBase.CredentialCreated, true,
                                                                                   newCredentials, newPaths, messages, true);
                var newCredentialGroupsBulkInfo = DuplicateCredentialGroupAuditCredObjs(dataScope.Repository, dataContext, AuditEventBase.CredentialGroupCreated, true,
                                                                                      newGroups, newPaths, messages, false);

                // A flush is needed only when at least one pass actually ran.
                if (originalCredentialBulkInfo != null ||
                    passwordCredentialsBulkInfo != null ||
                    newCredentialsBulkInfo != null ||
                    newCredentialGroupsBulkInfo != null)
                {
                    dataScope.Repository.Flush();
                }

                // Both logs receive the combined messages after the flush.
                _auditService.DoStandardLogging(messages);
                _auditService.DoSysLogLogging(dataScope.Repository, messages);

                var originalCredentialIds = originalCredentials.Select(m => m.Id).ToList();

                // The notification names the source entries, not their copies.
                var notification = BelriZoNotificationArgs.Create(originalCredentialIds, x => x.DuplicateEntry, "Duplicated Entry");
                _notificationService.Send(dataContext, notification);
            }
        }

        /// <summary>
        /// The visibility-filtered query yields null for a folder the user cannot see. The
        /// unfiltered load is used only to reach the parent. A folder without a parent, such as the
        /// root, is refused along with invisible folders and those lacking AddFolders on the
        /// parent.
        /// </summary>
        private CredentialGroupDuplicateResult DoDuplicateCredentialGroup(BelriZoDataContext dataContext,
                                                                          Guid credentialGroupId)
        {
            using (DataScope dataScope = new DataScope())
            {
                IUser user = dataContext.CurrentUser;

                ICredentialGroup credentialGroup = dataScope.Repository.Linq<ICredentialGroup>()
                    .Where(m => m.Id == credentialGroupId)
                    .Where(CredentialObjectExpressions.IsFolderVisible(user))
                    .SingleOrDefault();

                var currentCredentialGroup = dataScope.Repository.Single<ICredentialGroup>(credentialGroupId);

                var parentCredentialGroup = currentCredentialGroup.Parent;

                if (credentialGroup == null ||
                    parentCredentialGroup == null ||
                    !_accessVerifier.UserHasPermissionOnParent(user, credentialGroupId, p => p.AddFolders))
                {
                    _auditService.Denied(dataContext, AuditEventBase.CredentialGroupCreated,
                                         new AuditObjects(parentCredentialObject: parentCredentialGroup));

                    throw new BLFaultExceptionAccessDenied("Access denied. " +
                                                           "\"" + user.UserName + "\" does not have permission to duplicate folder.");
                }
                // The parent's "Added Folder" notification goes out before any copying starts.
                _notificationService.Send(dataContext, BelriZoNotificationArgs.Create(parentCredentialGroup, x => x.AddFolders, "Added Folder"));

                // Taken from the source folder before copying, and reported in the result's level
                // entry.
                bool hasSubFolders = credentialGroup.Children.Any();


                var originalCredentials = new List<HasPasswordAccessWithCredential>();
                var rootOriginalPath = ((ICredentialObject) parentCredentialGroup).FullPath;
                var originalPaths = new Dictionary<Guid, string>();
                var urls = new List<CredentialUrlsWithCredential>();
                // The copy is placed under the same parent, so original and new paths both begin
                // with the parent's full path.
                var rootNewPath = rootOriginalPath;
                var newGroups = new List<ICredentialGroup>();
                ICredentialGroup newGroup = DuplicateCredentialGroupRecursive(user, credentialGroup, credentialGroup.Parent,
                                                                             originalCredentials,
                                                                             rootOriginalPath, originalPaths,
                                                                             urls,
                                                                             rootNewPath, newGroups);

                // One flush after the whole tree is saved, before ids and entities are read for
                // the result and audit.
                dataScope.Repository.Flush();

                var duplicatedCredentialGroupLevel =
                    new CredentialGroupLevel(newGroup.Id, newGroup.Name, newGroup.PermissionInheritanceBlocked, hasSubFolders);

                var duplicatedCredentialUrl = urls.Select(m => m.ResolveId()).ToList();

                var result = new CredentialGroupDuplicateResult(duplicatedCredentialGroupLevel, duplicatedCredentialUrl);

                var originalCredentialEntities = originalCredentials.Select(m => m.Credential).ToList();

                // A subset of the original entries: those whose password the user could view and
                // that were copied with it.
                var passwordCredentialEntities = originalCredentials.Where(m => m.HasPasswordAccess).Select(m=>m.Credential).ToList();
                
                var newCredentialEntities = urls.Select(m => m.Credential).ToList();

                // Audit names were set to the new paths during the recursive copy, so each new
                // folder maps to its path here.
                var newPaths = newGroups.ToDictionary(m => m.Id, m => m.AuditName);

                DuplicateCredentialGroupNotifyAndAudit(dataContext,
                                                       originalCredentialEntities, originalPaths,
                                                       passwordCredentialEntities,
                                                       newCredentialEntities, newPaths,
                                                       newGroups);


                return result;
            }
        }

        /// <summary>
        /// With an id, returns the accessible objects whose parent has that id, each with a flag
        /// telling whether it has children. Without an id, returns a one-item list holding the root
        /// folder, the only folder with no parent; Single throws unless exactly one such folder
        /// exists. The root level is not passed through the access filter.
        /// </summary>
        private IList<CredentialGroupLevel> DoReadNextLevel(BelriZoDataContext dataContext,
                                                            Guid? credentialGroupId)
        {
            using (DataScope dataScope = new DataScope())
            {
                if (credentialGroupId.HasValue)
                {
                    return dataScope.Repository.Linq<ICredentialObject>()
                        .Where(cg => (cg as ICredentialGroup).Parent.Id == credentialGroupId)
                        .Where(CredentialObjectExpressions.IsCredentialObjectAccessibleByUser(dataContext.CurrentUser, dataScope.Repository.Linq<IAccessRow>()))
                        .Select(c => new CredentialGroupLevel(c.Id, c.Name, c.PermissionInheritanceBlocked, 
                            ((ICredentialGroup)c).Children.Any())).ToList();
                }
                return (new List<CredentialGroupLevel>
                {
                    (from cg in dataScope.Repository.Linq<ICredentialGroup>() where cg.Parent == null select new CredentialGroupLevel(cg.Id, cg.Name, cg.PermissionInheritanceBlocked,cg.Children.Any())).Single()
                });
            }
        }
    }
}
