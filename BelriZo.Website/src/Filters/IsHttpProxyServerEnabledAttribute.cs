/*
 * Sends users to the proxy page when the HTTP proxy is not running. It does so by replacing the
 * action's result with a redirect after the action has executed. The empty Area leaves any area
 * the request was in.
 */
using BelriZo.Proxy.Startup;
using Pleasant.DependencyInjection;
using System;
using System.Web;
using System.Web.Mvc;

namespace BelriZo.Website.Filters
{
    public class IsHttpProxyServerEnabledAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuted(ActionExecutedContext filterContext)
        {
            // Reads the live status from the proxy server host on each request, so starting or
            // stopping the proxy takes effect on the next request.
            var config = Service.Get<IProxyServerHost>().ProxyServices.ProxyConfiguration;
            if (config.HttpStatus != ProxyStatus.Running)
            {
                // redirect to index if disabled
                filterContext.Result = new RedirectToRouteResult(new System.Web.Routing.RouteValueDictionary { { "Area", "" },{ "Controller", "Proxy" },{ "Action", "Index" }});
            }   
        }
    }
}
