/*
 * Removes the given permission identifiers from the direct permissions of each selected role and
 * previews which effective permissions would disappear. Both Execute and Preview ask
 * RemoveRoleValidation whether the change would strip administer-users from the role, and block
 * the role if so. The whole batch of roles is passed in as well as the current one.
 * LoadAdditionalData resolves the identifiers to Permission objects for Preview, while Execute
 * uses the identifier strings.
 */
namespace BeltaTor.Enterprise.BulkActions
{
	#region

	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Events;
	using BeltaTor;
	using Localization;
	using Model;
	using Pleasant.Authorization;
	using MelveTec;
	using Pleasant.Events.Domain;
	using Pleasant.Extensions;
	using BeltaTor.Context;
	using BeltaTor.Model;
	using BeltaTor.Validation;

	#endregion

	public class RemovePermissions : BulkAction<IRole, IEnumerable<string>, IEnumerable<Permission>,
		BulkRolePreviewPermissions, IIdentityOperationContext>, IRemovePermissions
	{
		/// <summary>
		/// Compared as a string against the requested identifiers in Execute.
		/// </summary>
		private const string AdministerUsersPermissionId = "0B6AC5BF-885A-4190-BFE5-DB32D4F929A3";

		private IRoleManager Manager { get; }

		private IOrderedPermissionsProvider PermissionsProvider { get; }

		/// <summary>
		/// Protected, so derived actions can reach the same check.
		/// </summary>
		protected IRemoveRoleValidation RemoveRoleValidation { get; }

		public RemovePermissions(IRoleManager roleManager, IOrderedPermissionsProvider permissionsProvider,
			IRemoveRoleValidation removeRoleValidation)
		{
			Manager = roleManager;
			PermissionsProvider = permissionsProvider;
			RemoveRoleValidation = removeRoleValidation;
		}

		protected override void FireStartEvent(IIdentityOperationContext context, IEnumerable<string> options, int count)
		{
			DomainEvents.Raise(new BulkRoleRemovePermissionsEventStart(context, count, options));
		}

		protected override void FireCompleteEvent(IIdentityOperationContext context, IEnumerable<string> options, int count)
		{
			DomainEvents.Raise(new BulkRoleRemovePermissionsEventComplete(context, count, options));
		}

		protected override IEnumerable<Permission> LoadAdditionalData(IIdentityOperationContext context,
			DataRepository repo, IEnumerable<string> permissionIds, IEnumerable<IRole> entities)
		{
			// ToDictionary throws if the same identifier appears in more than one permission
			// group.
			Dictionary<string, Permission> allPermissions =
				PermissionsProvider.AllPermissions
					.SelectMany(x => x.Permissions)
					.ToDictionary(x => x.Identifier, x => x);
			// Unknown identifiers are silently skipped; the query is lazy.
			return permissionIds.Where(allPermissions.ContainsKey).Select(x => allPermissions[x]);
		}

		protected override BulkExecuteResult Execute(IIdentityOperationContext context, DataRepository repo,
			IRole role, IEnumerable<string> permissionIds, IEnumerable<Permission> permissions,
			IEnumerable<IRole> roles)
		{
			// When the administer-users permission is among those removed, an empty list is passed
			// so the check asks whether losing it from this role is allowed; otherwise a list holding
			// only that identifier is passed, as in Preview.
			if (RemoveRoleValidation.WillRemoveAdministerUsersFromRole(context, role, roles,
				permissionIds.Contains(AdministerUsersPermissionId)
					? Enumerable.Empty<string>()
					: new[] {AdministerUsersPermissionId}))
			{
				// Returns before any change is made to the role.
				return BulkExecuteResult.Failure(role, BeltaTor_Resources.UnableToRemovePermissionsFromAdmin);
			}
			try
			{
				// Set difference on identifiers: direct {a, b, c} minus {b, x} leaves {a, c}. An x
				// the role does not hold has no effect.
				Manager.SetPermissions(role,
					role.GetDirectPermissions().Select(p => p.Identifier)
						.Except(permissionIds)
						.Distinct());
				return BulkExecuteResult.Passed(role);
			}
			catch (Exception ex)
			{
				// Any exception from SetPermissions becomes a failure result for this role instead
				// of propagating.
				return BulkExecuteResult.Failure(role, ex.Message);
			}
		}

		protected override BulkRolePreviewPermissions Preview(IIdentityOperationContext context, DataRepository repo,
			IRole role, IEnumerable<string> options, IEnumerable<Permission> permissions, IEnumerable<IRole> roles)
		{
			var p = new BulkRolePreviewPermissions();
			p.Id = role.Id;
			p.Name = role.Name;

			//group permissions
			var permList = role
				.SelectManyRecursiveCyclic(r => r.ChildRoles)
				.SelectMany(r => r.GetDirectPermissions())
				.Distinct()
				.OrderBy(x => PermissionsProvider.AllPermissions.SelectMany(y => y.Permissions).IndexOf(x));
			//recalculate direct permissions
			IEnumerable<Permission> newDirectPermissions = role
				.GetDirectPermissions()
				.Except(permissions)
				.Distinct();
			//overly aggressive group permissions calculations
			IEnumerable<IRole> replaceRoles =
				role.SelectManyRecursiveCyclic(r => r.ChildRoles).Where(r => roles.Contains(r));
			// Descendant roles outside the batch keep all their permissions.
			IEnumerable<IRole> additionalRoles = role.ChildRoles.SelectManyRecursiveCyclic(r => r.ChildRoles)
				.Except(replaceRoles);
			// Effective permissions after the change combine three parts. These are batch roles'
			// direct permissions minus those removed, plus untouched descendants' permissions,
			// plus the new direct set. Example: R holds {a, b} and batch child C holds {b, c};
			// removing b gives {a, c}, so b is previewed as Removed.
			IEnumerable<Permission> newPermissions = replaceRoles.SelectMany(r => r.GetDirectPermissions())
				.Distinct()
				.Except(permissions)
				.Union(additionalRoles.SelectMany(r => r.GetDirectPermissions()).Distinct())
				.Union(newDirectPermissions);
			// Each current effective permission becomes one preview entry.
			p.Permissions = permList.Select(permission => PreviewPermissionChange(permission, role, newDirectPermissions, newPermissions)).ToList();
			// NoChange when none of the requested permissions is direct on the role, including an
			// empty request.
			if (permissions.All(p1 => !role.GetDirectPermissions().Contains(p1)))
			{
				p.Status = BulkPropertyEnum.NoChange;
			}
			//Prevent removal of administer users permission
			if (RemoveRoleValidation.WillRemoveAdministerUsersFromRole(context, role, roles,
				permissions.Contains(new AdministerUsersPermission())
					? Enumerable.Empty<string>()
					: new[] {AdministerUsersPermissionId}))
			{
				// Overrides any NoChange status set above.
				p.Status = BulkPropertyEnum.CannotChange;
				p.WarningMessage = BeltaTor_Resources.UnableToRemovePermissionsFromAdmin;
				// Expects exactly one preview entry with the administer-users name; Single throws
				// otherwise.
				p.Permissions.Single(perm => perm.Name == new AdministerUsersPermission().Name).Change =
					PreviewChangeType.CannotRemove;
			}
			return p;
		}

		/// <summary>
		/// A permission still held after the change, directly or through children, is shown as
		/// NoChange, with a flag for whether it is direct afterwards. Anything else is shown as
		/// Removed, with a flag for whether it was direct before.
		/// </summary>
		private PermissionPreview PreviewPermissionChange(Permission permission, IRole role,
			IEnumerable<Permission> newDirectPermissions, IEnumerable<Permission> newPermissions)
		{
			// Single throws unless exactly one group contains the permission.
			IEnumerable<string> categories =
				PermissionsProvider.AllPermissions.Single(x => x.Permissions.Contains(permission)).Categories;
			return newDirectPermissions.Contains(permission) || newPermissions.Contains(permission)
				? PermissionPreview.Build(permission, PreviewChangeType.NoChange,
					newDirectPermissions.Contains(permission), categories)
				: PermissionPreview.Build(permission, PreviewChangeType.Removed,
					role.GetDirectPermissions().Contains(permission), categories);
		}
	}
}
