/*
 * Removes a chosen set of sub-roles from each role in a bulk role operation, and previews the
 * effect on each role. Execute and Preview get the roles loaded from the option ids as children,
 * plus the set of roles being processed. Execute asks IRemoveRoleValidation before rewriting the
 * role's child list through IRoleManager. Preview works out which inherited roles and permissions
 * would remain and marks the rest as removed or blocked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BeltaTor.Context;
using BeltaTor.Enterprise.Events;
using BeltaTor.Enterprise.Model;
using BeltaTor.Model;
using MelveTec;
using BeltaTor.Validation;
using Pleasant.Extensions;
using Pleasant.Events.Domain;
using Pleasant.Authorization;
using BeltaTor.Localization;

namespace BeltaTor.Enterprise.BulkActions
{
    public class RemoveSubRolesFromRoles : BulkAction<IRole, IEnumerable<Guid>, IEnumerable<IRole>, BulkRolePreviewSubRoles, IIdentityOperationContext>, IRemoveSubRolesFromRoles
    {
        #region Dependencies

        private IRoleManager Manager { get; }
        private IOrderedPermissionsProvider PermissionsProvider { get; }
        protected IRemoveRoleValidation RemoveRoleValidation { get; }
        protected IRoleLocator RoleLocator { get; }

        public RemoveSubRolesFromRoles(IRoleManager roleManager, IOrderedPermissionsProvider permissionsProvider, IRemoveRoleValidation removeRoleValidation, IRoleLocator roleLocator)
        {
            Manager = roleManager;
            PermissionsProvider = permissionsProvider;
            RemoveRoleValidation = removeRoleValidation;
            RoleLocator = roleLocator;
        }

        #endregion

        #region Full Methods

        protected override void FireStartEvent(IIdentityOperationContext context, IEnumerable<Guid> options, int count)
        {
            DomainEvents.Raise(new BulkRoleRemoveSubRolesEventStart(context, count, options));
        }

        protected override void FireCompleteEvent(IIdentityOperationContext context, IEnumerable<Guid> options, int count)
        {
            DomainEvents.Raise(new BulkRoleRemoveSubRolesEventComplete(context, count, options));
        }

        /// <summary>
        /// Ids with no matching role are absent from the result, so they take no part in removal or
        /// preview.
        /// </summary>
        protected override IEnumerable<IRole> LoadAdditionalData(IIdentityOperationContext context, DataRepository repo, IEnumerable<Guid> childIds, IEnumerable<IRole> entities)
        {
            return repo.Linq<IRole>().Where(r => childIds.Contains(r.Id));
        }

        protected override BulkExecuteResult Execute(IIdentityOperationContext context, DataRepository repo, IRole role, IEnumerable<Guid> options, IEnumerable<IRole> children, IEnumerable<IRole> roles)
        {
            // The validation judges the direct children that would remain, meaning the current
            // ones minus those being removed.
            if (!RemoveRoleValidation.AbleToRemoveSubRoles(context, role, role.ChildRoles.Except(children), children, roles))
            {
                // A refusal counts as failure only if the role really had one of the requested
                // sub-roles directly. For example, removing C from a role whose children are A and
                // B changes nothing, so it passes.
                if (children.ToList().All(c => !role.ChildRoles.Contains(c)))
                {
                    //since the only children removed from this role were already not set the action was up-to-date and therefore a success
                    return BulkExecuteResult.Passed(role);
                }
                else
                {
                    return BulkExecuteResult.Failure(role, BeltaTor_Resources.UnableToRemovePermissionsFromAdmin);
                }
            }

            try
            {
                // The whole child list is replaced with the remaining ids. Any exception becomes a
                // failure for this role, carrying its message.
                Manager.SetChildRoles(role, role.ChildRoles.Except(children).Select(c => c.Id));

                return BulkExecuteResult.Passed(role);
            }
            catch (Exception ex)
            {
                return BulkExecuteResult.Failure(role, ex.Message);
            }
        }

        protected override BulkRolePreviewSubRoles Preview(IIdentityOperationContext context, DataRepository repo, IRole role, IEnumerable<Guid> options, IEnumerable<IRole> children, IEnumerable<IRole> roles)
        {
            var preview = new BulkRolePreviewSubRoles();
            preview.Id = role.Id;
            preview.Name = role.Name;

            // Every role reached downward through ChildRoles from the current direct children.
            // This is the list the preview reports on.
            var allInheritedRoles = role.ChildRoles.SelectManyRecursiveCyclic(r => r.ChildRoles);
            var newDirectRoles = role.ChildRoles.Except(children);
            var newRoles = GetNewRolesExcludingAnyToBeRemoved(newDirectRoles, Enumerable.Empty<IRole>(), children, roles);

            // Current permissions, from the role itself and all inherited roles. They are ordered
            // by their position in the provider's flattened permission list.
            var allInheritedPermissions = allInheritedRoles
                .SelectMany(r => r.GetDirectPermissions())
                .Union(role.GetDirectPermissions())
                .Distinct()
                .OrderBy(x => PermissionsProvider.AllPermissions.SelectMany(y => y.Permissions).IndexOf(x));
            // Removing sub-roles does not touch the role's own direct permissions.
            var newDirectRolePermissions = role.GetDirectPermissions();
            var newRolePermissions = newRoles
                .SelectMany(r => r.GetDirectPermissions())
                .Union(role.GetDirectPermissions())
                .Distinct();

            if (!RemoveRoleValidation.AbleToRemoveSubRoles(context, role, newDirectRoles, children, roles))
            {
                preview.Status = BulkPropertyEnum.CannotChange;
                preview.WarningMessage = BeltaTor_Resources.PreviewCannotRemoveAllChildrenFromRole;
                preview.Roles = allInheritedRoles.Select(r => PreviewRoleChange(r, role, newDirectRoles, newRoles, false)).ToList();
            }
            else
            {
                preview.Roles = allInheritedRoles.Select(r => PreviewRoleChange(r, role, newDirectRoles, newRoles, true)).ToList();
            }
            preview.Permissions = allInheritedPermissions.Select(p => PreviewPermissionChange(p, newDirectRolePermissions, newRolePermissions)).ToList();

            // Matches the early success in Execute: if no requested sub-role is a direct child,
            // the status becomes NoChange and any CannotChange warning is cleared.
            if (children.All(c => !role.ChildRoles.Contains(c)))
            {
                preview.Status = BulkPropertyEnum.NoChange;
                preview.WarningMessage = null;
            }

            return preview;
        }

        /// <summary>
        /// A role that is still a remaining direct child, or below one, is NoChange. Otherwise it
        /// is Removed, or CannotRemove when removal is blocked and the role grants
        /// AdministerUsersPermission. Direct roles are checked through RoleLocator and indirect
        /// ones through HasPermission.
        /// </summary>
        private ObjectPreview PreviewRoleChange(IRole child, IRole role, IEnumerable<IRole> newDirectRoles, IEnumerable<IRole> newRoles, bool canRemove)
        {
            if (newDirectRoles.Contains(child) || newRoles.Contains(child))
            {
                return new ObjectPreview
                {
                    Name = child.Name,
                    Direct = newDirectRoles.Contains(child),
                    Change = PreviewChangeType.NoChange
                };
            }
            else if (canRemove)
            {
                return new ObjectPreview
                {
                    Name = child.Name,
                    Direct = role.ChildRoles.Contains(child),
                    Change = PreviewChangeType.Removed
                };
            }
            else if (role.ChildRoles.Contains(child))
            {
                return new ObjectPreview
                {
                    Name = child.Name,
                    Direct = true,
                    Change = RoleLocator.GrantsPermission(child, new AdministerUsersPermission()) ? PreviewChangeType.CannotRemove : PreviewChangeType.Removed,
                };
            }
            else
            {
                return new ObjectPreview
                {
                    Name = child.Name,
                    Direct = false,
                    Change = child.HasPermission(new AdministerUsersPermission()) ? PreviewChangeType.CannotRemove : PreviewChangeType.Removed
                };
            }
        }

        private PermissionPreview PreviewPermissionChange(Permission permission, IEnumerable<Permission> newDirectRolePermissions, IEnumerable<Permission> newRolePermissions)
        {
            // Single throws unless the permission belongs to exactly one entry of AllPermissions.
            var categories = PermissionsProvider.AllPermissions
                .Single(x => x.Permissions.Contains(permission))
                .Categories;

            if (newDirectRolePermissions.Contains(permission) || newRolePermissions.Contains(permission))
            {
                return PermissionPreview.Build(permission, PreviewChangeType.NoChange, newDirectRolePermissions.Contains(permission), categories);
            }
            else
            {
                return PermissionPreview.Build(permission, PreviewChangeType.Removed, false, categories);
            }
        }

        /// <summary>
        /// Yields each source role and then, depth-first, its descendants. A role in the affected
        /// set also loses the removed children. used holds the current path, so a cycle stops
        /// there. Example: source B, removing C, B affected with children C and D. This yields B,
        /// then D (used [B]), then D's children except B.
        /// </summary>
        private static IEnumerable<IRole> GetNewRolesExcludingAnyToBeRemoved(IEnumerable<IRole> source, IEnumerable<IRole> used, IEnumerable<IRole> children, IEnumerable<IRole> affected)
        {
            return source.Concat(source.SelectMany(t => GetNewRolesExcludingAnyToBeRemoved(affected.Contains(t) ? t.ChildRoles.Except(used).Except(children) : t.ChildRoles.Except(used), used.Concat(new List<IRole> { t }), children, affected)));
        }

        #endregion
    }
}
