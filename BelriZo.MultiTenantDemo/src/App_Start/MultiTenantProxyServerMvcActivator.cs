using System;
using System.Collections.Generic;
using BelriZo.Proxy.Startup;
using Pleasant.Web.Mvc;
using Pleasant.Web.Mvc.Activation;

namespace BelriZo.MultiTenantDemo.App_Start
{
    /// <summary>
    /// Starts the tenants' proxies (MultiTenantProxyServerHost) once the site has started, and stops them at shutdown.
    /// </summary>
    public class MultiTenantProxyServerMvcActivator : IMvcModuleActivator
    {
        /// <summary>
        /// Lazy, so the proxy host is resolved only at post-start, after the demo's databases
        /// started in pre-start.
        /// </summary>
        private readonly Lazy<IProxyServerHost> _proxyServerHost;

        public MultiTenantProxyServerMvcActivator(Lazy<IProxyServerHost> proxyServerHost)
        {
            _proxyServerHost = proxyServerHost;
        }

        public IEnumerable<Type> Dependencies => new[] { typeof(PleasantWebMvcActivator), typeof(MultiTenantBelriZoMvcActivator) };

        public void PreApplicationStart()
        {
        }

        public void PostApplicationStart()
        {
            // Value gives the same instance on every call, so Start and Stop act on the host
            // initialized here.
            _proxyServerHost.Value.Initialize();
            _proxyServerHost.Value.Start(ProxyType.Web);
        }

        public void ApplicationShutdown()
        {
            // If post-start never ran, reading Value here resolves the host just to stop it.
            _proxyServerHost.Value.Stop(ProxyType.Web);
        }
    }
}
