/*
 * Maps credentials and credential groups into one flat API shape, and defines permission and
 * comment-trigger flag sets that can be merged with OR. Both kinds of item become
 * CredentialObjectForApi through the two factory methods, and IsCredential tells them apart.
 * CredentialObjectId links an item to its parent group, or holds Guid.Empty for a group without a
 * parent. The factories leave PermissionSet, CommentTrigger, Children, Credentials and the parent
 * flags unset, so callers must fill them before using the visibility members. A group's visibility
 * reads each child's stored IsVisibleGroup, so it has to be computed bottom-up, with children
 * before their parents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Policy;
using BelriZo.Business.Data;

namespace BelriZo.Business
{
    public class CredentialObjectForApi : IHasCredentialObject
    {
        public Guid Id { get; set; }

        public Guid CredentialObjectId { get; set; }
        public bool IsCredential { get; set; }
        public string Name { get; set; }
        public string Notes { get; set; }
        public DateTimeOffset? Created { get; set; }
        public DateTimeOffset? Modified { get; set; }
        public DateTimeOffset? Expires { get; set; }

        public List<KeyValuePair<string,string>> CustomApplicationFields { get; set; }
        public List<KeyValuePair<string,string>> CustomUserFields { get; set; }
        public List<KeyValuePair<string, byte[]>> FileAttachments { get; set; }
        public List<string> Tags { get; set; }

        public PermissionSetForApi PermissionSet { get; set; }
        public CommentTriggerForApi CommentTrigger { get; set; }
        public bool InheritanceBlocked { get; set; }
        /// <summary>
        /// Always Guid.Empty here; nothing in this type sets it.
        /// </summary>
        public Guid ForeignId
        {
            get { return Guid.Empty; }
        }

        public string Username { get; set; }
        public string Url { get; set; }

        public bool ParentViewEntryNames { get; set; }
        public List<CredentialObjectForApi> Children { get; set; }
        public List<CredentialObjectForApi> Credentials { get; set; }
        public bool IsVisibleGroup { get; set; }
        public bool ParentViewFolders { get; set; }
        /// <summary>
        /// A true ParentViewEntryNames short-circuits the OR, so PermissionSet is read only when
        /// the parent flag is false.
        /// </summary>
        public bool IsVisibleCredential => ParentViewEntryNames || PermissionSet.ViewEntryNames;

        public static CredentialObjectForApi FromCredentialModel(ICredential model)
        {
            // For a credential, CredentialObjectId is its group's Id, so model.CredentialGroup
            // must be non-null. Username and Url are filled only for credentials.
            return new CredentialObjectForApi()
            {
                Id = model.Id,
                CredentialObjectId = model.CredentialGroup.Id,
                IsCredential = true,
                Name = model.Name,
                Notes = model.Notes,
                Created = model.Created,
                Modified = model.Modified,
                Expires = model.Expires,
                InheritanceBlocked = model.PermissionInheritanceBlocked,
                Username = model.Username,
                Url = model.Url
            };
        }

        public static CredentialObjectForApi FromCredentialGroupModel(ICredentialGroup model)
        {
            // A group whose Parent is null gets Guid.Empty as its CredentialObjectId.
            return new CredentialObjectForApi()
            {
                Id = model.Id,
                CredentialObjectId = (model.Parent == null ? Guid.Empty : model.Parent.Id),
                IsCredential = false,
                Name = model.Name,
                Notes = model.Notes,
                Created = model.Created,
                Modified = model.Modified,
                Expires = model.Expires,
                InheritanceBlocked = model.PermissionInheritanceBlocked
            };
        }

        /// <summary>
        /// Returns the result without storing it, so the caller has to assign IsVisibleGroup. The
        /// checks run in this order: folder-view rights, then direct credentials, then child
        /// groups' stored flags. For example, a group without ViewFolders that holds one credential
        /// with ViewEntryNames true returns true at the second check. Empty Children and
        /// Credentials lists give false, but null lists would throw.
        /// </summary>
        public bool ComputeIsVisibleGroupAfterDescendants()
        {
            if (ParentViewFolders || PermissionSet.ViewFolders)
                return true;
            if (Credentials.Any(m => m.IsVisibleCredential))
                return true;
            if (Children.Any(m => m.IsVisibleGroup))
                return true;
            return false;
        }
    }

    public class PermissionSetForApi
    {
        public Guid Id { get; set; }
        public bool ModifyEntries { get; set; }
        public bool ViewEntryContents { get; set; }
        public bool ViewEntryNames { get; set; }
        public bool ViewFolders { get; set; }

        public static PermissionSetForApi FromModel(IPermissionSet model)
        {
            return new PermissionSetForApi
            {
                Id = model.Id,
                ModifyEntries = model.ModifyEntries,
                ViewEntryContents = model.ViewEntryContents,
                ViewEntryNames = model.ViewEntryNames,
                ViewFolders = model.ViewFolders
            };
        }

        /// <summary>
        /// Builds a new set in which each flag is true if either input has it. For example, lhs
        /// with only ViewFolders and rhs with only ModifyEntries give a set with both. The inputs
        /// are left unchanged. Id is Guid.Empty because the merged set is not any single stored
        /// set.
        /// </summary>
        public static PermissionSetForApi Or(PermissionSetForApi lhs, PermissionSetForApi rhs)
        {
            return new PermissionSetForApi
            {
                Id = Guid.Empty,
                ModifyEntries = lhs.ModifyEntries || rhs.ModifyEntries,
                ViewEntryContents = lhs.ViewEntryContents || rhs.ViewEntryContents,
                ViewEntryNames = lhs.ViewEntryNames || rhs.ViewEntryNames,
                ViewFolders = lhs.ViewFolders || rhs.ViewFolders
            };
        }
    }

    public class CommentTriggerForApi
    {
        public Guid Id { get; set; }
        public bool ViewPassword { get; set; }
        public bool ViewOffline { get; set; }
        public bool ModifyEntries { get; set; }
        public bool MoveEntries { get; set; }
        public bool ModifyFolders { get; set; }
        public bool MoveFolders { get; set; }

        public static CommentTriggerForApi FromModel(ICommentTrigger model)
        {
            // Two source names differ: ViewPassword comes from ViewEntryPassword, and
            // ModifyFolders comes from ModifyFolderNames.
            return new CommentTriggerForApi
            {
                Id = model.Id,
                ViewPassword = model.ViewEntryPassword,
                ViewOffline = model.ViewOffline,
                ModifyEntries = model.ModifyEntries,
                MoveEntries = model.MoveEntries,
                ModifyFolders = model.ModifyFolderNames,
                MoveFolders = model.MoveFolders
            };
        }
        /// <summary>
        /// Merges flags the same way as PermissionSetForApi.Or. Both arguments must be non-null,
        /// and Id is Guid.Empty.
        /// </summary>
        public static CommentTriggerForApi Or(CommentTriggerForApi lhs, CommentTriggerForApi rhs)
        {
            return new CommentTriggerForApi
            {
                Id = Guid.Empty,
                ViewPassword = lhs.ViewPassword || rhs.ViewPassword,
                ViewOffline = lhs.ViewOffline || rhs.ViewOffline,
                ModifyEntries = lhs.ModifyEntries || rhs.ModifyEntries,
                MoveEntries = lhs.MoveEntries || rhs.MoveEntries,
                ModifyFolders = lhs.ModifyFolders || rhs.ModifyFolders,
                MoveFolders = lhs.MoveFolders || rhs.MoveFolders
            };
        }
    }

    public class CredentialObjectLinkInfo
    {
        public Guid Id { get; set; }
        public bool IsCredentialGroup { get; set; }

        public Guid[] CredentialGroupPath { get; set; }

        public bool CanEditCredential { get; set; }
        
        public CredentialObjectLinkInfo()
        {    
        }

        /// <summary>
        /// The path array is stored as the same reference, not copied, so later changes to the
        /// caller's array show through here.
        /// </summary>
        public CredentialObjectLinkInfo(Guid id, bool isGroup, Guid[] credentialGroupPath, bool canEditCredential)
        {
            Id = id;
            IsCredentialGroup = isGroup;
            CredentialGroupPath = credentialGroupPath;
            CanEditCredential = canEditCredential;
        }
    }

    public class CredentialUrlsWithId
    {
        public Guid Id { get; set; }
        public CredentialUrls Urls { get; set; }

        /// <summary>
        /// Starts with an empty Id and a fresh CredentialUrls, so Urls is non-null after this
        /// constructor.
        /// </summary>
        public CredentialUrlsWithId()
        {
            Id = Guid.Empty;
            Urls = new CredentialUrls();
        }

        /// <summary>
        /// Stores urls as passed, so a null argument leaves Urls null.
        /// </summary>
        public CredentialUrlsWithId(Guid id, CredentialUrls urls)
        {
            Id = id;
            Urls = urls;
        }
    }
}
