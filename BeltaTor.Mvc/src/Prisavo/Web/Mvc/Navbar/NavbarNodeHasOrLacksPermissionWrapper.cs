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
	/// Represents a node that's wrapped by a filter that only includes the node if the current user has any or all of one set of permissions and lacks any or all of another.
	/// </summary>
	public class NavbarNodeHasOrLacksPermissionWrapper : NavbarNodeWrapper
	{
		private readonly bool _hasAny;
		private readonly bool _lacksAny;
		private readonly IEnumerable<Permission> _permissionsToHave;
		private readonly IEnumerable<Permission> _permissionsToLack;

		/// <summary>
		/// Both sequences are stored by reference and read at render time, so the caller must not
		/// change them afterwards.
		/// </summary>
		public NavbarNodeHasOrLacksPermissionWrapper(INavbarNode innerNode, bool hasAny, IEnumerable<Permission> permissionsToHave, bool lacksAny, IEnumerable<Permission> permissionsToLack)
			: base(innerNode)
		{
			// Null lists fail at construction; empty lists are accepted.
			if (permissionsToHave == null) throw new ArgumentNullException("permissionsToHave");
			if (permissionsToLack == null) throw new ArgumentNullException("permissionsToLack");

			_hasAny = hasAny;
			_lacksAny = lacksAny;
			_permissionsToHave = permissionsToHave;
			_permissionsToLack = permissionsToLack;
		}
	}
}
