/*
 * Declares start and stop for the multi-tenant proxy server.
 */
namespace BelriZo.MultiTenantDemo
{
    public interface IMultiTenantProxyServer
    {
        void Start();
        void Stop();
    }
}
