/*
 * Route constraint that accepts a request only when its URL host equals the proxy domain, which it
 * gets from IProxyDomainProvider through the service locator on every match.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.Http;
using Pleasant.DependencyInjection;
using BelriZo.Proxy.RequestFiltering;

namespace BelriZo.Website.App_Start
{
    public class ProxyDomainConstraint : IRouteConstraint
    {
        public bool Match(HttpContextBase httpContext, Route route, string parameterName, RouteValueDictionary values,
                          RouteDirection routeDirection)
        {
            var provider = Service.Get<IProxyDomainProvider>();
            var proxyDomain = provider.ProxyDomain;

            // Plain ordinal string equality: the host and the configured domain must match
            // exactly, letter case included.
            if (httpContext.Request.Url.Host == proxyDomain)
            {
                return true;
            }

            return false;
        }
    }
    
}
