/*
 * A wrapper that shows its node only when the request's user has an identity and the registered
 * IAuthenticationVerifier accepts it; it is the exact opposite of the anonymous wrapper.
 */
using System.Web;
using System.Web.Mvc;

namespace Pleasant.Web.Mvc.Navbar
{
    public class NavbarNodeUserAuthenticatedWrapper : NavbarNodeWrapper
    {
        #region Constructors (1)

        public NavbarNodeUserAuthenticatedWrapper(INavbarNode innerNode)
            : base(innerNode)
        {
        }

        #endregion Constructors

        #region Methods (1)

        // Protected Methods (1) 

        protected override bool CanRenderWrapper(HttpContext httpContext)
        {
            // The null checks come first, so the verifier is resolved only for requests with a
            // user and identity.
            return httpContext.User != null && httpContext.User.Identity != null &&
                   DependencyResolver.Current.GetService<IAuthenticationVerifier>().IsAuthenticated(
                       httpContext.User);
        }

        #endregion Methods
    }
}
