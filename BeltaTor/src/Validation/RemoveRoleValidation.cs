using System;
using System.Collections.Generic;
using System.Linq;

using MelveTec;
using Pleasant.Extensions;
using BeltaTor.Context;
using BeltaTor.Localization;
using BeltaTor.Model;

namespace BeltaTor.Validation {

    public class RemoveRoleValidation: IRemoveRoleValidation {

        /// <summary>
        /// Determines whether a user would lose the ability to manage users if they kept only the given roles
        /// </summary>
        /// <param name="context">The operation context.</param>
        /// <param name="user">The user to evaluate.</param>
        /// <param name="roles">The roles the user keeps.</param>
        /// <returns>
        /// true if the user would lose the AdministerUsersPermission as a result of keeping only the <paramref name="roles" />.
        /// </returns>
        public bool WillRemoveAdministerUsersFromActiveUser(IIdentityOperationContext context, IUser user, IEnumerable<IRole> roles) {

            // Only the acting user editing their own roles is checked; an anonymous acting user or
            // any other target user never blocks the removal.
            var actingUserId = context.ActingUser.GetUserId();
            if(actingUserId == null || actingUserId != user.Id) {
                return false;
            }

            // Only directory-bound direct roles and their descendants count as remaining admin
            // sources; SelectManyRecursiveCyclic walks child roles without looping on cycles.
            var remainingAdminRolesForActingUser = user.DirectRoles.Where(x => x.Directory != null).SelectManyRecursiveCyclic(x => x.ChildRoles)
                .Where(x => x.HasPermission(new AdministerUsersPermission())).Any();
            if(remainingAdminRolesForActingUser) {
                return false;
            }

            // Returns true only when none of the kept roles nor any of their descendants grants
            // AdministerUsers; an empty roles list also yields true.
            return roles.SelectManyRecursiveCyclic(x => x.ChildRoles).All(x => !x.HasPermission(new AdministerUsersPermission()));
        }

        /// <summary>
        /// Determines whether the acting user would lose the ability to manage users if the listed roles are removed from specified role
        /// </summary>
        /// <param name="context">The identity operation context.</param>
        /// <param name="role">The role that is being edited.</param>
        /// <param name="affectedRoles">The roles that would be removed from the role as a result of the operation</param>
        /// <param name="permissionIds">The permissions that are being added to the specified role.</param>
        /// <returns><em>true</em> if the acting user would lose the ability to administer users as a result of this operation; <em>false</em> otherwise.</returns>
        public bool WillRemoveAdministerUsersFromRole(IIdentityOperationContext context, IRole role, IEnumerable<IRole> affectedRoles, IEnumerable<string> permissionIds) {

            // Throws ArgumentNullException when context is null, before any other check.
            context.ThrowIfNull();

            //If we're going to set the admin user permission explicitly, we never prevent it - the user knows what they're doing
            if(permissionIds.Contains("0B6AC5BF-885A-4190-BFE5-DB32D4F929A3")) {
                return false;
            }

            //We don't currently have (and won't have) the AdministerUsersPermission; editing won't change acting user's ability after it is already removed
            if(!role.HasPermission(new AdministerUsersPermission())) {
                return false;
            }

            // The acting user is loaded in its own data scope so effective roles reflect stored
            // membership, not the role being edited.
            using(var scope = new DataScope(RepoSource.Inherit<IUser>())) {

                var user = scope.Repository.SingleOrDefault<IUser>(context.ActingUser.GetUserId());
                if(user == null) {
                    return false;
                }

                var userRoles = user.GetEffectiveRoles<IRole>().ToList();

                //The acting user is not in the role, so editing it doesn't affect them
                if(!userRoles.Contains(role)) {
                    return false;
                }

                //The user's other roles have the permission, so losing this role changes nothing
                if(userRoles.Except(affectedRoles).Except(role.ToEnumerable()).Any(x => x.HasPermission(new AdministerUsersPermission()))) {
                    return false;
                }

                //Past the last guard - if we don't have another role granting admin, then we'll have lost it!
                return true;
            }
        }

        /// <summary>
        /// Determines if the user would be able to remove the children role(s) and still maintain the AdministerUsersPermission (if we have it already)
        /// </summary>
        /// <param name="context">The identity operation context.</param>
        /// <param name="role">The role that is being edited.</param>
        /// <param name="newRoles">The new roles that will be added to this role as a result of the operation.</param>
        /// <param name="removedRoles">The roles that will be removed from this role as a result of the operation.</param>
        /// <param name="affectedRoles">The roles that will be removed from any role as a result of the operation</param>
        /// <returns><em>true</em> if removing child roles still leaves the user with acces to administrate users or the user will already lose it; <em>false</em> otherwise.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="context"/> is <em>null</em>.</exception>
        public bool AbleToRemoveSubRoles(IIdentityOperationContext context, IRole role, IEnumerable<IRole> newRoles, IEnumerable<IRole> removedRoles, IEnumerable<IRole> affectedRoles) {

            // Throws ArgumentNullException when context is null.
            context.ThrowIfNull();

            //Bailout - we can't *directly* add directory roles to a non-directory role.
            if(newRoles.Any(x => x.Directory != null)) {
                // Adding a directory role as a child throws instead of returning false, so callers
                // must handle IdentityOperationException.
                throw new IdentityOperationException(BeltaTor_Resources.UnableToAddDirectoryRolesToLocal);
            }

            //Bailout - if this role is already an admin, then nothing we do here can remove admin access
            if(role.HasPermission(new AdministerUsersPermission())) {
                return true;
            }

            //Bailout - if none of the child roles of the role grant admin, then editing them can't remove admin access
            if(!role.ChildRoles.SelectManyRecursiveCyclic(x => x.ChildRoles).Any(x => x.HasPermission(new AdministerUsersPermission()))) {
                return true;
            }

            //Bailout - if any of the new roles will still have the permission, then the editor won't lose anything
            if(GetNewRolesExcludingAnyToBeRemoved(newRoles, Enumerable.Empty<IRole>(), removedRoles, affectedRoles).Any(x => x.HasPermission(new AdministerUsersPermission()))) {
                return true;
            }

            using(var scope = new DataScope(RepoSource.Inherit<IUser>())) {

                var user = scope.Repository.SingleOrDefault<IUser>(context.ActingUser.GetUserId());
                // A missing acting user returns false here, unlike the other method, which returns
                // false meaning "no loss".
                if(user == null) {
                    return false;
                }

                //Bailout - if we aren't a member of the role, we can't get any worse off relative to it
                if(!user.GetEffectiveRoles<IRole>().Contains(role)) {
                    return true;
                }

                //Bailout - if the new set of roles (minus any that will not remain, including some we might not be a member of) has a role that we have, then we'll still have admin
                if(GetNewRolesExcludingAnyToBeRemoved(user.DirectRoles.Except(role.ToEnumerable()), Enumerable.Empty<IRole>(), removedRoles, affectedRoles).Any(x => x.HasPermission(new AdministerUsersPermission()))) {
                    return true;
                }


                //Bailout failed - we don't have the permission, and nothing is going to result in the permission appearing, and current item is not granting it
                return false;
            }
        }

        /// <summary>
        /// Recursively yields source plus all descendants; used carries the ancestors on the
        /// current path to stop cycles, and a child listed in children is pruned only beneath roles
        /// that are in affected.
        /// </summary>
        private static IEnumerable<IRole> GetNewRolesExcludingAnyToBeRemoved(IEnumerable<IRole> source, IEnumerable<IRole> used, IEnumerable<IRole> children, IEnumerable<IRole> affected) {

            return source.Concat(source.SelectMany(t => GetNewRolesExcludingAnyToBeRemoved(affected.Contains(t) ? t.ChildRoles.Except(used).Except(children) : t.ChildRoles.Except(used), used.Concat(new[] { t }), children, affected)));
        }
    }
}
