/*
 * A disposable per-host proxy that is opened for a host and exposes its services, proxy port and
 * SSH port.
 */
using System;
using BelriZo.Proxy.Startup;

namespace BelriZo.MultiTenantDemo
{
    public interface IPortProxy : IDisposable
    {
        IProxyServices ProxyServices { get; }
        int Port { get; }
        int SshPort { get; }
        bool Open(string host);
        void Close();
    }
}
