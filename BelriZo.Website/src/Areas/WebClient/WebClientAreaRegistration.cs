/*
 * Registers the WebClient area with one route, WebClient/{controller}/{action}/{id}. The action
 * defaults to Index and the id is optional, so "WebClient/X" runs action Index of controller X.
 */
using System.Web.Mvc;

namespace BelriZo.Website.Areas.WebClient
{
    public class WebClientAreaRegistration : AreaRegistration
    {
        public override string AreaName
        {
            get
            {
                return "WebClient";
            }
        }

        public override void RegisterArea(AreaRegistrationContext context)
        {
            context.MapRoute(
                "WebClient_default",
                "WebClient/{controller}/{action}/{id}",
                new { action = "Index", id = UrlParameter.Optional }
            );
        }
    }
}
