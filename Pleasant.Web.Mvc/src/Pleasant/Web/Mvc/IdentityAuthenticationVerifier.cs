using System.Security.Principal;

namespace Pleasant.Web.Mvc
{
    /// <summary>
    /// Counts a principal as signed in when its identity says it is authenticated.
    /// </summary>
    internal class IdentityAuthenticationVerifier : IAuthenticationVerifier
    {
        public bool IsAuthenticated(IPrincipal principal)
        {
            return principal != null && principal.Identity != null && principal.Identity.IsAuthenticated;
        }
    }
}
