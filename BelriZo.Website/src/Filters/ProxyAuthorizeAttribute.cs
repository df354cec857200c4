using System.Web.Mvc;
using System.Web.Routing;

namespace BelriZo.Website.Filters
{
    /// <summary>
    /// The proxy portal's pages need a signed-in user; anyone else is sent to the portal's own sign-in page, which
    /// brings them back to the page asked for.
    /// </summary>
    public class ProxyAuthorizeAttribute : AuthorizeAttribute
    {
        protected override void HandleUnauthorizedRequest(AuthorizationContext filterContext)
        {
            filterContext.Result = new RedirectToRouteResult(new RouteValueDictionary
            {
                { "area", "" },
                { "controller", "ProxyPortalAuth" },
                { "action", "ProxySignIn" },
                { "returnUrl", filterContext.HttpContext.Request.RawUrl }
            });
        }
    }
}
