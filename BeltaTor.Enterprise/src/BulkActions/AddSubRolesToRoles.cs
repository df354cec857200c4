/*
 * Bulk action that adds a chosen set of roles as child roles to each selected role, with a
 * per-role preview of the resulting role and permission changes. The option Guids are resolved
 * once by LoadAdditionalData into the child roles, which Execute and Preview receive as their
 * third type argument. Execute merges them into the existing direct children through the role
 * manager. Preview compares what the role reaches through ChildRoles now with what it would reach
 * after the merge, and lists each role and permission as added or unchanged. Start and complete
 * domain events carry the requested child ids and a count.
 */
using Pleasant.Authorization;
using MelveTec;
using Pleasant.Events.Domain;
using Pleasant.Extensions;
using BeltaTor.Context;
using BeltaTor.Enterprise.Events;
using BeltaTor.Enterprise.Model;
using BeltaTor.Localization;
using BeltaTor.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BeltaTor.Enterprise.BulkActions
{
    public class AddSubRolesToRoles : BulkAction<IRole, IEnumerable<Guid>, IEnumerable<IRole>, BulkRolePreviewSubRoles, IIdentityOperationContext>, IAddSubRolesToRoles
    {
        IRoleManager Manager { get; }
        IOrderedPermissionsProvider PermissionsProvider { get; }

        public AddSubRolesToRoles(IRoleManager roleManager, IOrderedPermissionsProvider permissionsProvider)
        {
            Manager = roleManager;
            PermissionsProvider = permissionsProvider;
        }

        protected override void FireStartEvent(IIdentityOperationContext context, IEnumerable<Guid> options, int count)
        {
            DomainEvents.Raise(new BulkRoleAddSubRolesEventStart(context, count, options));
        }

        protected override void FireCompleteEvent(IIdentityOperationContext context, IEnumerable<Guid> options, int count)
        {
            DomainEvents.Raise(new BulkRoleAddSubRolesEventComplete(context, count, options));
        }

        /// <summary>
        /// Ids that match no role are left out of the result, so unknown ids are ignored rather
        /// than reported.
        /// </summary>
        protected override IEnumerable<IRole> LoadAdditionalData(IIdentityOperationContext context, DataRepository repo, IEnumerable<Guid> childIds, IEnumerable<IRole> entities)
        {
            return repo.Linq<IRole>().Where(r => childIds.Contains(r.Id));
        }

        protected override BulkExecuteResult Execute(IIdentityOperationContext context, DataRepository repo, IRole role, IEnumerable<Guid> options, IEnumerable<IRole> children, IEnumerable<IRole> entities)
        {
            // Union keeps existing children and drops duplicates before projecting to ids, because
            // SetChildRoles receives the whole direct set. For example, children A and B plus
            // requested B and C give A, B and C.
            Manager.SetChildRoles(role, role.ChildRoles.Union(children).Select(c => c.Id));
            return BulkExecuteResult.Passed(role);
        }

        protected override BulkRolePreviewSubRoles Preview(IIdentityOperationContext context, DataRepository repo, IRole role, IEnumerable<Guid> options, IEnumerable<IRole> children, IEnumerable<IRole> entities)
        {
            var preview = new BulkRolePreviewSubRoles()
            {
                Id = role.Id,
                Name = role.Name
            };

            // Both the current and the target role sets are the roles that
            // SelectManyRecursiveCyclic gathers through ChildRoles. The target set starts from the
            // merged direct children, so each role in it can be checked against the current set to
            // mark it added.
            var currentRoles = role.ChildRoles.SelectManyRecursiveCyclic(r => r.ChildRoles);
            var newDirectRoles = role.ChildRoles.Union(children);
            var targetRoles = newDirectRoles.SelectManyRecursiveCyclic(r => r.ChildRoles);

            var currentRolePermissions =
                currentRoles
                    .SelectMany(r => r.GetDirectPermissions())
                    .Union(role.GetDirectPermissions())
                    .Distinct();

            // Only the role's own direct permissions count as direct, so the Direct flag on a
            // permission never comes from a child role.
            var newDirectRolePermissions = role.GetDirectPermissions();

            var targetRolePermissions =
                targetRoles
                    .SelectMany(r => r.GetDirectPermissions())
                    .Union(role.GetDirectPermissions())
                    .Distinct()
                    .OrderBy(x => PermissionsProvider.AllPermissions.SelectMany(y => y.Permissions).IndexOf(x));

            preview.Roles = targetRoles.Select(r => PreviewRoleChange(r, newDirectRoles, currentRoles)).ToList();
            preview.Permissions = targetRolePermissions.Select(p => PreviewPermissionChange(p, newDirectRolePermissions, currentRolePermissions)).ToList();

            // Status becomes NoChange only when every requested child is already a direct child;
            // an empty request also passes All. Otherwise Status keeps its initial value.
            if (children.All(c => role.ChildRoles.Contains(c)))
            {
                preview.Status = BulkPropertyEnum.NoChange;
            }

            return preview;
        }

        /// <summary>
        /// A reachable role is Added when it is not in the current reachable set, and Direct when
        /// it would be a direct child after the merge.
        /// </summary>
        private ObjectPreview PreviewRoleChange(IRole role, IEnumerable<IRole> newDirectRoles, IEnumerable<IRole> currentRoles)
        {
            if (currentRoles.Contains(role))
            {
                return new ObjectPreview()
                {
                    Name = role.Name,
                    Direct = newDirectRoles.Contains(role),
                    Change = PreviewChangeType.NoChange
                };
            }
            else
            {
                return new ObjectPreview()
                {
                    Name = role.Name,
                    Direct = newDirectRoles.Contains(role),
                    Change = PreviewChangeType.Added
                };
            }
        }

        private PermissionPreview PreviewPermissionChange(Permission permission, IEnumerable<Permission> newDirectRolePermissions, IEnumerable<Permission> currentRolePermissions)
        {
            // Single throws unless the permission belongs to exactly one group in AllPermissions,
            // so every previewed permission must be registered once with the provider.
            var categories = PermissionsProvider.AllPermissions.Single(x => x.Permissions.Contains(permission)).Categories;

            if (currentRolePermissions.Contains(permission))
            {
                return PermissionPreview.Build(permission, PreviewChangeType.NoChange, newDirectRolePermissions.Contains(permission), categories);
            }
            else
            {
                return PermissionPreview.Build(permission, PreviewChangeType.Added, newDirectRolePermissions.Contains(permission), categories);
            }
        }
    }
}
