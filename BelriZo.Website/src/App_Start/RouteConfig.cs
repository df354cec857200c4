using System.Web.Mvc;
using System.Web.Routing;
using BelriZo.Website.App_Start;
using Pleasant.Web.Mvc.Config;

namespace BelriZo.Website
{
    /// <summary>
    /// The site's MVC routes, after its attribute routes and Web API routes: the areas (Admin, WebClient), the proxy
    /// portal's pages on the proxy domain's host (its sign-in leg, /Auth, and its delay page, /Delay), then
    /// "{controller}/{action}/{id}", whose start page is the client downloads page.
    /// </summary>
    public class RouteConfig : IRouteConfigProvider
    {
        public void RegisterRoutes(RouteCollection routes)
        {
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");

            AreaRegistration.RegisterAllAreas();

            routes.MapRoute(
                "ProxyPortal",
                "{action}",
                new { controller = "ProxyPortal", action = "Index" },
                new { host = new ProxyDomainConstraint() },
                new[] { "BelriZo.Website.Controllers" });

            routes.MapRoute(
                "Default",
                "{controller}/{action}/{id}",
                new { controller = "Download", action = "Index", id = UrlParameter.Optional },
                new[] { "BelriZo.Website.Controllers" });
        }
    }
}
