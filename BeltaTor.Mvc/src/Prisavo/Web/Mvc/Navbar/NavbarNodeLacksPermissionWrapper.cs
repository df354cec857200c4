using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
using System.Web;
using Pleasant.Authorization;
using Pleasant.Extensions;

namespace Prisavo.Web.Mvc.Navbar
{
	/// <summary>
	/// Represents a node that's wrapped by a filter that only includes the node if the current user lacks any or all of the specified permissions.
	/// </summary>
	public class NavbarNodeLacksPermissionWrapper : NavbarNodeWrapper
	{
		private readonly bool _lacksAny;
		private readonly IEnumerable<Permission> _permissions;

		public NavbarNodeLacksPermissionWrapper(INavbarNode innerNode, bool lacksAny, IEnumerable<Permission> permissions)
			: base(innerNode)
		{
			if (permissions == null) throw new ArgumentNullException("permissions");

			_lacksAny = lacksAny;
			_permissions = permissions;
		}

		protected override bool CanRenderWrapper(HttpContext httpContext)
		{
			var user = httpContext.User;
			// With no permissions, Any is false and All is true, so an empty list hides the node
			// when lacksAny is set and shows it otherwise.
			return _lacksAny
				? _permissions.Any(m => !user.HasPermission(m))
				: _permissions.All(m => !user.HasPermission(m));
		}
	}
}
