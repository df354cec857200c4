using System;
using System.Security.Claims;
using System.Security.Principal;

namespace Pleasant.Extensions
{
	/// <summary>
	/// IIdentity extension methods.
	/// </summary>
	public static class IdentityExtensions
	{
		/// <summary>
		/// Gets the name of the user.
		/// </summary>
		/// <returns>
		/// The name of the user.
		/// </returns>
		/// <param name="identity">The identity of the user whose name needs to be retrieved.</param>
		public static String GetUserName(this IIdentity identity)
		{
			// A null identity throws, while a non-claims identity only gives null.
			if(identity == null)
				throw new ArgumentNullException("identity");

			ClaimsIdentity ci = identity as ClaimsIdentity;

			// Only claims identities are read. Any other IIdentity gives null, not its Name.
			if(ci != null)
				return ci.FindFirstClaimValue(ClaimTypes.Name);

			return null;
		}

		/// <summary>
		/// Gets the identifier of the user.
		/// </summary>
		/// <returns>
		/// The identifier of the user.
		/// </returns>
		/// <param name="identity">The identity of the user whose identifier needs to be retrieved.</param>
		public static Guid? GetUserId(this IIdentity identity)
		{
			if(identity == null)
				throw new ArgumentNullException("identity");

			ClaimsIdentity ci = identity as ClaimsIdentity;

			// Null for a non-claims identity, the same as for a missing or malformed id claim.
			if(ci == null)
				return null;

			Guid s;

			string value = ci.FindFirstClaimValue(ClaimTypes.NameIdentifier);

			// A missing claim or a value that isn't a GUID gives null instead of throwing.
			return Guid.TryParse(value, out s) ? s : default(Guid?);
		}
	}
}
