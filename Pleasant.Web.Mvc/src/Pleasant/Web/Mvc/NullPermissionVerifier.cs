/*
 * Answers every permission query with false, whatever the principal or identifier; neither
 * argument is ever looked at.
 */
using System.Security.Principal;
using System.Web.Mvc;

namespace Pleasant.Web.Mvc
{
    /// <summary>
    /// Denies every permission.
    /// </summary>
    internal class NullPermissionVerifier : IPermissionVerifier
    {
        public bool HasPermission(IPrincipal principal, string permissionIdentifier)
        {
            return false;
        }
    }
}
