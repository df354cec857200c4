using Castle.ActiveRecord;
using Pleasant.Authorization;
using MelveTec;
using BeltaTor.Model;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;

namespace BeltaTor.Model
{
	[ActiveRecord(Lazy = true)]
	public class Role : RoleBase
	{
		public static readonly Expression<Func<IRole, bool>> HasAnyPermissionExpr = role => (role.PermissionData != null);
		public static readonly Expression<Func<IRole, Permission, bool>> HasPermissionExpr = (role, permission) => (role.PermissionData != null && role.PermissionData.Contains("\"" + permission.Identifier + "\""));
		/// <summary>
		/// Local roles (no directory) keep their bare name; others get "@" plus the directory
		/// alias, e.g. "Admins" in alias "corp" gives "Admins@corp".
		/// </summary>
		public static readonly Expression<Func<IRole, string>> DirectoryQualifiedNameExpr = (role) => (role.Directory == null) ? role.Name : (role.Name + "@" + role.Directory.Alias);
		/// <summary>
		/// A role counts as disconnected only when it belongs to a directory but has no unique
		/// directory id; local roles never match.
		/// </summary>
		public static readonly Expression<Func<IRole, bool>> IsDisconnectedExpr = (role) => (role.Directory != null && String.IsNullOrEmpty(role.UniqueDirectoryId));

		public override string Name
		{
			get { return base.Name; }
			set
			{
				// Null and empty names are stored unchanged, since trimming would fail on null.
				if (!String.IsNullOrEmpty(value))
				{
					value = value.Trim();
				}

				base.Name = value;
			}
		}

		/// <summary>
		/// Finds a LOCAL role (one that exists on the default host) by its name, ignoring case and surrounding whitespace.
		/// </summary>
		/// <param name="roleName">The name of the role to find.</param>
		/// <returns>A role object, or null if no such role exists on the default host.</returns>
		public static IRole FindByName(string roleName)
		{
			return FindByName(roleName, null);
		}

		/// <summary>
		/// Finds a role in a particular directory (inc. Null) by its name, ignoring case and surrounding whitespace.
		/// </summary>
		/// <param name="roleName">The name of the role to find.</param>
		/// <param name="directory">The directory to look in, or null for a local role.</param>
		/// <returns>A role object, or null if no such role exists in the specified directory.</returns>
		public static IRole FindByName(string roleName, IUserDirectory directory)
		{
			// An empty name is rejected the same way as null.
			if (String.IsNullOrEmpty(roleName))
			{
				throw new ArgumentNullException("roleName");
			}

			using (var scope = new DataScope(RepoSource.Inherit<IRole>()))
			{
				var repository = (DataRepositoryBase)scope.Repository;
				// SingleOrDefault throws rather than returning null if more than one role in the
				// directory matches after trimming and lower-casing, so names must stay unique
				// under that comparison.
				return repository.Linq<IRole>().SingleOrDefault(x =>
						x.Name.Trim().ToLowerInvariant() == roleName.Trim().ToLowerInvariant() &&
						x.Directory == directory
					);
			}
		}
	}
}
