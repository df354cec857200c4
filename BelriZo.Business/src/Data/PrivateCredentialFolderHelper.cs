/*
 * Creates a user's private credential folder under a shared root folder, creating that root on
 * demand. It grants the user the configured default private-folder permission on the new folder
 * and records an audit success event. GetPrivateStoreRoot and CreateCredentialGroup each open
 * their own DataScope, and the root is resolved before the user's folder is created beneath it.
 */
using System;
using System.Linq;
using Pleasant.Configuration;
using MelveTec;
using BeltaTor.Model;
using BelriZo.Business.Data;

namespace BelriZo.Business.Data
{
    internal static class PrivateCredentialFolderHelper
    {
        public static void CreatePrivateCredentialGroup(IUser user, BelriZoDataContext dataContext, IGlobalSettings globalSettings, IAuditService auditService)
        {
            var parentGroup = GetPrivateStoreRoot();
            // A new folder named after the user's DirectoryQualifiedName is created on every call;
            // no existing folder with that name is looked up first.
            var newGroup = CreateCredentialGroup(user.DirectoryQualifiedName(), parentGroup, user, globalSettings);
            auditService.Success(dataContext,
                AuditEventBase.PrivateCredentialGroupCreated, new AuditObjects(credentialObject: newGroup, user: user)
            );
        }

        private static ICredentialGroup GetPrivateStoreRoot()
        {
            using (var scope = new DataScope(RepoSource.Inherit<ICredentialGroup>()))
            {
                // The lookup uses the fixed PrivateCredentialGroup key, so every user's folder
                // hangs under the same root.
                var rootFolder = scope.Repository.SingleOrDefault<ICredentialGroup>(DatabaseInitializer.PrivateCredentialGroup);
                if (rootFolder == null)
                {
                    var defaultRootFolder = CredentialGroup.GetRootGroup();

                    rootFolder = scope.Repository.New<ICredentialGroup>();
                    rootFolder.Created = DateTimeOffset.Now;
                    rootFolder.Modified = DateTimeOffset.Now;
                    rootFolder.Parent = defaultRootFolder;
                    rootFolder.Name = "Private Folders";
                    // The root is created under that fixed key rather than through a plain Save,
                    // so the next SingleOrDefault lookup by the key finds it.
                    scope.Repository.Create(rootFolder, DatabaseInitializer.PrivateCredentialGroup);
                }

                return rootFolder;
            }
        }

        private static ICredentialGroup CreateCredentialGroup(string name, ICredentialGroup parent, IUser owner, IGlobalSettings globalSettings)
        {
            using (var scope = new DataScope(RepoSource.Inherit<ICredentialGroup>()))
            {
                var group = scope.Repository.New<ICredentialGroup>();
                group.Created = DateTimeOffset.Now;
                group.Modified = DateTimeOffset.Now;
                group.Name = name;
                group.Parent = parent;
                // The user becomes the folder's owner as well as the subject of the access row
                // below.
                group.Owner = owner;
                scope.Repository.Save(group);

                var accessRow = scope.Repository.New<IAccessRow>();
                accessRow.User = owner;
                accessRow.CredentialObject = group;
                // The permission set comes from globalSettings.DefaultPrivateFolderPermission, so
                // changing that setting changes what newly created private folders grant their
                // owner.
                accessRow.PermissionSet = scope.Repository.Single<IPermissionSet>(globalSettings.DefaultPrivateFolderPermission);
                scope.Repository.Save(accessRow);

                return group;
            }
        }
    }
}
