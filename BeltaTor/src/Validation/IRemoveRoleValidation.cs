using Pleasant.DependencyInjection;
using BeltaTor.Context;
using BeltaTor.Model;
using System.Collections.Generic;

namespace BeltaTor.Validation
{
    /// <summary>
    /// Exactly one implementation guards role removals from cutting off user administration.
    /// </summary>
    [Injectable(InjectableCardinality.OnlyOne)]
    public interface IRemoveRoleValidation
    {
        /// <summary>
        /// True if keeping only these roles would take user administration away from the acting user.
        /// </summary>
        bool WillRemoveAdministerUsersFromActiveUser(IIdentityOperationContext context, IUser user, IEnumerable<IRole> roles);
        bool WillRemoveAdministerUsersFromRole(IIdentityOperationContext context, IRole role, IEnumerable<IRole> affectedRoles, IEnumerable<string> permissionIds);
        /// <summary>
        /// Checks whether sub-roles may be removed, given the new, removed and affected role sets.
        /// </summary>
        bool AbleToRemoveSubRoles(IIdentityOperationContext context, IRole role, IEnumerable<IRole> newRoles, IEnumerable<IRole> removedRoles, IEnumerable<IRole> affectedRoles);
    }
}
