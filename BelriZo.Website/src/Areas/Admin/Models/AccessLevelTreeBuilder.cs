/*
 * Turns the access report tree for one user or role into a view-model tree for the admin pages.
 * Each build method fetches the report tree from the injected business layer and converts it with
 * the recursive CreateNode, which drops branches that carry nothing worth showing and sorts what
 * remains. It then looks up the user or role for the display name and marks whether the pruned
 * tree shows any access at all.
 */
using System;
using System.Linq;
using BelriZo.Business.Data;
using BelriZo.Business.Reports.AccessReport;
using MelveTec;

namespace BelriZo.Website.Areas.Admin.Models
{
	public class AccessLevelTreeBuilder : IAccessLevelTreeBuilder
	{
		/// <summary>
		/// Both build methods use this business layer to get the raw report tree; the builder keeps
		/// no other state.
		/// </summary>
		private readonly IAccessReportBusinessLayer _accessReportBusinessLayer;

		public AccessLevelTreeBuilder(IAccessReportBusinessLayer accessReportBusinessLayer)
		{
			_accessReportBusinessLayer = accessReportBusinessLayer;
		}

		/// <summary>
		/// Sets both Name (display name) and Username (directory-qualified name); BuildForRole sets
		/// only Name.
		/// </summary>
		public VMAccessLevelTree BuildForUser(BelriZo.Business.BelriZoDataContext dataContext, DataRepository repository, Guid userId)
		{
			ReportNode node = _accessReportBusinessLayer.GetAccessTreeForUser(dataContext, userId);

			VMAccessLevelNode root = CreateNode(node);
			var user = repository.Single<IUser>(userId);
			var tree = new VMAccessLevelTree
			{
				Root = root,
				Name = user.DisplayName,
				Username = user.DirectoryQualifiedName(),
				HasAccessLevels = TreeHasAccessLevels(root)
			};
			return tree;
		}

		/// <summary>
		/// Unlike BuildForUser, the qualified name goes into Name and Username is left unset.
		/// </summary>
		public VMAccessLevelTree BuildForRole(BelriZo.Business.BelriZoDataContext dataContext, DataRepository repository, Guid roleId)
		{
			ReportNode node = _accessReportBusinessLayer.GetAccessTreeForRole(dataContext, roleId);

			VMAccessLevelNode root = CreateNode(node);
			var role = repository.Single<IRole>(roleId);
			var tree = new VMAccessLevelTree
				{
					Root = root,
					Name = role.DirectoryQualifiedName(),
					HasAccessLevels = TreeHasAccessLevels(root)
				};
			return tree;
		}

		/// <summary>
		/// Looks only at the root; because CreateNode has already pruned empty children, any child
		/// left counts as an access level.
		/// </summary>
		private static bool TreeHasAccessLevels(VMAccessLevelNode node)
		{
			return node.Children.Count > 0 || node.HasPermissions;
		}

		/// <summary>
		/// Converts depth first: a child's own children are pruned before the parent decides
		/// whether to keep that child.
		/// </summary>
		private static VMAccessLevelNode CreateNode(ReportNode reportNode)
		{
			var node = new VMAccessLevelNode
			{
				Id = reportNode.Id,
				Name = reportNode.Name,
				PermissionName = reportNode.EffectivePermissionName,
				IsFolder = reportNode.IsCredentialGroup,
				HasPermissions = reportNode.HasPermissions,
				HasEffectivePermissions = reportNode.HasEffectivePermissions,
				EffectiveAccessLevels = reportNode.EffectiveAccessLevelInfo,
				InheritanceBlocked = reportNode.InheritanceBlocked
			};

			foreach (ReportNode reportChildNode in reportNode.Children)
			{
				VMAccessLevelNode childNode = CreateNode(reportChildNode);
				// A child is kept if it has its own permissions, has a kept child, or blocks
				// inheritance under a parent with effective permissions; a folder with none of
				// these is dropped, so empty branches vanish from the bottom up.
				bool allow = childNode.HasPermissions || childNode.Children.Count > 0 || (childNode.InheritanceBlocked && reportNode.HasEffectivePermissions);
				if (allow)
				{
					node.Children.Add(childNode);
				}
			}

			// OrderBy on a bool puts false first, so non-folder entries come before folders, each
			// group ordered by name.
			node.Children = node.Children.OrderBy(c => c.IsFolder).ThenBy(c => c.Name).ToList();

			return node;
		}
	}
}
