/*
 * Holds one access rule on a credential object: who it applies to, which permission set it grants,
 * the object's id and path, whether it is inherited, its optional expiry, and flags about the
 * current user. It has no behaviour.
 */
using System;
using BelriZo.Business.Data;

namespace BelriZo.Business.Security
{
    public class CredentialObjectAccessRule
    {
        public Guid Id { get; set; }
        public String Name { get; set; }
        public String UserDisplayName { get; set; }
        public AccessRuleType AccessRuleType { get; set; }
        public Guid AccessRowId { get; set; }
        public Guid PermissionSetId { get; set; }
        /// <summary>
        /// Set apart from PermissionSetId and PermissionSetName, and nothing here keeps the three
        /// in step.
        /// </summary>
        public IPermissionSet PermissionSetValue { get; set; }
        public String PermissionSetName { get; set; }
        public Guid CredentialObjectId { get; set; }
        public String CredentialObjectPath { get; set; }
        public Boolean IsInherited { get; set; }
        public DateTimeOffset? AccessExpiry { get; set; }
        public Boolean CanDelete { get; set; }
        public Boolean IsForCurrentUser { get; set; }
        public Boolean UserBelongsToRole { get; set; }
        public bool HasParent { get; set; }
    }
}
