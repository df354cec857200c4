using System;
using System.Collections.Generic;
using System.Linq;
using BelriZo.Business.AccessVerification;
using BelriZo.Business.Data;
using BelriZo.Business.Notifications;
using LinqKit;
using MelveTec;
using Tag = BelriZo.Business.Tag;

namespace BelriZo.Business
{
    public partial class BelriZoBusinessLayer
    {
        /// <summary>
        /// Updates an entry from its business object, as DoUpdateCredentialGroup does for folders: a comment where
        /// one is required, ModifyEntries on the entry (and MoveEntries on both folders when it changes folder),
        /// the audit entry with what changed and the notification. updateAll copies every field, updateProxy the
        /// proxy settings too (a restore from history passes both).
        /// </summary>
        private void DoUpdateCredential(BelriZoDataContext dataContext, Credential sourceCredential, string usageComment, bool updateAll, bool updateProxy)
        {
            using (var ds = new DataScope())
            {
                var currentUser = dataContext.CurrentUser;
                var credential = ds.Repository.SingleOrDefault<ICredential>(sourceCredential.Id);
                if (credential == null)
                {
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageCredentialNotFound);
                }

                if (RequireCommentHelper.IsCommentRequired(currentUser, credential.Id, ct => ct.ModifyEntries) && string.IsNullOrWhiteSpace(usageComment))
                {
                    throw new BLFaultExceptionRequireComment(ErrorMessageRequireComment);
                }

                if (!_accessVerifier.UserHasPermissionOnObject(currentUser, credential.Id, p => p.ModifyEntries))
                {
                    _auditService.Denied(dataContext, AuditEventBase.CredentialUpdated, new AuditObjects(usageComment: usageComment, credentialObject: credential));
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + currentUser.UserName + "\" does not have permission to update entry \"" + credential.Name + "\".");
                }

                var previousGroup = credential.CredentialGroup;
                var moved = previousGroup != null && previousGroup.Id != sourceCredential.CredentialGroupId;
                ICredentialGroup newGroup = null;
                if (moved)
                {
                    newGroup = ds.Repository.SingleOrDefault<ICredentialGroup>(sourceCredential.CredentialGroupId);
                    if (newGroup == null)
                    {
                        throw new BLFaultExceptionInvalidArgument(ErrorMessageCredentialGroupNotFound);
                    }
                    if (RequireCommentHelper.IsCommentRequired(currentUser, credential.Id, ct => ct.MoveEntries) && string.IsNullOrWhiteSpace(usageComment))
                    {
                        throw new BLFaultExceptionRequireComment(ErrorMessageRequireComment);
                    }
                    if (!_accessVerifier.UserHasPermissionOnObject(currentUser, previousGroup.Id, p => p.MoveEntries) || !_accessVerifier.UserHasPermissionOnObject(currentUser, newGroup.Id, p => p.MoveEntries)
                        || MoveGrantsOrRevokesPermissionBeyondGrantingAbility(dataContext, previousGroup, newGroup, credential.Id))
                    {
                        _auditService.Denied(dataContext, AuditEventBase.CredentialMoved, new AuditObjects(usageComment: usageComment, credentialObject: credential, parentCredentialObject: newGroup));
                        throw new BLFaultExceptionAccessDenied("Access denied. \"" + currentUser.UserName + "\" requires MoveEntries permission on folder \"" + previousGroup.Name + "\" and \"" + newGroup.Name + "\".");
                    }
                }

                var auditData = new AuditData();
                if (credential.Name != sourceCredential.Name)
                {
                    auditData["oldName"] = credential.Name;
                    auditData["newName"] = sourceCredential.Name;
                }
                if (credential.Username != sourceCredential.Username)
                {
                    auditData["oldUsername"] = credential.Username;
                    auditData["newUsername"] = sourceCredential.Username;
                }
                if (sourceCredential.Password != null && credential.PlainTextPassword != sourceCredential.Password)
                {
                    auditData["newPassword"] = "true";
                }
                if (credential.Url != sourceCredential.Url)
                {
                    auditData["oldUrl"] = credential.Url;
                    auditData["newUrl"] = sourceCredential.Url;
                }
                if (credential.Notes != sourceCredential.Notes)
                {
                    auditData["newNotes"] = "true";
                }

                sourceCredential.CopyToDataModel(ds, credential, updateAll, updateAll, updateProxy, moved);
                ds.Repository.SaveAndFlush(credential);

                _auditService.Success(dataContext, AuditEventBase.CredentialUpdated, new AuditObjects(usageComment: usageComment, auditData: auditData, credentialObject: credential));
                _notificationService.Send(dataContext, BelriZoNotificationArgs.Create(credential, x => x.ModifyEntries, "Modified Entry"), usageComment);
                if (moved)
                {
                    _auditService.Success(dataContext, AuditEventBase.CredentialMoved, new AuditObjects(usageComment: usageComment, credentialObject: credential, parentCredentialObject: newGroup));
                    _notificationService.Send(dataContext, BelriZoNotificationArgs.Create(credential, x => x.MoveEntries, "Moved Entry", previousGroup), usageComment);
                }
            }
        }

        /// <summary>
        /// Reads the entry the user may see whose address is the url, as the read by id does.
        /// </summary>
        private Credential DoReadCredential(BelriZoDataContext dataContext, string url)
        {
            using (new DataScope())
            {
                var credential = GetCredentials(dataContext).FirstOrDefault(c => c.Url == url);
                if (credential == null)
                {
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageCredentialNotFound);
                }
                return DoReadCredential(dataContext, credential.Id);
            }
        }

        /// <summary>
        /// Deletes an entry and returns its proxy URLs (the caller clears them from the proxies). A folder
        /// delete passes cascade, having checked the folder already; otherwise DeleteEntries on its folder is
        /// needed, and a comment where one is required.
        /// </summary>
        private CredentialUrls DoDeleteCredential(BelriZoDataContext dataContext, Guid credentialId, bool cascade, string usageComment)
        {
            using (var ds = new DataScope())
            {
                var currentUser = dataContext.CurrentUser;
                var credential = ds.Repository.SingleOrDefault<ICredential>(credentialId);
                if (credential == null)
                {
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageCredentialNotFound);
                }
                if (!cascade)
                {
                    if (RequireCommentHelper.IsCommentRequired(currentUser, credentialId, ct => ct.DeleteEntries) && string.IsNullOrWhiteSpace(usageComment))
                    {
                        throw new BLFaultExceptionRequireComment(ErrorMessageRequireComment);
                    }
                    if (!_accessVerifier.UserHasPermissionOnObject(currentUser, credentialId, p => p.DeleteEntries))
                    {
                        _auditService.Denied(dataContext, AuditEventBase.CredentialDeleted, new AuditObjects(usageComment: usageComment, credentialObject: credential));
                        throw new BLFaultExceptionAccessDenied("Access denied. \"" + currentUser.UserName + "\" does not have permission to delete entry \"" + credential.Name + "\".");
                    }
                }

                var urls = new CredentialUrls(credential.ProxyPostUrls.Select(x => x.Url).ToList(), credential.ProxyRedirectUrls.Select(x => x.Url).ToList());

                _auditService.Success(dataContext, AuditEventBase.CredentialDeleted, new AuditObjects(usageComment: usageComment, credentialObject: credential));
                _notificationService.Send(dataContext, BelriZoNotificationArgs.Create(credential, x => x.DeleteEntries, "Deleted Entry"), usageComment);

                foreach (var n in credential.Notifications)
                {
                    n.PrepareNotificationForRemoval();
                }
                foreach (var require in credential.RequireComments)
                {
                    require.PrepareRequireCommentForRemoval();
                }
                credential.Notifications.Clear();
                ds.Repository.DeleteAndFlush(credential);
                return urls;
            }
        }

        /// <summary>
        /// The entries the user may see whose name, user name, address, notes or tags hold the query (case
        /// ignored); the details are given where the user may view the entry's contents.
        /// </summary>
        private IList<CredentialSearchResult> DoFindCredentials(BelriZoDataContext dataContext, string query)
        {
            var user = dataContext.CurrentUser;
            var text = (query ?? "").Trim().ToLowerInvariant();
            var canViewContents = AccessLevelExpressions.HasAccessLevel<ICredential>(user, p => p.ViewEntryContents).Compile();
            return GetCredentials(dataContext).ToList()
                .Where(c => Matches(c.Name, text) || Matches(c.Username, text) || Matches(c.Url, text) || Matches(c.Notes, text) || c.Tags.Any(t => Matches(t.Name, text)))
                .Select(c => CredentialSearchResult.FromDataModel(c, canViewContents(c)))
                .ToList();
        }

        /// <summary>
        /// The folders the user may see whose name holds the query (case ignored).
        /// </summary>
        private IList<CredentialGroupSearchResult> DoFindCredentialGroups(BelriZoDataContext dataContext, string query)
        {
            var user = dataContext.CurrentUser;
            var text = (query ?? "").Trim().ToLowerInvariant();
            using (var ds = new DataScope())
            {
                return ds.Repository.Linq<ICredentialGroup>().Where(CredentialObjectExpressions.IsFolderVisible(user)).ToList()
                    .Where(g => Matches(g.Name, text))
                    .Select(g => CredentialGroupSearchResult.FromDataModel(g, user))
                    .ToList();
            }
        }

        private static bool Matches(string value, string lowerText)
        {
            return value != null && value.ToLowerInvariant().Contains(lowerText);
        }

        /// <summary>
        /// The entries the user may see that carry the tag, or with ignoreCase any tag of the same name in any case.
        /// </summary>
        private IList<Credential> DoReadCredentialsByTag(BelriZoDataContext dataContext, Guid tagId, bool ignoreCase)
        {
            using (var ds = new DataScope())
            {
                var tag = ds.Repository.SingleOrDefault<ITag>(tagId);
                if (tag == null)
                {
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageTagNotFound);
                }
                var user = dataContext.CurrentUser;
                return GetCredentials(dataContext).ToList()
                    .Where(c => c.Tags.Any(t => t.Id == tag.Id || (ignoreCase && string.Equals(t.Name, tag.Name, StringComparison.OrdinalIgnoreCase))))
                    .Select(c => Credential.FromDataModel(c, user))
                    .ToList();
            }
        }

        /// <summary>
        /// The tags on the entries and folders the user may see, once each (by name, case ignored, with ignoreCase).
        /// </summary>
        private IList<Tag> DoGetAllVisibleTags(BelriZoDataContext dataContext, bool ignoreCase)
        {
            var tags = GetCredentialObjects(dataContext).ToList().SelectMany(c => c.Tags).Distinct();
            if (ignoreCase)
            {
                tags = tags.GroupBy(t => t.Name.ToLowerInvariant()).Select(g => g.First());
            }
            return tags.Select(Tag.FromDataModel).ToList();
        }

        /// <summary>
        /// Offline use is open to a user who holds, directly or through a role, access that allows viewing offline.
        /// </summary>
        private bool DoIsOfflineAvailable(BelriZoDataContext dataContext)
        {
            return _accessVerifier.HasAccessLevelWithPermission(dataContext.CurrentUser, p => p.ViewOffline);
        }

        /// <summary>
        /// True when deleting the folder would take along a subfolder the user may not see.
        /// </summary>
        private static bool CantDeleteGroups(ICredentialGroup credentialGroup, IUser user)
        {
            var visible = CredentialObjectExpressions.IsFolderVisible(user).Compile();
            return credentialGroup.Children.Any(g => !visible(g) || CantDeleteGroups(g, user));
        }

        /// <summary>
        /// True when deleting the folder would take along an entry, in it or below it, the user may not see.
        /// </summary>
        private static bool CantDeleteEntries(ICredentialGroup credentialGroup, IUser user)
        {
            var visible = CredentialObjectExpressions.IsCredentialVisible(user).Compile();
            return credentialGroup.Credentials.Any(c => !visible(c)) || credentialGroup.Children.Any(g => CantDeleteEntries(g, user));
        }
    }
}
