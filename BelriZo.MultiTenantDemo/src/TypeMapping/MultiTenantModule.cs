/*
 * Registers the multi-tenant demo's types in the dependency-injection mappings, and does nothing
 * unless the multi-tenant demo flag is set. The database, engine, port allocator, expiry poller,
 * server host, services lookup and scope manager are singletons. Every PortProxyFactory call and
 * every host lookup therefore shares one scope manager and one services lookup. Other mappings use
 * the default scope. Two site activators are unregistered and the demo's activators are registered
 * in their place.
 */
using BelriZo.Business;
using BelriZo.Business.Data;
using BelriZo.MultiTenantDemo.App_Start;
using BelriZo.MultiTenantDemo.Data;
using BelriZo.Proxy.Certificates;
using BelriZo.Proxy.MultiTenantDemo;
using BelriZo.Proxy.RequestFiltering;
using BelriZo.Proxy.Startup;
using MelveTec;
using Pleasant.DependencyInjection;
using Pleasant.Web.Mvc.Activation;

namespace BelriZo.MultiTenantDemo.TypeMapping
{
    public class MultiTenantModule : ITypeMappingModule
    {
        /// <summary>
        /// A new level object is returned on each read.
        /// </summary>
        public TypeMappingModuleLevel Level => new MultiTenantModuleLevel();

        public void Build(TypeMappingCollection typeMappings)
        {
            // Without the flag, nothing from this module is registered and the site's own
            // activators stay in place.
            if (!PasswordServerActivation.IsMultiTenantDemo)
                return;

            typeMappings.Register<IKeySource, MultiTenantHostKeySource>();
            // MultiTenantDatabaseEngineRegistry is registered both under IDatabaseEngineRegistry
            // and, further down, as itself, each as a singleton.
            typeMappings.Register<IDatabaseEngineRegistry, MultiTenantDatabaseEngineRegistry>(InstanceScope.Singleton);
            typeMappings.Register<IMultiTenantDatabase, MultiTenantDatabase>(InstanceScope.Singleton);
            typeMappings.Register<IDatabaseEngineService, DatabaseEngineService>(InstanceScope.Singleton);
            typeMappings.Register<MultiTenantDemoEngine>(InstanceScope.Singleton);
            typeMappings.Register<MultiTenantDatabaseEngineRegistry>(InstanceScope.Singleton);
            // The demo's activators replace the site's database and proxy activators (026's web module registers them).
            typeMappings.Unregister<IMvcModuleActivator, BelriZo.Web.BelriZoApplicationActivator>();
            typeMappings.Unregister<IMvcModuleActivator, BelriZo.Web.ProxyServerMvcActivator>();
            typeMappings.Register<IMvcModuleActivator, MultiTenantBelriZoMvcActivator>();
            typeMappings.Register<IMvcModuleActivator, MultiTenantProxyServerMvcActivator>();
            typeMappings.Register<IMultiTenantBusinessLayer, MultiTenantBusinessLayer>();
            typeMappings.Register<IMultiTenantProxyServer, MultiTenantProxyServer>();
            typeMappings.Register<IExpiryVerifier, ExpiryVerifier>();
            // PortProxyFactory builds PortProxy directly with new, not through this mapping.
            typeMappings.Register<IPortProxy, PortProxy>();
            typeMappings.Register<IProxyCreator, ProxyCreator>();
            typeMappings.Register<ICreateProxyEndpointWrapper, CreateProxyEndpointWrapper>();
            typeMappings.Register<IPortProxyFactory, PortProxyFactory>();
            typeMappings.Register<IProxyServerHost, MultiTenantProxyServerHost>(InstanceScope.Singleton);
            typeMappings.Register<ICertificateAuthorityInfo, MultiTenantCertificateAuthorityInfo>();
            typeMappings.Register<IHostnameAuthority, MultiTenantHostNameAuthority>();
            typeMappings.Register<IProxyDomainFilter, MultiTenantProxyDomainFilter>();
            // This must be a singleton: the scope manager holds the open-proxy dictionaries and
            // the lookup holds the scope manager, so a second instance would not see proxies
            // opened through the first.
            typeMappings.Register<IProxyServicesLookup, ProxyServicesLookup>(InstanceScope.Singleton);
            typeMappings.Register<IPortProxyScopeManager, PortProxyScopeManager>(InstanceScope.Singleton);
            // A singleton, so every call of ProxyCreator draws ports from one allocator.
            typeMappings.Register<IPortAllocator, PortAllocator>(InstanceScope.Singleton);
            typeMappings.Register<IExpiryPoller, ExpiryPoller>(InstanceScope.Singleton);
            typeMappings.Register<IProxyDomainProvider, MultiTenantProxyDomainProvider>();
            typeMappings.Register<BelriZo.Web.LiveDemo.ILiveDemoMiddlewareProvider, MultiTenantLiveDemoMiddlewareProvider>();
        }

        public void BuildDebug(TypeMappingCollection typeMappings)
        {
            // BuildDebug only repeats the flag check and registers nothing.
            if (!PasswordServerActivation.IsMultiTenantDemo)
                return;
        }
    }
}
