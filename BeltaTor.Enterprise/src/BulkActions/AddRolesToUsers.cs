/*
 * Adds a chosen set of roles to each of many users as a bulk action. LoadAdditionalData turns the
 * requested role ids into role records. Execute merges those roles into each user's direct roles
 * and saves them through the user manager. Preview builds a per-user view, without saving, of the
 * roles and permissions the user would hold afterwards, each marked as added or unchanged. The
 * start and complete domain events carry the requested role ids and the user count.
 */
using Pleasant.Authorization;
using MelveTec;
using Pleasant.Events.Domain;
using Pleasant.Extensions;
using BeltaTor.Context;
using BeltaTor.Enterprise.Events;
using BeltaTor.Enterprise.Model;
using BeltaTor.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BeltaTor.Enterprise.BulkActions
{
    public class AddRolesToUsers : BulkAction<IUser, IEnumerable<Guid>, IEnumerable<IRole>, BulkUserPreviewRoles, IIdentityOperationContext>, IAddRolesToUsers
    {
        private IUserManager Manager { get; }
        private IOrderedPermissionsProvider PermissionsProvider { get; }

        public AddRolesToUsers(IUserManager userManager,
                               IOrderedPermissionsProvider permissionsProvider)
        {
            Manager = userManager;
            PermissionsProvider = permissionsProvider;
        }

        protected override void FireStartEvent(IIdentityOperationContext context, IEnumerable<Guid> options, int count) =>
            DomainEvents.Raise(new BulkUserAddRolesEventStart(context, count, options));

        protected override void FireCompleteEvent(IIdentityOperationContext context, IEnumerable<Guid> options, int count) =>
            DomainEvents.Raise(new BulkUserAddRolesEventComplete(context, count, options));

        /// <summary>
        /// Role ids with no matching role produce no entry, and a repeated id still yields its role
        /// only once, because each stored role is tested once against roleIds.
        /// </summary>
        protected override IEnumerable<IRole> LoadAdditionalData(IIdentityOperationContext context, DataRepository repo,
                                                                 IEnumerable<Guid> roleIds, IEnumerable<IUser> entities) =>
            repo.Linq<IRole>()
                .Where(r => roleIds.Contains(r.Id));

        protected override BulkExecuteResult Execute(IIdentityOperationContext context, DataRepository repo,
                                                     IUser user, IEnumerable<Guid> options, IEnumerable<IRole> roles, IEnumerable<IUser> entities)
        {
            // Union keeps a single copy of a role the user already holds directly, so re-adding a
            // role is harmless. Roles whose Directory is set are left out of the set passed to
            // SetDirectRoles, whether the user already held them or they were requested.
            Manager.SetDirectRoles(user, user.DirectRoles.Union(roles).Where(r => r.Directory == null));
            return BulkExecuteResult.Passed(user);
        }

        protected override BulkUserPreviewRoles Preview(IIdentityOperationContext context, DataRepository repo, IUser user, IEnumerable<Guid> options, IEnumerable<IRole> roles, IEnumerable<IUser> entities)
        {

            var preview = new BulkUserPreviewRoles();

            preview.Id = user.Id;
            preview.Name = user.DisplayName;

            // currentRoles is the user's effective set now. newRoles expands the merged direct set
            // through ChildRoles, so a role reached only as a child of an added role also appears
            // in the preview.
            var currentRoles = user.GetEffectiveRoles<IRole>();
            var newDirectRoles = user.DirectRoles.Union(roles);
            var newRoles = newDirectRoles.SelectManyRecursiveCyclic(r => r.ChildRoles);

            var currentRolePermissions =
                currentRoles
                    .SelectMany(r => r.GetDirectPermissions())
                    .Distinct();

            var newDirectRolePermissions =
                newDirectRoles
                    .SelectMany(r => r.GetDirectPermissions())
                    .Distinct();

            // The list is sorted by each permission's position in the provider's flattened
            // permission list, so the preview follows that list's order. The flattened list is
            // rebuilt for every comparison the sort makes.
            var newRolePermissions =
                newRoles
                    .SelectMany(r => r.GetDirectPermissions())
                    .Distinct()
                    .OrderBy(x => PermissionsProvider.AllPermissions.SelectMany(y => y.Permissions).IndexOf(x));

            // Only roles the user would hold after the change are listed, and each is compared
            // against the current effective set.
            preview.Roles =
                newRoles
                    .Select(r => PreviewRoleChange(r, newDirectRoles, currentRoles))
                    .ToList();

            preview.Permissions =
                newRolePermissions
                    .Select(p => PreviewPermissionChange(p, newDirectRolePermissions, currentRolePermissions))
                    .ToList();

            // If every requested role is already a direct role, the status becomes NoChange. With
            // an empty role set, All returns true, so that also reports NoChange. Otherwise Status
            // is left untouched.
            if (roles.All(r => user.DirectRoles.Contains(r)))
            {
                preview.Status = BulkPropertyEnum.NoChange;
            }

            return preview;
        }

        ObjectPreview PreviewRoleChange(IRole role, IEnumerable<IRole> newDirectRoles, IEnumerable<IRole> currentRoles)
        {
            // A role the user already holds, directly or through a parent, counts as unchanged
            // even if it now becomes direct. Direct reports its state after the change.
            if (currentRoles.Contains(role))
            {
                return new ObjectPreview
                {
                    Name = role.Name,
                    Direct = newDirectRoles.Contains(role),
                    Change = PreviewChangeType.NoChange
                };
            }
            return new ObjectPreview
            {
                Name = role.Name,
                Direct = newDirectRoles.Contains(role),
                Change = PreviewChangeType.Added
            };
        }


        PermissionPreview PreviewPermissionChange(Permission permission, IEnumerable<Permission> newDirectRolePermissions, IEnumerable<Permission> currentRolePermissions)
        {

            // Single throws unless exactly one permission group in the provider contains the
            // permission, so every previewed permission must belong to exactly one group.
            var category =
                PermissionsProvider.AllPermissions.Single(x => x.Permissions.Contains(permission)).Categories;

            if (currentRolePermissions.Contains(permission))
            {
                return PermissionPreview.Build(permission, PreviewChangeType.NoChange, newDirectRolePermissions.Contains(permission), category);
            }
            return PermissionPreview.Build(permission, PreviewChangeType.Added, newDirectRolePermissions.Contains(permission), category);

        }
    }
}
