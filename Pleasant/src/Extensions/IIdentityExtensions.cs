using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;

using Pleasant.Authorization;


namespace Pleasant.Extensions
{
	/// <summary>
	/// Extension methods for the <see cref="IIdentity"/> interface.
	/// </summary>
	public static class IIdentityExtensions
	{
		#region Claim getters

		/// <summary>
		/// Serves as an extension method to <see cref="IIdentity"/>
		/// types using <see cref="ClaimsIdentity.HasClaim(String, String)"/>.
		/// </summary>
		/// <param name="identity">The <see cref="IIdentity"/> on which method was called.</param>
		/// <param name="type">The type of the claim for which to find a match.</param>
		/// <param name="value">The value of the claim for which to find a match.</param>
		/// <returns><c>true</c> if the identity has a matching claim; <c>false</c> otherwise.</returns>
		public static bool HasClaim(this IIdentity identity, string type, string value)
		{
			// A null identity throws, but an identity that is not a ClaimsIdentity yields false
			// instead of failing.
			if (identity == null) throw new ArgumentNullException(nameof(identity));
			var claimsIdentity = identity as ClaimsIdentity;
			return claimsIdentity != null && claimsIdentity.HasClaim(type, value);
		}

		/// <summary>
		/// Serves as a general extension method to <see cref="IIdentity"/>
		/// types using <see cref="ClaimsIdentity.HasClaim(Predicate&lt;Claim&gt;)"/>.
		/// </summary>
		/// <param name="identity">The <see cref="IIdentity"/> on which method was called.</param>
		/// <param name="match">A delegate that returns <c>true</c> if a claim matches your conditions; otherwise <c>false</c>.</param>
		/// <returns><c>true</c> if the identity has a matching claim; <c>false</c> otherwise.</returns>
		public static bool HasClaim(this IIdentity identity, Predicate<Claim> match)
		{
			// Same rule as the type and value overload: null throws, a non-claims identity yields
			// false.
			if (identity == null) throw new ArgumentNullException(nameof(identity));
			var claimsIdentity = identity as ClaimsIdentity;
			return claimsIdentity != null && claimsIdentity.HasClaim(match);
		}

		/// <summary>
		/// Serves as an extension method to <see cref="IIdentity"/>
		/// types using <see cref="ClaimsIdentity.FindAll(string)"/>.
		/// </summary>
		/// <param name="identity">The <see cref="IIdentity"/> on which method was called.</param>
		/// <param name="claimType">The type of the claim of interest.</param>
		/// <returns>Attached claims of the specified type.</returns>
		public static IEnumerable<Claim> FindAllClaims(this IIdentity identity, string claimType)
		{
			// A non-claims identity gives an empty sequence, never null, so callers can enumerate
			// the result directly.
			if (identity == null) throw new ArgumentNullException(nameof(identity));
			var claimsIdentity = identity as ClaimsIdentity;
			return claimsIdentity?.FindAll(claimType) ?? Enumerable.Empty<Claim>();
		}

		/// <summary>
		/// Serves as an extension method to <see cref="IIdentity"/>
		/// types using <see cref="ClaimsIdentity.FindAll(Predicate&lt;Claim&gt;)"/>.
		/// </summary>
		/// <param name="identity">The <see cref="IIdentity"/> on which method was called.</param>
		/// <param name="match">A delegate that returns <c>true</c> if a claim matches your conditions; otherwise <c>false</c>.</param>
		/// <returns>An System.Collections.Generic.IEnumerable&lt;Claim&gt; corresponding to the type.</returns>
		public static IEnumerable<Claim> FindAllClaims(this IIdentity identity, Predicate<Claim> match)
		{
			// A non-claims identity gives an empty sequence rather than null.
			if (identity == null) throw new ArgumentNullException(nameof(identity));
			var claimsIdentity = identity as ClaimsIdentity;
			return claimsIdentity?.FindAll(match) ?? Enumerable.Empty<Claim>();
		}

		/// <summary>
		/// Serves as an extension method to <see cref="IIdentity"/>
		/// types using <see cref="ClaimsIdentity.FindFirst(string)"/>.
		/// </summary>
		/// <param name="identity">The <see cref="IIdentity"/> on which method was called.</param>
		/// <param name="claimType">The type of the claim of interest.</param>
		/// <returns>First match found or <c>null</c> if no matches were found.</returns>
		public static Claim FindFirstClaim(this IIdentity identity, string claimType)
		{
			// Null comes back both for a non-claims identity and for no match, and callers cannot
			// tell these apart.
			if (identity == null) throw new ArgumentNullException(nameof(identity));
			var claimsIdentity = identity as ClaimsIdentity;
			return claimsIdentity?.FindFirst(claimType);
		}

		/// <summary>
		/// Serves as an extension method to <see cref="IIdentity"/>
		/// types using <see cref="ClaimsIdentity.FindFirst(Predicate&lt;Claim/&gt;)"/>.
		/// </summary>
		/// <param name="identity">The <see cref="IIdentity"/> on which method was called.</param>
		/// <param name="match">A delegate that returns <c>true</c> if a claim matches your conditions; otherwise <c>false</c>.</param>
		/// <returns>First match found or <c>null</c> if no matches were found.</returns>
		public static Claim FindFirstClaim(this IIdentity identity, Predicate<Claim> match)
		{
			// Null comes back both for a non-claims identity and for no match.
			if (identity == null) throw new ArgumentNullException(nameof(identity));
			var claimsIdentity = identity as ClaimsIdentity;
			return claimsIdentity?.FindFirst(match);
		}

		/// <summary>
		/// Serves as an extension method to <see cref="IIdentity"/>
		/// types using <see cref="ClaimsIdentity.FindFirst(string)"/>.
		/// </summary>
		/// <param name="identity">The <see cref="IIdentity"/> on which method was called.</param>
		/// <param name="claimType">The type of the claim of interest.</param>
		/// <returns>First match found or <c>null</c> if no matches were found.</returns>
		public static string FindFirstClaimValue(this IIdentity identity, string claimType)
		{
			// Null comes back for a non-claims identity, for a missing claim, and for a claim
			// whose value is null.
			if (identity == null) throw new ArgumentNullException(nameof(identity));
			var claimsIdentity = identity as ClaimsIdentity;
			if (claimsIdentity == null)
				return null;
			var claim = claimsIdentity.FindFirst(claimType);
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
		/// <param name="identity">The <see cref="IIdentity"/> on which method was called.</param>
		/// <param name="permission">The <see cref="Permission"/> to check for</param>
		/// <returns>
		/// <c>true</c> if this instance has permission; otherwise, <c>false</c>.
		/// </returns>
		public static bool HasPermission(this IIdentity identity, Permission permission)
		{
			// Both arguments are checked before the cast, so a null permission throws even for a
			// non-claims identity.
			if (identity == null) throw new ArgumentNullException(nameof(identity));
			if (permission == null) throw new ArgumentNullException(nameof(permission));
			var claimsIdentity = identity as ClaimsIdentity;
			// Delegates to the string overload, so an empty Identifier throws
			// ArgumentNullException there.
			return claimsIdentity != null && HasPermission(claimsIdentity, permission.Identifier);
		}

		/// <summary>
		/// Determines whether this subject has the specified
		/// permissions through role inheritance, direct permission,
		/// by being assigned one of the child roles of the parent role
		/// the the specified permission is assigned to, or assigned any
		/// parent roles.
		/// </summary>
		/// <param name="identity">The <see cref="IIdentity"/> on which method was called.</param>
		/// <param name="permissionIdentifier">The identifier of the <see cref="Permission"/> to check for</param>
		/// <returns>
		/// <c>true</c> if this instance has permission; otherwise, <c>false</c>.
		/// </returns>
		public static bool HasPermission(this IIdentity identity, string permissionIdentifier)
		{
			if (identity == null) throw new ArgumentNullException(nameof(identity));
			// An empty identifier also throws ArgumentNullException, not ArgumentException.
			if (string.IsNullOrEmpty(permissionIdentifier)) throw new ArgumentNullException(nameof(permissionIdentifier));

			var claimsIdentity = identity as ClaimsIdentity;
			// The check is an exact match on a single permission claim type and value; it walks no
			// role hierarchy, whatever the summary says.
			return claimsIdentity != null && 
				claimsIdentity.HasClaim("http://schemas.priretia.com/ws/2014/12/identity/claims/permission", permissionIdentifier);
		}
		#endregion

		/// <summary>
		/// A principal for this identity alone.
		/// </summary>
		public static ClaimsPrincipal ToPrincipal(this IIdentity identity) => new ClaimsPrincipal(identity);
	}
}
