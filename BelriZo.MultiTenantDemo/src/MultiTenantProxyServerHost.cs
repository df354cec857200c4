/*
 * Builds and runs the multi-tenant proxy stack behind IProxyServerHost. Initialize must run first:
 * it sets the domain provider and fetches the proxy services lookup that Start and ProxyServices
 * depend on. Start wires the port-routing request handler, the certificate authority info, the
 * certificate store and maker, and the proxy engine service into a MultiTenantProxyServer, then
 * starts it. Stop needs a prior Start, because the server is created there.
 */
using Fiddler;
using BelriZo.Business;
using BelriZo.MultiTenantDemo.Data;
using BelriZo.Proxy;
using BelriZo.Proxy.Certificates;
using BelriZo.Proxy.RequestFiltering;
using BelriZo.Proxy.Startup;
using MelveTec;
using Pleasant.DependencyInjection;

namespace BelriZo.MultiTenantDemo
{
    public class MultiTenantProxyServerHost : IProxyServerHost
    {
        private IProxyDomainProvider _proxyDomainProvider;
        private IMultiTenantProxyServer _multiTenantProxyServer;

        public IProxyServicesLookup ProxyServicesLookup { get; private set; }

        /// <summary>
        /// Resolved on every access from the current tenant key, so the result follows the ambient
        /// host.
        /// </summary>
        public IProxyServices ProxyServices
        {
            get
            {
                IKeySource keySource = Service.Get<IKeySource>();
                return ProxyServicesLookup[keySource.Key];
            }
        }

        public IProxyDomainProvider ProxyDomainProvider
        {
            get { return _proxyDomainProvider; }
        }

        public void Initialize()
        {
            _proxyDomainProvider = new MultiTenantProxyDomainProvider();
            
            ProxyServicesLookup = Service.Get<IProxyServicesLookup>();
        }

        public void Start(ProxyType type)
        {
            IProxyConfiguration configuration = new ProxyConfiguration();

            // Each request is passed to the services for its port, which is how one proxy engine
            // serves many tenants.
            IBeforeRequestHandler beforeRequestHandler = new MultiTenantBeforeProxyRequestHandler(ProxyServicesLookup, Service.Get<MultiTenantDatabaseEngineRegistry>(), Service.Get<IMultiTenantBusinessLayer>());
            IBeforeResponseHandler beforeResponseHandler = Service.Get<IBeforeResponseHandler>();
            ICertificateAuthorityInfo certificateAuthorityInfo = new MultiTenantCertificateAuthorityInfo();
            IMultiTenantDatabase localMachineDatabase = Service.Get<IMultiTenantDatabase>();
            // The root certificate is kept in the multi-tenant database, so generated certificates
            // come from one shared root.
            IRootCertificateStore rootCertificateStore = new MultiTenantCertificateStore(Service.Get<IProxyBusinessLayer>(), localMachineDatabase);
            ICertificateProvider3 certificateProvider3 = new Proxy.Certificates.BCCertMaker(certificateAuthorityInfo, rootCertificateStore);
            IFiddlerService fiddlerService = new FiddlerService(configuration, certificateProvider3, beforeRequestHandler, beforeResponseHandler);

            // Resolved from the service locator, the same way ExpiryJob gets its poller when the
            // schedule fires.
            IExpiryPoller expiryPoller = Service.Get<IExpiryPoller>();
            _multiTenantProxyServer = new MultiTenantProxyServer(fiddlerService, ProxyServicesLookup, expiryPoller);
            _multiTenantProxyServer.Start();
        }

        public void Stop(ProxyType type)
        {
            _multiTenantProxyServer.Stop();
        }

        public void UpdateConfiguration()
        {
        }

    }
}
