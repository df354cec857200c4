/*
 * Holds one access grant as plain IDs (user, role, credential object, permission set) plus an
 * optional expiry. FromDataModel flattens an IAccessRow's referenced entities into those IDs. The
 * two Equivalent methods compare a row against a model to spot the same grant or the same target
 * with a different permission set.
 */
using System;
using BelriZo.Business.Data;

namespace BelriZo.Business
{
    public class AccessRow
    {
        public Guid Id { get; set; }
        public Guid? UserId { get; set; }
        public Guid? RoleId { get; set; }
        public Guid? CredentialObjectId { get; set; }
        public Guid PermissionSetId { get; set; }
        public DateTimeOffset? AccessExpiry { get; set; }

        public AccessRow()
        {
        }

        public static AccessRow FromDataModel(IAccessRow model)
        {
            // A null model yields a null row, not an empty one.
            if (model == null)
                return null;
            return new AccessRow
            {
                Id = model.Id,
                UserId = model.User == null ? null : (Guid?)model.User.Id,
                RoleId = model.Role == null ? null : (Guid?)model.Role.Id,
                CredentialObjectId = model.CredentialObject == null ? null : (Guid?)model.CredentialObject.Id,
                PermissionSetId = model.PermissionSet.Id,
                AccessExpiry = model.AccessExpiry
            };
        }

        public bool EquivalentToModel(IAccessRow model)
        {
            // Id and AccessExpiry are ignored. A missing reference matches a null ID through
            // lifted Guid? equality.
            return UserId == (model.User == null ? null : (Guid?)model.User.Id) &&
                   RoleId == (model.Role == null ? null : (Guid?)model.Role.Id) &&
                   CredentialObjectId == (model.CredentialObject == null ? null : (Guid?)model.CredentialObject.Id) &&
                   PermissionSetId == model.PermissionSet.Id;
        }

        public bool EquivalentToModelExceptPermission(IAccessRow model)
        {
            // True only when all three targets match and the permission set differs, so at most
            // one of the two Equivalent methods holds for a given model.
            return UserId == (model.User == null ? null : (Guid?)model.User.Id) &&
                   RoleId == (model.Role == null ? null : (Guid?)model.Role.Id) &&
                   CredentialObjectId == (model.CredentialObject == null ? null : (Guid?)model.CredentialObject.Id) &&
                   PermissionSetId != model.PermissionSet.Id;
        }
    }
}
