using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Security.Principal;
using System.Web;
using Pleasant.Authorization;
using Pleasant.Extensions;

namespace Prisavo.Web.Mvc.Navbar
{
	/// <summary>
	/// Represents a node that's wrapped by a filter that only includes the node if the current user has any or all of the specified permissions.
	/// </summary>
	public class NavbarNodePermissionWrapper : NavbarNodeWrapper
	{
		private readonly bool _hasAny;
		private readonly IEnumerable<Permission> _permissions;

		/// <summary>
		/// The permission list is stored by reference; hasAny picks whether one match or every
		/// match is required.
		/// </summary>
		public NavbarNodePermissionWrapper(INavbarNode innerNode, bool hasAny, IEnumerable<Permission> permissions)
			: base(innerNode)
		{
			// A null list fails here; an empty list is accepted.
			if (permissions == null) throw new ArgumentNullException("permissions");

			_hasAny = hasAny;
			_permissions = permissions;
		}
	}
}
