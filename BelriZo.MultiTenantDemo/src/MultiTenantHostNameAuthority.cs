/*
 * Resolves host names for proxy sessions per tenant, while leaving domain and server address to
 * the standard HostnameAuthority. A session's host name is looked up from the local port it
 * arrived on. GetDomain and GetServerAddress delegate to the wrapped authority.
 */
using Fiddler;
using BelriZo.Configuration;
using BelriZo.Proxy;
using BelriZo.Proxy.RequestFiltering;

namespace BelriZo.MultiTenantDemo
{
    public class MultiTenantHostNameAuthority : IHostnameAuthority
    {
        private readonly IProxyServicesLookup _proxyServicesLookup;
        private readonly HostnameAuthority _hostnameAuthority;

        public MultiTenantHostNameAuthority(IProxyServicesLookup proxyServicesLookup, IHostNameConfigurationWrapper hostNameConfigurationWrapper
            , IPrimaryPortProvider primaryPortProvider)
        {
            _proxyServicesLookup = proxyServicesLookup;
            _hostnameAuthority = new HostnameAuthority(hostNameConfigurationWrapper, primaryPortProvider);
        }

        public string GetHostName(Session session)
        {
            // The port the client connected to is what ties a session to a tenant, so it is used
            // instead of the request's own host header.
            int port = session.oRequest.pipeClient.LocalPort;
            return _proxyServicesLookup.GetHost(port);
        }

        public string GetDomain()
        {
            return _hostnameAuthority.GetDomain();
        }

        public string GetServerAddress()
        {
            return _hostnameAuthority.GetServerAddress();
        }
    }
}
