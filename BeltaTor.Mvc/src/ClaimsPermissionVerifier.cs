/*
 * Adapts the principal's HasPermission extension to IPermissionVerifier, passing the permission
 * identifier through unchanged.
 */
using Pleasant.Extensions;
using Pleasant.Web.Mvc;
using System.Security.Principal;

namespace BeltaTor.Mvc
{
    internal class ClaimsPermissionVerifier : IPermissionVerifier
    {
        public bool HasPermission(System.Security.Principal.IPrincipal principal, string permissionIdentifier)
        {
            return principal.HasPermission(permissionIdentifier);
        }
    }
}
