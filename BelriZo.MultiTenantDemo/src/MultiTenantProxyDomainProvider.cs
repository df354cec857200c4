/*
 * Supplies a fixed proxy domain, the same one MultiTenantOwinMiddleware checks for. Update has no
 * effect.
 */
using BelriZo.Proxy.RequestFiltering;

namespace BelriZo.MultiTenantDemo
{
    public class MultiTenantProxyDomainProvider : IProxyDomainProvider
    {
        public void Update()
        {
        }

        public string ProxyDomain
        {
            get { return "proxy.net"; }
        }
    }
}
