/*
 * Serves as one API shape for both single credentials and credential groups, told apart by
 * IsCredential. The two serializer expressions fill only the stored scalar fields. PermissionSet,
 * CommentTrigger, Children, Credentials and the visibility flags are left unset and must be
 * assigned afterwards. Visibility is then worked out at the client. A credential is visible
 * through its parent's entry-name flag or its own permission set. A group's visibility depends on
 * its credentials and on its child groups' already-assigned IsVisibleGroup, so groups have to be
 * computed bottom-up.
 */
using BelriZo.Business.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace BelriZo.Business.Api
{
    ///<serializer-surface/>
    public class CredentialObjectForApi : IHasCredentialObject
    {
        /* properties from ICredentialObject */
        public Guid Id { get; set; }
        /// <summary>
        /// For a credential this is the id of its containing group. For a group it is the parent
        /// group's id, or Guid.Empty for a top-level group.
        /// </summary>
        public Guid CredentialObjectId { get; set; }
        public bool IsCredential { get; set; }
        public string Name { get; set; }
        public string Notes { get; set; }
        public DateTimeOffset? Created { get; set; }
        public DateTimeOffset? Modified { get; set; }
        public DateTimeOffset? Expires { get; set; }
        public List<KeyValuePair<string, string>> CustomApplicationFields { get; set; }
        public List<KeyValuePair<string, string>> CustomUserFields { get; set; }
        public List<KeyValuePair<string, byte[]>> FileAttachments { get; set; }
        public List<string> Tags { get; set; }
        public PermissionSetForApi PermissionSet { get; set; }
        public CommentTriggerForApi CommentTrigger { get; set; }
        public bool InheritanceBlocked { get; set; }
        /// <summary>
        /// Always Guid.Empty, since no setter or other value exists for this shape.
        /// </summary>
        public Guid ForeignId
        {
            get { return Guid.Empty;  }
        }

        /* properties from ICredential */
        public string Username { get; set; }
        public string Url { get; set; }

        /* properties from ICredentialGroup */
        public bool ParentViewEntryNames { get; set; }
        public List<CredentialObjectForApi> Children { get; set; }
        public List<CredentialObjectForApi> Credentials { get; set; }
        public bool IsVisibleGroup { get; set; }
        public bool ParentViewFolders { get; set; }

        /* computed properties */
        public bool IsVisibleCredential { get { return ParentViewEntryNames || PermissionSet.ViewEntryNames; } }

        /* expression-tree building functions */
        public static Expression<Func<ICredential, CredentialObjectForApi>> CredentialSerializer() {
            // Only credential fields are mapped here. The group-only members stay at their
            // defaults, with Children and Credentials left null.
            return model => new CredentialObjectForApi {
                Id = model.Id,
                CredentialObjectId = model.CredentialGroup.Id,
                IsCredential = true,
                Name = model.Name,
                Notes = model.Notes,
                Created = model.RecordCreatedAt,
                Modified = model.RecordModifiedAt,
                Expires = model.Expires,
                InheritanceBlocked = model.PermissionInheritanceBlocked,
                Username = model.Username,
                Url = model.Url,
            };
        }
        public static Expression<Func<ICredentialGroup, CredentialObjectForApi>> CredentialGroupSerializer()
        {
            return model => new CredentialObjectForApi
            {
                Id = model.Id,
                CredentialObjectId = model.Parent == null ? Guid.Empty : model.Parent.Id,
                IsCredential = false,
                Name = model.Name,
                Notes = model.Notes,
                Created = model.RecordCreatedAt,
                Modified = model.RecordModifiedAt,
                Expires = model.Expires,
                InheritanceBlocked = model.PermissionInheritanceBlocked,
            };
        }

        /* functions for computing values at the client */
        public bool ComputeIsVisibleGroupAfterDescendants()
        {
            // Checks are ordered from cheapest to widest and stop at the first true.
            // PermissionSet, Credentials and Children must all be non-null.
            if (ParentViewFolders || PermissionSet.ViewFolders) return true;
            if (Credentials.Any(m => m.IsVisibleCredential)) return true;
            // This reads each child's stored IsVisibleGroup and does not recurse. Children must
            // therefore already hold their computed value. For example, a group without folder
            // permission, no visible credentials and one child whose IsVisibleGroup was set true
            // returns true.
            if (Children.Any(m => m.IsVisibleGroup)) return true;
            return false;
        }

    }

}
