/*
 * Runs after an action and, when the proxy server's HTTP status is anything but Running, replaces
 * the action's result with a redirect to Index on the Proxy controller in the root area. The
 * action itself has already executed by then.
 */
using System.Web.Mvc;
using Pleasant.DependencyInjection;
using BelriZo.Proxy.Startup;

namespace BelriZo.Website.Filters
{
    public class IsProxyServerEnabledAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuted(ActionExecutedContext filterContext)
        {
            var proxyConfig = Service.Get<IProxyServerHost>().ProxyServices.ProxyConfiguration;
            if (proxyConfig.HttpStatus != ProxyStatus.Running)
            {
                // Redirect user to Main area; skipping remaining processing
                filterContext.Result = new RedirectToRouteResult(new System.Web.Routing.RouteValueDictionary()
                {
                    { "Area", "" },
                    { "Controller", "Proxy" },
                    { "Action", "Index" }
                });
            }
        }
    }
}
