using System.Web.Mvc;
using System.Web.Routing;
using Pleasant.Web.Mvc.Config;

namespace BelriZo.Website
{
    /// <summary>
    /// The site's MVC routes, after its attribute routes and Web API routes: the areas (Admin, WebClient), then
    /// "{controller}/{action}/{id}", whose start page is the signed-in user's account.
    /// </summary>
    public class RouteConfig : IRouteConfigProvider
    {
        public void RegisterRoutes(RouteCollection routes)
        {
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");

            AreaRegistration.RegisterAllAreas();

            routes.MapRoute(
                "Default",
                "{controller}/{action}/{id}",
                new { controller = "Account", action = "Index", id = UrlParameter.Optional },
                new[] { "BelriZo.Website.Controllers", "BeltaTor.Mvc.Controllers.Account" });
        }
    }
}
