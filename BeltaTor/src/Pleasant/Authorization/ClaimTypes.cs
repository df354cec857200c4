#region usings

using System.Security.Claims;

using Pleasant.Core;

#endregion

namespace Pleasant.Authorization
{
	/// <summary>That type that defines the custom claims supported by the Registry authorization system.</summary>
	public static class ClaimTypes
	{
	    /// <summary>
	    /// Claim type URI used for permission claims; changing it breaks claims already issued.
	    /// </summary>
	    public const string Permission = "http://schemas.priretia.com/ws/2014/12/identity/claims/permission";
	}
}
