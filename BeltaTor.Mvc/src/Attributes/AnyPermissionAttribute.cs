/*
 * Action filter attribute that lets a request through only if two checks pass. First, the base
 * authenticated-user check must pass. Second, the principal, as a ClaimsPrincipal, must hold at
 * least one permission from a list of identifiers given either as strings or as permission types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
using System.Web;
using System.Web.Mvc;
using Pleasant.Authorization;
using Pleasant.Extensions;
using Pleasant.Web.Mvc.Attributes;

namespace BeltaTor.Mvc.Attributes
{
	/// <summary>
	/// Authorizes only if the user has any of the specified permissions
	/// </summary>
	public class AnyPermissionAttribute : PermitAuthenticatedUsersAttribute // cannot inherit from PermissionAttribute due to the constructor inits ...
	{
		protected IEnumerable<string> RequiredPermissionIdentifiers { get; private set; }

		public AnyPermissionAttribute(params string[] requiredPermissionIdentifiers)
			: base()
		{
			if (requiredPermissionIdentifiers == null) throw new ArgumentNullException("requiredPermissionIdentifiers");

			RequiredPermissionIdentifiers = requiredPermissionIdentifiers;
		}

		public AnyPermissionAttribute(params Type[] permissionTypes)
			: base()
		{
			if (permissionTypes == null) throw new ArgumentNullException("permissionTypes");

			// Checked first so that the cast to Permission below cannot fail.
			if (!permissionTypes.All(x => typeof(Permission).IsAssignableFrom(x)))
				throw new ArgumentException("Must be derived from Prisavo.Authorization.Permission", "permissionTypes");

			if (permissionTypes.Any(x => x.GetConstructor(new Type[] { }) == null))
				throw new ArgumentException("Must have a default constructor.", "permissionTypes");

			// Each type is instantiated once, here, only to read its Identifier; ToList fixes the
			// result so later checks don't run the Select and create instances again.
			RequiredPermissionIdentifiers = permissionTypes.Select(x => ((Permission)Activator.CreateInstance(x)).Identifier).ToList();
		}

		protected override AuthorizeUser IsAuthorized(IPrincipal user)
		{
			var baseResult = base.IsAuthorized(user);
			if (baseResult != AuthorizeUser.Yes) return baseResult;

			// A principal that is not a ClaimsPrincipal is reported as NotAuthenticated rather
			// than NotAuthorized.
			var cp = user as ClaimsPrincipal;
			if (cp == null) return AuthorizeUser.NotAuthenticated;

			// With an empty identifier list Any is false, so every authenticated user gets
			// NotAuthorized.
			if (!RequiredPermissionIdentifiers.Any(x => cp.HasPermission(x))) return AuthorizeUser.NotAuthorized;

			return baseResult;
		}
	}
}
