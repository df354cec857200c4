/*
 * A wrapper that shows its node only when the request has no user, no identity, or a user the
 * registered IAuthenticationVerifier does not accept as authenticated.
 */
using System.Web;
using System.Web.Mvc;

namespace Pleasant.Web.Mvc.Navbar
{
    public class NavbarNodeUserAnonymousWrapper : NavbarNodeWrapper
    {
        #region Constructors (1)

        public NavbarNodeUserAnonymousWrapper(INavbarNode innerNode)
            : base(innerNode)
        {
        }

        #endregion Constructors

        #region Methods (1)

        // Protected Methods (1) 

        protected override bool CanRenderWrapper(HttpContext httpContext)
        {
            // Short-circuit order means the verifier is resolved only when a user with an identity
            // exists.
            return httpContext.User == null || httpContext.User.Identity == null ||
                   !DependencyResolver.Current.GetService<IAuthenticationVerifier>().IsAuthenticated(
                       httpContext.User);
        }

        #endregion Methods
    }
}
