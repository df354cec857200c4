/*
 * Reports whether a role grants a permission, either directly or through any role reached by
 * walking ChildRoles with SelectManyRecursiveCyclic.
 */
using System.Linq;
using Pleasant.Authorization;
using Pleasant.Extensions;
using BeltaTor.Model;

namespace BeltaTor
{
    public class RoleLocator : IRoleLocator
    {
        public bool GrantsPermission(IRole role, Permission permission)
        {
            if (!role.HasPermission(permission))
            {
                return role.SelectManyRecursiveCyclic(x => x.ChildRoles).Any(x => x.HasPermission(permission));
            }

            return true;
        }
    }
}
