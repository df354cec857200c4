/*
 * Tracks open per-host proxies, finds them by host, proxy port or SSH port, opens and closes them,
 * and lists the proxy ports in use.
 */
using System.Collections.Generic;
using BelriZo.Proxy.Startup;

namespace BelriZo.MultiTenantDemo
{
    public interface IPortProxyScopeManager
    {
        IPortProxy this[string host] { get; }
        IPortProxy this[int port] { get; }

        IPortProxy GetSshPortProxy(int port);

        void OpenProxy(string host, IProxyConfiguration proxyConfig);
        void CloseProxy(int port);

        string GetHost(int port);

        string GetHostSsh(int port);

        IList<int> GetPortsInUse();

        void CloseAllProxies();
    }
}
