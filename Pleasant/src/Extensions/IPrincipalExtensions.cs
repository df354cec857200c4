using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;

using Pleasant.Authorization;


namespace Pleasant.Extensions
{
	/// <summary>
	/// Extension methods on <see cref="IPrincipal"/>
	/// types for the <see cref="Ptc"/> application.
	/// </summary>
	public static class IPrincipalExtensions
	{
		#region Claim getters

		/// <summary>
		/// Serves as an extension method to <see cref="ClaimsIdentity"/>
		/// types using <see cref="ClaimsIdentity.HasClaim(String, String)"/>.
		/// </summary>
		/// <param name="principal">The principal on which method was called.</param>
		/// <param name="type">The type of the claim for which to find a match.</param>
		/// <param name="value">The value of the claim for which to find a match.</param>
		/// <returns><c>true</c> if the identity has a matching claim; <c>false</c> otherwise.</returns>
		public static bool HasClaim(this IPrincipal principal, string type, string value)
		{
			// Only ClaimsPrincipal is searched, across all of its identities; any other principal
			// yields false.
			if (principal == null) throw new ArgumentNullException(nameof(principal));
			var claimsPrincipal = principal as ClaimsPrincipal;
			return claimsPrincipal != null && claimsPrincipal.HasClaim(type, value);
		}

		/// <summary>
		/// Serves as a general extension method to <see cref="ClaimsIdentity"/>
		/// types using <see cref="ClaimsIdentity.HasClaim(Predicate&lt;Claim&gt;)"/>.
		/// </summary>
		/// <param name="principal">The principal on which method was called.</param>
		/// <param name="match">A delegate that returns <c>true</c> if a claim matches your conditions; otherwise <c>false</c>.</param>
		/// <returns><c>true</c> if the identity has a matching claim; <c>false</c> otherwise.</returns>
		public static bool HasClaim(this IPrincipal principal, Predicate<Claim> match)
		{
			// Null throws; a principal that is not a ClaimsPrincipal yields false.
			if (principal == null) throw new ArgumentNullException(nameof(principal));
			var claimsPrincipal = principal as ClaimsPrincipal;
			return claimsPrincipal != null && claimsPrincipal.HasClaim(match);
		}

		/// <summary>
		/// Serves as an extension method to <see cref="ClaimsIdentity"/>
		/// types using <see cref="ClaimsIdentity.FindAll(string)"/>.
		/// </summary>
		/// <param name="principal">The principal on which method was called.</param>
		/// <param name="claimType">The type of the claim of interest.</param>
		/// <returns>Attached claims of the specified type.</returns>
		public static IEnumerable<Claim> FindAllClaims(this IPrincipal principal, string claimType)
		{
			// A non-claims principal gives an empty sequence, never null.
			if (principal == null) throw new ArgumentNullException(nameof(principal));
			var claimsPrincipal = principal as ClaimsPrincipal;
			return claimsPrincipal?.FindAll(claimType) ?? Enumerable.Empty<Claim>();
		}

		/// <summary>
		/// Serves as an extension method to <see cref="ClaimsIdentity"/>
		/// types using <see cref="ClaimsIdentity.FindAll(Predicate&lt;Claim&gt;)"/>.
		/// </summary>
		/// <param name="principal">The principal on which method was called.</param>
		/// <param name="match">A delegate that returns <c>true</c> if a claim matches your conditions; otherwise <c>false</c>.</param>
		/// <returns>An System.Collections.Generic.IEnumerable&lt;Claim&gt; corresponding to the type.</returns>
		public static IEnumerable<Claim> FindAllClaims(this IPrincipal principal, Predicate<Claim> match)
		{
			// A non-claims principal gives an empty sequence rather than null.
			if (principal == null) throw new ArgumentNullException(nameof(principal));
			var claimsPrincipal = principal as ClaimsPrincipal;
			return claimsPrincipal?.FindAll(match) ?? Enumerable.Empty<Claim>();
		}

		/// <summary>
		/// Serves as an extension method to <see cref="ClaimsIdentity"/>
		/// types using <see cref="ClaimsIdentity.FindFirst(string)"/>.
		/// </summary>
		/// <param name="principal">The principal on which method was called.</param>
		/// <param name="claimType">The type of the claim of interest.</param>
		/// <returns>First match found or <c>null</c> if no matches were found.</returns>
		public static Claim FindFirstClaim(this IPrincipal principal, string claimType)
		{ 
			// Null comes back both for a non-claims principal and for no match.
			if (principal == null) throw new ArgumentNullException(nameof(principal));
			var claimsPrincipal = principal as ClaimsPrincipal;
			return claimsPrincipal?.FindFirst(claimType);
		}

		/// <summary>
		/// Serves as an extension method to <see cref="ClaimsIdentity"/>
		/// types using <see cref="ClaimsIdentity.FindFirst(Predicate&lt;Claim/&gt;)"/>.
		/// </summary>
		/// <param name="principal">The principal on which method was called.</param>
		/// <param name="match">A delegate that returns <c>true</c> if a claim matches your conditions; otherwise <c>false</c>.</param>
		/// <returns>First match found or <c>null</c> if no matches were found.</returns>
		public static Claim FindFirstClaim(this IPrincipal principal, Predicate<Claim> match)
		{ 
			// Null comes back both for a non-claims principal and for no match.
			if (principal == null) throw new ArgumentNullException(nameof(principal));
			var claimsPrincipal = principal as ClaimsPrincipal;
			return claimsPrincipal?.FindFirst(match);
		}

		/// <summary>
		/// Serves as an extension method to <see cref="ClaimsIdentity"/>
		/// types using <see cref="ClaimsIdentity.FindFirst(string)"/>.
		/// </summary>
		/// <param name="principal">The principal on which method was called.</param>
		/// <param name="claimType">The type of the claim of interest.</param>
		/// <returns>First match found or <c>null</c> if no matches were found.</returns>
		public static string FindFirstClaimValue(this IPrincipal principal, string claimType)
		{ 
			// Null comes back for a non-claims principal, for a missing claim, or for a null claim
			// value.
			if (principal == null) throw new ArgumentNullException(nameof(principal));
			var claimsPrincipal = principal as ClaimsPrincipal;
			if (claimsPrincipal == null)
				return null;
			var claim = claimsPrincipal.FindFirst(claimType);
			return claim?.Value;
		}
		#endregion

		#region HasPermission

		/// <summary>
		/// Determines whether this subject has the specified
		/// permissions through role inheritance, direct permission,
		/// by being assigned one of the child roles of the parent role
		/// the the specified permission is assigned to, or assigned any
		/// parent roles.
		/// </summary>
		/// <param name="principal">The principal on which method was called.</param>
		/// <param name="permission">The <see cref="Permission"/> to check for</param>
		/// <returns>
		/// <c>true</c> if this instance has permission; otherwise, <c>false</c>.
		/// </returns>
		public static bool HasPermission(this IPrincipal principal, Permission permission)
		{
			// Both arguments are checked before the cast, so a null permission throws even for a
			// non-claims principal.
			if (principal == null) throw new ArgumentNullException(nameof(principal));
			if (permission == null) throw new ArgumentNullException(nameof(permission));
			var claimsPrincipal = principal as ClaimsPrincipal;
			// Delegates to the string overload, so an empty Identifier throws there.
			return claimsPrincipal != null && HasPermission(claimsPrincipal, permission.Identifier);
		}

		/// <summary>
		/// Determines whether this subject has the specified
		/// permissions through role inheritance, direct permission,
		/// by being assigned one of the child roles of the parent role
		/// the the specified permission is assigned to, or assigned any
		/// parent roles.
		/// </summary>
		/// <param name="principal">The principal on which method was called.</param>
		/// <param name="permissionIdentifier">The identifier of the <see cref="Permission"/> to check for</param>
		/// <returns>
		/// <c>true</c> if this instance has permission; otherwise, <c>false</c>.
		/// </returns>
		public static bool HasPermission(this IPrincipal principal, string permissionIdentifier)
		{
			if (principal == null) throw new ArgumentNullException(nameof(principal));
			// An empty identifier throws ArgumentNullException as well as a null one.
			if (string.IsNullOrEmpty(permissionIdentifier)) throw new ArgumentNullException(nameof(permissionIdentifier));

			var claimsPrincipal = principal as ClaimsPrincipal;
			// Exact match on the permission claim type and value over every identity of the
			// principal.
			return claimsPrincipal != null && 
				claimsPrincipal.HasClaim("http://schemas.priretia.com/ws/2014/12/identity/claims/permission", permissionIdentifier);
		}
		#endregion
	}
}
