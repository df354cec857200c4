/*
 * Builds a ProxyServices instance from minimal parts: null dependencies, port -1 and the no-op
 * database engine service. Only the given SSH and HTTP statuses are carried through.
 */
using BelriZo.Proxy.Certificates;
using BelriZo.Proxy.DelayMode;
using BelriZo.Proxy.RequestFiltering;
using BelriZo.Proxy.Ssh;
using BelriZo.Proxy.Startup;
using BelriZo.Proxy.Rdp;
using BelriZo.Proxy.MsSql;

namespace BelriZo.Proxy.MultiTenantDemo
{
    public class NullServicesFactory : INullServicesFactory
    {
        public IProxyServices GetNullServices(ProxyStatus sshStatus, ProxyStatus httpStatus)
        {
            // The arguments are positional, so the bare nulls depend on the parameter order of
            // ProxyServices' constructor.
            var services = new ProxyServices(
                new ProxyMessagingService(null, null, null),
                new ProxyConfiguration{Port = -1, SshStatus = sshStatus, HttpStatus = httpStatus},
                new RootCertificateStore(null),
                new DelayTimer(),
                new ProxyDomainProvider(null),
                null,
                new NullDatabaseEngineService(),
                null,
                new ProxySshConfiguration(),
                new ProxyRdpConfiguration(),
                new ProxyMsSqlConfiguration());
            return services;
        }
    }
}
