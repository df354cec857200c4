/*
 * Answers role queries over a role hierarchy: sub-role and permission checks both search the
 * descendants from AllSubRoles, so a permission held by any descendant counts for this role.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.ActiveRecord;
using Pleasant.Users;
using Pleasant.Extensions;

namespace BelriZo.Data
{
    [ActiveRecord(Lazy = true)]
    public class Role : RoleBase
    {
        /// <summary>
        /// Built from ChildRoles through SelectManyRecursiveCyclic and recomputed on every access.
        /// </summary>
        public virtual IEnumerable<IRole> AllSubRoles
        {
            get
            {
                return
                    ChildRoles
                        .SelectManyRecursiveCyclic(r => r.ChildRoles)
                        ;
            }
        }

        public override bool ContainsSubRoleRecursive(Guid subRoleId)
        {
            // Compares Ids only; with no sub-roles this returns false.
            return AllSubRoles.Any(r => r.Id == subRoleId);
        }

        public override bool HasPermission(IPermission permission)
        {
            // Only the permission's Identifier is compared.
            return this.HasPermission(permission.Identifier);
        }

        public override bool HasPermission(string permissionIdentifier)
        {
            // Own permissions are checked first; descendants are searched only when none match.
            return
                AssignedPermissions.Any(ap => ap.Identifier  == permissionIdentifier)
                ||
                AllSubRoles.Any(r => r.AssignedPermissions.Any(ap => ap.Identifier == permissionIdentifier));
        }
    }
}
