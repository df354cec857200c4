/*
 * Adds a set of permission identifiers to the direct permissions of each selected role and builds
 * a per-role preview of the result. The start and complete events carry the role count and the
 * requested identifiers. LoadAdditionalData turns those identifiers into Permission objects, which
 * Preview receives as its permissions argument. Execute works from the raw identifier strings
 * instead.
 */
namespace BeltaTor.Enterprise.BulkActions
{
	#region

	using System.Collections.Generic;
	using System.Linq;
	using Events;
	using BeltaTor;
	using Model;
	using Pleasant.Authorization;
	using MelveTec;
	using Pleasant.Events.Domain;
	using Pleasant.Extensions;
	using BeltaTor.Context;
	using BeltaTor.Model;

	#endregion

	public class AddPermissions : BulkAction<IRole, IEnumerable<string>, IEnumerable<Permission>, BulkRolePreviewPermissions,
		IIdentityOperationContext>, IAddPermissions
	{
		private IRoleManager Manager { get; }

		private IOrderedPermissionsProvider PermissionsProvider { get; }

		public AddPermissions(IRoleManager roleManager, IOrderedPermissionsProvider permissionsProvider)
		{
			Manager = roleManager;
			PermissionsProvider = permissionsProvider;
		}

		protected override void FireStartEvent(IIdentityOperationContext context, IEnumerable<string> options, int count)
		{
			DomainEvents.Raise(new BulkRoleAddPermissionsEventStart(context, count, options));
		}

		protected override void FireCompleteEvent(IIdentityOperationContext context, IEnumerable<string> options, int count)
		{
			DomainEvents.Raise(new BulkRoleAddPermissionsEventComplete(context, count, options));
		}

		protected override IEnumerable<Permission> LoadAdditionalData(IIdentityOperationContext context,
			DataRepository repo,
			IEnumerable<string> permissionIds, IEnumerable<IRole> entities)
		{
			// Flattens every permission group into one lookup keyed by Identifier; ToDictionary
			// throws if two groups expose the same identifier.
			Dictionary<string, Permission> allPermissions =
				PermissionsProvider.AllPermissions.SelectMany(x => x.Permissions)
					.ToDictionary(x => x.Identifier, x => x);
			// Identifiers the provider does not know are dropped. For example, {a, x} with x
			// unknown yields only the Permission for a. The query is lazy and runs again each time
			// it is enumerated.
			return permissionIds.Where(allPermissions.ContainsKey).Select(x => allPermissions[x]);
		}

		protected override BulkExecuteResult Execute(IIdentityOperationContext context, DataRepository repo, IRole entity,
			IEnumerable<string> options, IEnumerable<Permission> additionalData, IEnumerable<IRole> entities)
		{
			// Union merges the role's current direct identifiers with the requested ones. For
			// example, direct {a, b} plus options {b, c} sets {a, b, c}.
			Manager.SetPermissions(entity,
				entity.GetDirectPermissions().Select(p => p.Identifier).Union(options).Distinct());
			// No exception is caught here, so an exception from SetPermissions leaves this method
			// instead of becoming a failure result.
			return new BulkExecuteResult {Name = entity.Name, Success = true};
		}

		protected override BulkRolePreviewPermissions Preview(IIdentityOperationContext context, DataRepository repo,
			IRole role,
			IEnumerable<string> options, IEnumerable<Permission> permissions, IEnumerable<IRole> entities)
		{
			var p = new BulkRolePreviewPermissions();
			p.Id = role.Id;
			p.Name = role.Name;

			//group permissions
			IEnumerable<Permission> currentPermissions = role
				.SelectManyRecursiveCyclic(r => r.ChildRoles)
				.SelectMany(r => r.GetDirectPermissions())
				.Distinct();
			// These are the role's direct permissions after the change. PreviewPermissionChange
			// uses them only to flag whether an entry is direct.
			IEnumerable<Permission> newDirectPermissions = role
				.GetDirectPermissions()
				.Union(permissions);
			// Orders the effective permissions plus the added ones by their position in the
			// provider's flattened list. That list is rebuilt for each element compared.
			IOrderedEnumerable<Permission> permList = currentPermissions.Union(permissions)
				.OrderBy(x => PermissionsProvider.AllPermissions.SelectMany(y => y.Permissions).IndexOf(x));
			p.Permissions =
				permList.Select(permission => PreviewPermissionChange(permission, newDirectPermissions, currentPermissions)).ToList();
			// Status is set only when every requested permission is already direct. An empty
			// request also counts as NoChange; otherwise the default from the constructor stays.
			if (permissions.All(p1 => role.GetDirectPermissions().Contains(p1)))
			{
				p.Status = BulkPropertyEnum.NoChange;
			}
			return p;
		}

		/// <summary>
		/// A permission the role already holds, directly or through child roles, is shown as
		/// NoChange, with a flag for whether it is direct after the change. Any other permission is
		/// shown as Added and direct. Single throws unless exactly one group contains the
		/// permission.
		/// </summary>
		private PermissionPreview PreviewPermissionChange(Permission permission, IEnumerable<Permission> newDirectRolePermissions,
			IEnumerable<Permission> currentRolePermissions)
		{
			IEnumerable<string> categories =
				PermissionsProvider.AllPermissions.Single(x => x.Permissions.Contains(permission)).Categories;
			return currentRolePermissions.Contains(permission)
				? PermissionPreview.Build(permission, PreviewChangeType.NoChange,
					newDirectRolePermissions.Contains(permission), categories)
				: PermissionPreview.Build(permission, PreviewChangeType.Added, true, categories);
		}
	}
}
