/*
 * Action filter attribute that admits a request only when the base authenticated-user check
 * returns Yes and the ClaimsPrincipal holds one required permission. That permission is given
 * either as an identifier string or as a Permission type with a parameterless constructor.
 */
using System;
using System.Security.Claims;
using System.Security.Principal;
using System.Web;
using System.Web.Mvc;
using Pleasant.Authorization;
using Pleasant.Extensions;

namespace Pleasant.Web.Mvc.Attributes
{
	/// <summary>
	/// Authorizes only if the user has the specified permission
	/// </summary>
	public class PermissionAttribute : PermitAuthenticatedUsersAttribute
	{
		protected string RequiredPermissionIdentifier { get; private set; }

		public PermissionAttribute(string requiredPermissionIdentifier)
			: base()
		{
			// An empty string is rejected as well, and it also raises ArgumentNullException.
			if (string.IsNullOrEmpty(requiredPermissionIdentifier)) throw new ArgumentNullException("requiredPermissionIdentifier");

			RequiredPermissionIdentifier = requiredPermissionIdentifier;
		}

		public PermissionAttribute(Type permissionType)
			: base()
		{
			if (permissionType == null) throw new ArgumentNullException("permissionType");

			if (!typeof(Permission).IsAssignableFrom(permissionType))
				throw new ArgumentException("Must be derived from Prisavo.Authorization.Permission", "permissionType");

			if (permissionType.GetConstructor(new Type[] { }) == null)
				throw new ArgumentException("Must have a default constructor.", "permissionType");

			// The type is instantiated once, at construction, just to read its Identifier.
			RequiredPermissionIdentifier = ((Permission)Activator.CreateInstance(permissionType)).Identifier;
		}

		protected override AuthorizeUser IsAuthorized(IPrincipal user)
		{
			var baseResult = base.IsAuthorized(user);
			// Any non-Yes result from the base check is returned unchanged, before the claims
			// check runs.
			if (baseResult != AuthorizeUser.Yes) return baseResult;

			var cp = user as ClaimsPrincipal;
			if (cp == null) return AuthorizeUser.NotAuthenticated;

			if (!cp.HasPermission(RequiredPermissionIdentifier)) return AuthorizeUser.NotAuthorized;

			return baseResult;
		}
	}
}
