/*
 * Removes a chosen set of roles from each of many users as a bulk action. A user is refused when
 * the removal validation reports a failure for the direct roles they would keep.
 * LoadAdditionalData turns the role ids into role records. Execute runs the validation before
 * saving the remaining direct roles. Preview shows each current role and permission as kept or
 * removed; when the validation fails, it marks the user CannotChange and flags roles that grant
 * AdministerUsersPermission. The start and complete domain events carry the requested ids and the
 * user count.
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
using BeltaTor.Validation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BeltaTor.Enterprise.BulkActions
{
    public class RemoveRolesFromUsers : BulkAction<IUser, IEnumerable<Guid>, IEnumerable<IRole>, BulkUserPreviewRoles, IIdentityOperationContext>, IRemoveRolesFromUsers
    {
        private IUserManager Manager { get; }
        private IOrderedPermissionsProvider PermissionsProvider { get; }
        /// <summary>
        /// Decides, from the context, the user and the direct roles the user would keep, whether
        /// the removal must be refused.
        /// </summary>
        protected IRemoveRoleValidation RemoveRoleValidation { get; }
        /// <summary>
        /// Used only in the preview, to test whether a role the user holds directly grants
        /// AdministerUsersPermission.
        /// </summary>
        protected IRoleLocator RoleLocator { get; }

        public RemoveRolesFromUsers(IUserManager userManager,
                                    IOrderedPermissionsProvider permissionsProvider,
                                    IRemoveRoleValidation removeRoleValidation,
                                    IRoleLocator roleLocator)
        {
            Manager = userManager;
            PermissionsProvider = permissionsProvider;
            RemoveRoleValidation = removeRoleValidation;
            RoleLocator = roleLocator;
        }

        protected override void FireStartEvent(IIdentityOperationContext context, IEnumerable<Guid> options, int count) =>
            DomainEvents.Raise(new BulkUserRemoveRolesEventStart(context, count, options));

        protected override void FireCompleteEvent(IIdentityOperationContext context, IEnumerable<Guid> options, int count) =>
            DomainEvents.Raise(new BulkUserRemoveRolesEventComplete(context, count, options));

        protected override IEnumerable<IRole> LoadAdditionalData(IIdentityOperationContext context, DataRepository repo,
                                                                 IEnumerable<Guid> roleIds, IEnumerable<IUser> entities)
        {
            // Role ids with no matching role produce no entry, and each stored role appears at
            // most once however often its id is repeated.
            return repo.Linq<IRole>()
                       .Where(r => roleIds.Contains(r.Id));
        }

        protected override BulkExecuteResult Execute(IIdentityOperationContext context, DataRepository repo,
                                                     IUser user, IEnumerable<Guid> options, IEnumerable<IRole> roles, IEnumerable<IUser> entities)
        {
            // The validation receives the direct roles left after removal, not the roles being
            // removed. On failure the method returns before SetDirectRoles, so the user's roles
            // stay as they were.
            var failure = RemoveRoleValidation.WillRemoveAdministerUsersFromActiveUser(context,
                                                                                       user,
                                                                                       user.DirectRoles.Except(roles));

            if (failure)
            {
                return BulkExecuteResult.Failure(user, BeltaTor_Resources.UnableToRemoveRolesFromAdmin);
            }

            // Except ignores requested roles the user does not hold directly. Roles with a
            // Directory set are dropped from what is saved.
            Manager.SetDirectRoles(user, user.DirectRoles.Except(roles)
                                                                  .Where(r => r.Directory == null));
            return BulkExecuteResult.Passed(user);
        }

        protected override BulkUserPreviewRoles Preview(IIdentityOperationContext context, DataRepository repo, IUser user, IEnumerable<Guid> options, IEnumerable<IRole> roles, IEnumerable<IUser> entities)
        {
            var preview = new BulkUserPreviewRoles();

            preview.Id = user.Id;
            preview.Name = user.DisplayName;

            // newRoles expands the remaining direct roles through ChildRoles, so a removed role
            // still shows as kept when a remaining role includes it as a child.
            var currentRoles = user.GetEffectiveRoles<IRole>();
            var newDirectRoles = user.DirectRoles.Except(roles);
            var newRoles = newDirectRoles.SelectManyRecursiveCyclic(r => r.ChildRoles);

            // The preview lists the current permissions, ordered by position in the provider's
            // flattened list. Removal can only take permissions away, so the two new sets are used
            // only to test membership.
            var currentRolePermissions =
                currentRoles
                    .SelectMany(r => r.GetDirectPermissions())
                    .Distinct()
                    .OrderBy(x => PermissionsProvider.AllPermissions.SelectMany(y => y.Permissions).IndexOf(x));

            var newDirectRolePermissions =
                newDirectRoles
                    .SelectMany(r => r.GetDirectPermissions())
                    .Distinct();

            var newRoleOnlyPermissions =
                newRoles
                    .SelectMany(r => r.GetDirectPermissions())
                    .Distinct();

            // This is the same check Execute makes, so the preview predicts which users will be
            // refused.
            var failure = RemoveRoleValidation.WillRemoveAdministerUsersFromActiveUser(context,
                                                                                       user,
                                                                                       user.DirectRoles.Except(roles));
            if (failure)
            {
                preview.Status = BulkPropertyEnum.CannotChange;
                preview.WarningMessage = BeltaTor_Resources.PreviewCannotRemoveRoles;

                // With canRemove false, PreviewRoleChange shows a role that would be lost as
                // HighPermission or NoChange instead of Removed.
                preview.Roles =
                    currentRoles
                        .Select(r => PreviewRoleChange(r, user, newDirectRoles, newRoles, false))
                        .ToList();

            }
            else
            {
                preview.Roles =
                    currentRoles
                        .Select(r => PreviewRoleChange(r, user, newDirectRoles, newRoles, true))
                        .ToList();
            }

            preview.Permissions =
                currentRolePermissions
                    .Select(p => PreviewPermissionChange(p, user, newDirectRolePermissions, newRoleOnlyPermissions))
                    .ToList();

            // This runs after the failure branch, so a user who holds none of the requested roles
            // directly gets NoChange even if CannotChange was set above. An empty role set also
            // gives NoChange.
            if (roles.All(r => !user.DirectRoles.Contains(r)))
            {
                preview.Status = BulkPropertyEnum.NoChange;
            }

            return preview;
        }
        ObjectPreview PreviewRoleChange(IRole role, IUser user, IEnumerable<IRole> newDirectRoles, IEnumerable<IRole> newRoles, bool canRemove)
        {
            // A role that stays, either direct or reached through a remaining role's children, is
            // unchanged, and Direct reports whether it stays direct.
            if (newDirectRoles.Contains(role) || newRoles.Contains(role))
            {
                return new ObjectPreview
                {
                    Name = role.Name,
                    Direct = newDirectRoles.Contains(role),
                    Change = PreviewChangeType.NoChange
                };
            }

            if (canRemove)
            {
                return new ObjectPreview
                {
                    Name = role.Name,
                    Direct = user.DirectRoles.Contains(role),
                    Change = PreviewChangeType.Removed
                };
            }

            // When removal is blocked and the user holds a role directly that RoleLocator says
            // grants AdministerUsersPermission, that role shows as HighPermission. Other directly
            // held roles that would be lost show NoChange.
            if (user.DirectRoles.Contains(role))
            {
                return new ObjectPreview
                {
                    Name = role.Name,
                    Direct = true,
                    Change = RoleLocator.GrantsPermission(role, new AdministerUsersPermission()) ? PreviewChangeType.HighPermission : PreviewChangeType.NoChange
                };
            }
            // A role held only through a parent is tested with its own HasPermission rather than
            // through RoleLocator.
            return new ObjectPreview
            {
                Name = role.Name,
                Direct = false,
                Change = role.HasPermission(new AdministerUsersPermission()) ? PreviewChangeType.HighPermission : PreviewChangeType.NoChange
            };
        }
        PermissionPreview PreviewPermissionChange(Permission permission, IUser user, IEnumerable<Permission> newDirectRolePermissions,
                                                  IEnumerable<Permission> newRolePermissions)
        {

            // Single throws unless exactly one permission group contains the permission.
            var category =
                PermissionsProvider.AllPermissions.Single(x => x.Permissions.Contains(permission)).Categories;
            if (newDirectRolePermissions.Contains(permission) || newRolePermissions.Contains(permission))
            {
                return PermissionPreview.Build(permission, PreviewChangeType.NoChange, newDirectRolePermissions.Contains(permission), category);
            }
            // For a permission that disappears, Direct reports whether any of the user's current
            // direct roles has it, because no remaining direct role does.
            return PermissionPreview.Build(permission, PreviewChangeType.Removed, user.DirectRoles.Any(r => r.HasPermission(permission)), category);

        }
    }
}
