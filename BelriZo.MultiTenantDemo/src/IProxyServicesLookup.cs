/*
 * Starts and stops tenant proxies, and resolves proxy services by host or port and a host by port.
 */
using BelriZo.Proxy.Startup;

namespace BelriZo.MultiTenantDemo
{
    public interface IProxyServicesLookup
    {
        void Start();
        void Stop();

        IProxyServices this[string host] { get; }

        IProxyServices this[int port] { get; }

        string GetHost(int port);
    }
}
