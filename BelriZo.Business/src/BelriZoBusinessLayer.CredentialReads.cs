/*
 * Resolves credentials and folders into the paths, permissions, passwords and field names that
 * callers need, checking the current user's access first. Each method opens its own DataScope and
 * reads through that scope's repository. Per-object checks go through _accessVerifier, while bulk
 * queries filter in the database with AccessLevelExpressions. Folder paths come from walking a
 * credential's group up through Parent links and reversing the list so the root comes first. The
 * offline sync is the only method that writes: it marks audit names inside a TransactionDataScope,
 * and audit logging and notifications run only after that transaction completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate.Linq;
using BelriZo.Business.AccessVerification;
using BelriZo.Business.Data;
using BelriZo.Business.Notifications;
using BelriZo.Localization;
using Pleasant;
using MelveTec;
using BeltaTor.Localization;

namespace BelriZo.Business
{
    public partial class BelriZoBusinessLayer : IBelriZoBusinessLayer
    {
        /// <summary>
        /// The id is tried first as a credential and then as a group. For a credential the path
        /// ends at its containing group and leaves out the credential itself: a credential in group
        /// B, whose parent is A, gives [A, B]. The second constructor argument marks a folder, and
        /// the last one carries the user's ModifyEntries right.
        /// </summary>
        private CredentialObjectLinkInfo DoReadCredentialObjectForLink(BelriZoDataContext dataContext, Guid credObjId)
        {
            using (var workingScope = new DataScope())
            {
                var user = dataContext.CurrentUser;
                var credential = workingScope.Repository.SingleOrDefault<ICredential>(credObjId);

                if (credential != null)
                {
                    // A missing entry permission on the credential can still be granted through
                    // its parent; folders get no such fallback.
                    if (!_accessVerifier.UserHasPermissionOnObject(user, credObjId, p => p.ViewEntryNames))
                    {
                        if (!_accessVerifier.UserHasPermissionOnParent(user, credObjId, p => p.ViewEntryNames))
                            throw new BLFaultExceptionAccessDenied("Access denied. \"" + user.UserName + "\" does not have permission to view entry");
                    }

                    var userPermissionSet = credential.UserAccess(user);
                    var path = new List<Guid>();
                    for (var group = credential.CredentialGroup; group != null; group = group.Parent)
                    {
                        path.Add(@group.Id);
                    }

                    // The loop walks from child to root, so the list is reversed to run from root
                    // down.
                    path.Reverse();
                    return new CredentialObjectLinkInfo(credObjId, false, path.ToArray(), userPermissionSet.ModifyEntries);
                }

                var group1 = workingScope.Repository.SingleOrDefault<ICredentialGroup>(credObjId);
                if (group1 != null)
                {
                    if (!_accessVerifier.UserHasPermissionOnObject(user, credObjId, p => p.ViewFolders))
                    {
                        throw new BLFaultExceptionAccessDenied("Access denied. \"" + user.UserName + "\" does not have permission to view folder");
                    }

                    // For a folder the walk starts at the folder itself, so its own id is the last
                    // path element: folder B under A gives [A, B].
                    var path = new List<Guid>();
                    for (var group = group1; group != null; group = group.Parent)
                    {
                        path.Add(group.Id);
                    }

                    path.Reverse();
                    return new CredentialObjectLinkInfo(credObjId, true, path.ToArray(), false);
                }
            }
            // Reached only when the id matches neither a credential nor a group.
            throw new BLFaultExceptionInvalidArgument(ErrorMessageCredentialObjectNotFound);
        }

        /// <summary>
        /// The credential is looked up by its unique identifier and then read through the same path
        /// as a bulk SSO read. First() takes the single entry for the one id passed in.
        /// </summary>
        private ProxyCredentialData DoReadUniqueCredentialForSso(BelriZoDataContext dataContext, string uniqueIdentifier)
        {
            using (var workingScope = new DataScope())
            {
                // SingleOrDefault expects at most one credential with this identifier.
                var containedCredential =
                    workingScope.Repository.Linq<ICredential>()
                        .SingleOrDefault(m => m.UniqueIdentifier == uniqueIdentifier);

                if (containedCredential == null)
                {
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageCredentialNotFound);
                }

                var credentialIds = new List<Guid> { containedCredential.Id };
                return DoReadCredentialsForSsoUse(dataContext, credentialIds).First();
            }
        }

        /// <summary>
        /// Returns the requested ids that the current user may use via proxy. All eligible ids are
        /// loaded first and then intersected in memory. The result follows the query's order rather
        /// than the input order, and duplicates in the input collapse. Example: input [X, Y, X]
        /// with eligible [Y, Z, X] gives [Y, X].
        /// </summary>
        private List<Guid> DoReadAllowedCredentialIds(BelriZoDataContext dataContext, IList<Guid> credentialIds)
        {
            using(var workingScope = new DataScope())
            {
                var credIds = new HashSet<Guid>(credentialIds);
                var allElligibleIds = workingScope.Repository.Linq<ICredentialObject>()
                    .Where(AccessLevelExpressions.HasAccessLevel<ICredentialObject>(dataContext.CurrentUser, p => p.UseViaProxy))
                    .Select(m => m.Id)
                    .ToList();
                var intersectionCredIds = allElligibleIds.Where(m => credIds.Contains(m)).ToList();
                return intersectionCredIds;
            }
        }  

        /// <summary>
        /// The URL collections are read while the scope is open. A null collection leaves the
        /// matching CredentialUrls property unset.
        /// </summary>
        private CredentialUrls ReadUrlsForCredential(ICredential credential)
        {
            using (new DataScope())
            {
                var result = new CredentialUrls();
                var postUrls = credential.ProxyPostUrls;
                var redirectUrls = credential.ProxyRedirectUrls;

                if (postUrls != null)
                    result.PostUrls = postUrls.Select(u => u.Url).ToList();
                if (redirectUrls != null)
                    result.RedirectUrls = redirectUrls.Select(u => u.Url).ToList();

                return result;
            }
        }

        /// <summary>
        /// Returns true only when at least one access row applies to the user and every applying
        /// row has an expiry. A row applies if it names the user or has no user and one of the
        /// user's direct roles. Any applying row without an expiry returns false at once. Example:
        /// a role row with an expiry plus a user row without one gives false.
        /// </summary>
        private static bool HasAccessExpiry(IUser user, ICredentialObject baseObject)
        {
            var result = false;
            var roles = user.DirectRoles.ToList();
            foreach (var accessRow in baseObject.AccessRows)
            {
                if (accessRow.User == null)
                {
                    if (roles.Contains(accessRow.Role))
                    {
                        if (accessRow.AccessExpiry == null)
                        {
                            return false;
                        }
                        result = true;
                    }
                }
                else if (accessRow.User.Equals(user))
                {
                    if (accessRow.AccessExpiry == null)
                    {
                        return false;
                    }
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns id-to-plain-text-password pairs for every credential the user may view offline
        /// with password access and no expiry. Without a usage comment, a single credential that
        /// requires a comment aborts the whole sync.
        /// </summary>
        private Dictionary<Guid, string> DoOfflineSync(BelriZoDataContext dataContext, string usageComment = null)
        {
            using (var workingScope = new DataScope())
            {
                var result = new Dictionary<Guid, string>();
                var currentUser = dataContext.CurrentUser;
                var currentRoles = BeltaTor.Model.UserEntityExtensions.GetEffectiveRoles<IRole>(currentUser);

                var availableCredentials = workingScope.Repository.Linq<ICredential>()
                                            .Where(AccessLevelExpressions.HasAccessLevelWithNoExpiry<ICredential>(currentUser, p => p.ViewEntryPassword && p.ViewOffline))
                                            .ToList();

                // The set stays null when a comment was given, which skips the per-credential
                // check below.
                HashSet<Guid> requireCommentCredentials = null;
                if (string.IsNullOrWhiteSpace(usageComment))
                {
                    // Finds credentials whose comment rule fires on password views for this user
                    // or for any of the user's effective roles.
                    var credentialIds = workingScope.Repository.Linq<ICredential>()
                        .Where(c => c.RequireComments.Any(r => r.CommentTrigger.ViewEntryPassword && (r.TriggeringUsers.Any(u => u == currentUser) || r.TriggeringRoles.Any(o => currentRoles.Contains(o)))))
                        .Select(m => m.Id)
                        .ToList();

                    requireCommentCredentials = new HashSet<Guid>();
                    foreach (var id in credentialIds) { requireCommentCredentials.Add(id); }
                }

                var auditRows = new List<string>();

                // An exception inside the loop leaves the scope without FlushAndComplete, so the
                // audit-name changes are not committed.
                using (var scope = new TransactionDataScope())
                {
                    try
                    {
                        var auditBulkInfo = _auditService.GetBulkInfo(scope.Repository, dataContext,
                            AuditEventBase.OfflineSync);
                        var auditObj = new AuditObjects(null, usageComment);
                        var paths = CredentialObjectPathHelper.GetFullPaths();

                        foreach (var credential in availableCredentials)
                        {
                            if (requireCommentCredentials != null && requireCommentCredentials.Contains(credential.Id))
                            {
                                throw new BLFaultExceptionRequireComment(ErrorMessageRequireComment);
                            }
                            result.Add(credential.Id, credential.PlainTextPassword);
                            // The audit name is the group's full path string followed by the
                            // credential name.
                            credential.SetAuditName(paths[credential.CredentialGroup.Id] + credential.Name);

                            auditObj.CredentialObject = credential;
                            // With no bulk audit info, passwords are still returned but no audit
                            // rows are collected.
                            if(auditBulkInfo!=null)
                                auditRows.Add(_auditService.HandleBulkEvent(auditBulkInfo, auditObj));
                        }
                        scope.FlushAndComplete();
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }

                // Logging runs only after the transaction scope has completed without throwing.
                _auditService.DoStandardLogging(auditRows);
                _auditService.DoSysLogLogging(workingScope.Repository, auditRows);

                // Notifications
                var args = BelriZoNotificationArgs.Create(
                    result.Keys.ToList(),
                    x => x.ViewOffline || x.ViewEntryPassword,
                    "Accessed Entry Password");
                // Send is called with every returned id, including when the result is empty.
                _notificationService.Send(dataContext, args, usageComment);

                return result;
            }
        }

        /// <summary>
        /// Loads the credential with its AccessRows fetched eagerly and hands it to
        /// GetPlainTextPassword. An unknown id raises an invalid-argument fault.
        /// </summary>
        public string DoReadCredentialPassword(BelriZoDataContext dataContext, Guid credentialId, string usageComment = null)
        {
            using (var workingScope = new DataScope())
            {
                var credential = workingScope.Repository.Linq<ICredential>()
                    .Fetch(x => x.AccessRows)
                    .SingleOrDefault(c => c.Id == credentialId);
                if (credential == null)
                {
                    throw new BLFaultExceptionInvalidArgument(ErrorMessageCredentialNotFound);
                }
                return GetPlainTextPassword(dataContext, credential, false, usageComment);
            }
        }

        /// <summary>
        /// Returns the distinct names of custom user fields across all credential objects; the
        /// deduplication happens in the query.
        /// </summary>
        private IList<string> DoGetAllCustomFields(BelriZoDataContext dataContext)
        {
            using (var workingScope = new DataScope())
            {
                return
                    workingScope.Repository.Linq<ICustomField>()
                        .Where(f => f.FieldType == CustomFieldType.CustomUserField)
                        .Select(f => f.Name)
                        .Distinct()
                        .ToArray();
            }
        }

        /// <summary>
        /// Same as the full list, but limited to fields whose credential object carries the given
        /// tag.
        /// </summary>
        private IList<string> DoGetCustomFieldsByTag(BelriZoDataContext dataContext, Guid tagId)
        {
            using (var workingScope = new DataScope())
            {
                var credentials = workingScope.Repository.Linq<ICustomField>()
                    .Where(f => f.FieldType==CustomFieldType.CustomUserField)
                    .Where(f => f.CredentialObject.Tags.Any(t => t.Id == tagId));

                return credentials
                    .Select(f => f.Name)
                    .Distinct()
                    .ToArray();
            }
        }

        /// <summary>
        /// Covers only credentials directly inside the group, not those in its subgroups. An empty
        /// group returns an empty array before any field query.
        /// </summary>
        private IList<string> DoGetCustomFieldsByCredentialGroup(BelriZoDataContext dataContext, Guid id)
        {
            using (var workingScope = new DataScope())
            {
                var group = workingScope.Repository.Single<ICredentialGroup>(id);
                var credIds = group.Credentials.Where(m=>m.Id!=null).Select(m=>m.Id).ToList();

                if (!credIds.Any())
                    return new string[] { };

                // The fields are loaded into memory with ToList before being matched against the
                // credential ids.
                return workingScope.Repository.Linq<ICustomField>()
                    .Where(f => f.FieldType == CustomFieldType.CustomUserField)
                    .Where(f => f.CredentialObject!=null)
                    .ToList()
                    .Where(f => credIds.Contains(f.CredentialObject.Id))
                    .Select(f => f.Name)
                    .Distinct()
                    .ToArray();
            }
        }

        /// <summary>
        /// An unknown id returns null instead of throwing. The path runs from the root group down
        /// to the credential itself: credential C in group B under A gives [A, B, C]. Access uses
        /// the same object-then-parent check as the link read.
        /// </summary>
        public Guid[] DoGetCredentialPath(BelriZoDataContext context, Guid credentialId)
        {
            using (var workingScope = new DataScope())
            {
                var user = context.CurrentUser;
                var credential = workingScope.Repository.SingleOrDefault<ICredential>(credentialId);
                if (credential == null)
                {
                    return null;
                }
                if (!_accessVerifier.UserHasPermissionOnObject(user, credentialId, p => p.ViewEntryNames))
                {
                    if (!_accessVerifier.UserHasPermissionOnParent(user, credentialId, p => p.ViewEntryNames))
                        throw new BLFaultExceptionAccessDenied("Access denied. \"" + user.UserName + "\" does not have permission to view entry.");
                }
                // The credential id goes in first so that after Reverse it becomes the last
                // element.
                var path = new List<Guid>{credentialId};
                for (var group = credential.CredentialGroup; group != null; group = group.Parent)
                {
                    path.Add(group.Id);
                }
                path.Reverse();
                return path.ToArray();
            }
        }
    }
}
