/*
 * Collects the users reached through a role's ParentRoles graph using SelectManyRecursiveCyclic.
 * The users are de-duplicated and cast to the caller's user type. The cast runs lazily, so a user
 * that is not a TUser throws only when the result is enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using Pleasant.Extensions;

namespace BeltaTor.Model
{
    public static class RoleEntityExtensions
    {
        public static IEnumerable<TUser> GetInheritedUsers<TUser>(this IRole role) where TUser : class, IUser
        {
            if (role == null)
            {
                throw new System.ArgumentNullException("role");
            }
            // The traversal is seeded with the parent roles, so the role's own direct users count
            // only if the role is reached again through a parent.
            return
                role.ParentRoles
                .SelectManyRecursiveCyclic(x => x.ParentRoles)
                .SelectMany(x => x.DirectUsers)
                .Distinct()
                .Cast<TUser>();
        }

        public static IEnumerable<TUser> GetEffectiveUsers<TUser>(this IRole role) where TUser : class, IUser
        {
            if (role == null)
            {
                throw new System.ArgumentNullException("role");
            }
            // Seeding with the role itself adds its own direct users to those of its ancestor
            // roles.
            var allRoles = new[] { role };
            return
                allRoles
                .SelectManyRecursiveCyclic(x => x.ParentRoles)
                .SelectMany(x => x.DirectUsers)
                .Distinct()
                .Cast<TUser>();
        }
    }
}
