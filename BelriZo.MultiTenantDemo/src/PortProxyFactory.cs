/*
 * Builds a separate set of proxy services for one tenant and wraps it in a PortProxy. The
 * configurations, caches, filters, business layer and pipeline objects are new on every call. The
 * proxy creator, multi-tenant database, services lookup, licence service and the other interface
 * dependencies come from the dependency-injection container. The graph is wired from the bottom
 * up: the unified cache feeds the credential lookup, the filters and the redirect checker, and
 * these feed the before-request handler. The handler and the configurations then go into
 * ProxyServices. Two calls therefore never share a unified cache, cache manager or configuration
 * instance.
 */
using BelriZo.Business;
using BelriZo.Configuration;
using BelriZo.MultiTenantDemo.Data;
using BelriZo.Proxy;
using BelriZo.Proxy.Authentication;
using BelriZo.Proxy.CredentialPreFilter;
using BelriZo.Proxy.CredentialReplacement;
using BelriZo.Proxy.MultiTenantDemo;
using BelriZo.Proxy.RequestFiltering;
using BelriZo.Proxy.Startup;
using BelriZo.Proxy.MsSql;
using BelriZo.Proxy.Rdp;
using BelriZo.Proxy.Ssh;
using SelviTia.Support;

namespace BelriZo.MultiTenantDemo
{
    public class PortProxyFactory : IPortProxyFactory
    {
        public IPortProxy CreatePortProxy()
        {
            var proxyConfig = new ProxyConfiguration();
            var proxySshConfig = new ProxySshConfiguration();
            var proxyRdpConfig = new ProxyRdpConfiguration();
            var proxyMsSqlConfig = new ProxyMsSqlConfiguration();
            var delayTimer = new BelriZo.Proxy.DelayMode.DelayTimer();
            var databaseEngineService = new DatabaseEngineService();
            var proxyDomainProvider = new MultiTenantProxyDomainProvider();
            var proxyBusinessLayer = new ProxyBusinessLayer();

            // DI resolved dependencies
            var proxyCreator = Pleasant.DependencyInjection.Service.Get<IProxyCreator>();
            // The multi-tenant database is needed only by the certificate store built below.
            var multiTenentDatabase = Pleasant.DependencyInjection.Service.Get<IMultiTenantDatabase>();
            var proxyServicesLookup = Pleasant.DependencyInjection.Service.Get<IProxyServicesLookup>();
            var licenseService = Pleasant.DependencyInjection.Service.Get<ILicenseService>();
            var belriZoBusinessLayer = Pleasant.DependencyInjection.Service.Get<IBelriZoBusinessLayer>();
            var dataContextProvider = Pleasant.DependencyInjection.Service.Get<IDataContextProvider>();
            var hostnameConfigurationWrapper = Pleasant.DependencyInjection.Service.Get<IHostNameConfigurationWrapper>();
            var primaryPortProvider = Pleasant.DependencyInjection.Service.Get<IPrimaryPortProvider>();

            // This single cache instance goes to the cache manager, credential lookup, both
            // placeholder filters, URL filter and early redirect checker, so all of them within
            // this proxy read the same cached data.
            var unifiedCache = new BelriZo.Proxy.CredentialPreFilter.UnifiedCache(proxyBusinessLayer);
            var cacheManager = new BelriZo.Proxy.CredentialPreFilter.CacheManager(unifiedCache);
            var credentialLookup = new CredentialLookup(belriZoBusinessLayer, dataContextProvider, unifiedCache);
            var credentialReplacer = new CredentialReplacer(credentialLookup, Pleasant.DependencyInjection.Service.Get<IReplacementLogger>(), Pleasant.DependencyInjection.Service.Get<BelriZo.Proxy.PasswordBlocking.IPasswordBlocker>());
            var placeholderFilter = new PlaceholderFilter(proxyBusinessLayer, unifiedCache);
            var basicAuthenticationPlaceholderFilter = new BasicAuthenticationPlaceholderFilter(proxyBusinessLayer, unifiedCache);
            var urlMatchingFilter = new UrlMatchingFilter(unifiedCache);
            // The basic-authentication placeholder filter is listed before the general placeholder
            // filter in the array.
            var requestFilter = new RequestFilter(urlMatchingFilter, new IPlaceholderFilter[] { basicAuthenticationPlaceholderFilter, placeholderFilter });
            // The host-name authority reads the container's services lookup, and this one instance
            // is passed to both the local-server filter and the domain filter.
            var hostNameAuthority = new MultiTenantHostNameAuthority(proxyServicesLookup, hostnameConfigurationWrapper, primaryPortProvider);
            // No server host is supplied here; the cast gives the null a type, so the compiler can
            // choose the constructor overload.
            var proxyMessagingService = new ProxyMessagingService(cacheManager, proxyDomainProvider, (IProxyServerHost)null);
            // The certificate store combines the per-call business layer with the container's
            // multi-tenant database.
            var multiTenantCertStore = new Data.MultiTenantCertificateStore(proxyBusinessLayer, multiTenentDatabase);
            var proxyRedirectService = new ProxyRedirectService(proxyDomainProvider);
            var earlyRedirectChecker = new EarlyRedirectChecker(unifiedCache);
            var authenticator = new Authenticator(proxyRedirectService, Pleasant.DependencyInjection.Service.Get<BelriZo.Business.IProxyDataLayer>(), earlyRedirectChecker);
            var localServerFilter = new LocalServerFilter(proxyConfig, hostNameAuthority, primaryPortProvider);
            // delayTimer is the same instance later handed to ProxyServices, so the delay service
            // and the services share one timer.
            var delayService = new BelriZo.Proxy.DelayMode.DelayService(proxyRedirectService, licenseService, delayTimer);
            var proxyDomainFilter = new MultiTenantProxyDomainFilter(proxyServicesLookup, hostNameAuthority, proxyDomainProvider);
            var beforeRequestHandler = new BelriZo.Proxy.BeforeRequestHandler(credentialReplacer, authenticator, localServerFilter, requestFilter, delayService, proxyDomainFilter);
            // proxyConfig is the same object held by localServerFilter and, below, by PortProxy,
            // so all three see one configuration.
            var proxyServices = new ProxyServices(proxyMessagingService, proxyConfig, multiTenantCertStore, delayTimer, proxyDomainProvider, beforeRequestHandler, databaseEngineService, cacheManager, proxySshConfig, proxyRdpConfig, proxyMsSqlConfig);

            // PortProxy receives the same cache manager, database engine service, configuration
            // and SSH configuration as ProxyServices, together with the container's proxy creator.
            var port = new PortProxy(proxyServices, cacheManager, databaseEngineService, proxyConfig, proxyCreator, proxySshConfig);
            return port;
        }
    }
}
