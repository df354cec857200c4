/*
 * Wraps the standard ProxyDomainFilter and tags intercepted requests with their tenant host. When
 * the base filter intercepts a session and its x-overrideHost value starts with the server
 * address, the host for the session's local port is written into the tenant header. The OWIN
 * middleware reads that header to set the ambient host.
 */
using Fiddler;
using BelriZo.Proxy;
using BelriZo.Proxy.RequestFiltering;

namespace BelriZo.MultiTenantDemo
{
    public class MultiTenantProxyDomainFilter : IProxyDomainFilter
    {
        /// <summary>
        /// Must match the header name that MultiTenantOwinMiddleware reads for proxy-domain
        /// requests.
        /// </summary>
        public const string MultiTenantHostHeader = "X-MultiTenantHost";
        private readonly IProxyServicesLookup _proxyServicesLookup;

        private readonly IHostnameAuthority _hostnameAuthority;
        private readonly ProxyDomainFilter _proxyDomainFilter;

        public MultiTenantProxyDomainFilter(IProxyServicesLookup proxyServicesLookup, IHostnameAuthority hostnameAuthority, IProxyDomainProvider proxyDomainProvider)
        {
            _proxyServicesLookup = proxyServicesLookup;
            _hostnameAuthority = hostnameAuthority;
            _proxyDomainFilter = new ProxyDomainFilter(proxyDomainProvider, hostnameAuthority);
        }

        public bool InterceptRequest(Session session)
        {
            bool intercepted = _proxyDomainFilter.InterceptRequest(session);
            // Only requests routed to this server are tagged, because only those reach the
            // middleware that reads the header.
            if(intercepted && session["x-overrideHost"].StartsWith(_hostnameAuthority.GetServerAddress()))
            {
                int port = session.oRequest.pipeClient.LocalPort;
                string host = _proxyServicesLookup.GetHost(port);
                session.oRequest.headers[MultiTenantHostHeader] = host;
            }
            return intercepted;
        }
    }
}
