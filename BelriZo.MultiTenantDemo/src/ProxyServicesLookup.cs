/*
 * Resolves a tenant's proxy services, opening proxies for tenants at startup and on first request.
 * Start opens a proxy for every non-expired tenant record. An exception is logged for that record
 * and does not stop the loop. Host lookup opens a missing proxy on demand unless the host is
 * expired. When no proxy can be had, it returns null-object services with status Expired or
 * Disabled. Port lookup only finds proxies that are already open.
 */
using System;
using BelriZo.Proxy.MultiTenantDemo;
using Pleasant.Logging;
using BelriZo.MultiTenantDemo.Data;
using BelriZo.Proxy.Startup;

namespace BelriZo.MultiTenantDemo
{
    public class ProxyServicesLookup : IProxyServicesLookup
    {
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        private readonly IPortProxyScopeManager _portProxyScopeManager;
        private readonly IMultiTenantBusinessLayer _multiTenantBusinessLayer;
        private readonly IExpiryVerifier _expiryVerifier;
        private readonly INullServicesFactory _nullServicesFactory;

        public ProxyServicesLookup(IPortProxyScopeManager portProxyScopeManager, IMultiTenantBusinessLayer multiTenantBusinessLayer, IExpiryVerifier expiryVerifier, INullServicesFactory nullServicesFactory)
        {
            _portProxyScopeManager = portProxyScopeManager;
            _multiTenantBusinessLayer = multiTenantBusinessLayer;
            _expiryVerifier = expiryVerifier;
            _nullServicesFactory = nullServicesFactory;
        }

        public void Start()
        {
            var nonExpired = this._multiTenantBusinessLayer.ReadNonExpiredMultiTenantInfo();
            foreach (var info in nonExpired)
            {
                try
                {
                    var ambientContext = Pleasant.DependencyInjection.Service.Get<Pleasant.Context.IAmbientContext>();
                    // The ambient "Host" value is set just before OpenProxy and removed after it
                    // returns.
                    ambientContext["Host"] = info.Host;

                    // A default ProxyConfiguration is used; if its HTTP status is Disabled,
                    // OpenProxy returns without opening anything.
                    this._portProxyScopeManager.OpenProxy(info.Host, new ProxyConfiguration());

                    ambientContext.Remove("Host");
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Unable to start proxy for '{0}' on port {1}", ex, info.Host, info.Port);
                }
            }
        }

        public void Stop()
        {
            // Every open proxy is closed and disposed through the scope manager.
            this._portProxyScopeManager.CloseAllProxies();
        }

        IProxyServices IProxyServicesLookup.this[string host]
        {
            get
            {
                // Null here means the host is null or has no open proxy yet.
                var portProxy = this._portProxyScopeManager[host];
                if (portProxy == null)
                {
                    // An expired host never gets a proxy opened and receives null services with
                    // Expired for both statuses.
                    if (_expiryVerifier.IsExpired(host))
                        return _nullServicesFactory.GetNullServices(ProxyStatus.Expired, ProxyStatus.Expired);

                    this._portProxyScopeManager.OpenProxy(host, new ProxyConfiguration());
                    // The lookup is repeated because OpenProxy returns nothing; null means the
                    // configuration was Disabled or Open failed.
                    portProxy = this._portProxyScopeManager[host];
                    if (portProxy == null)
                        return _nullServicesFactory.GetNullServices(ProxyStatus.Disabled, ProxyStatus.Disabled);
                }
                return portProxy.ProxyServices;
            }
        }

        public IProxyServices this[int port]
        {
            get
            {
                IPortProxy portProxy = this._portProxyScopeManager[port];
                // Unlike the host lookup, no proxy is opened on demand here; an unknown port gives
                // null.
                if (portProxy == null)
                    return null;
                return portProxy.ProxyServices;
            }
        }

        public string GetHost(int port)
        {
            // Throws for an unknown port, because the scope manager's GetHost indexes its map
            // directly.
            return _portProxyScopeManager.GetHost(port);
        }
    }
}
