/*
 * Caches the proxy domain from the global settings, reading it on first access and again whenever
 * Update is called. If the settings give null, every read of ProxyDomain reads the settings again.
 */
using BelriZo.Business;

namespace BelriZo.Proxy.RequestFiltering
{
    public class ProxyDomainProvider : IProxyDomainProvider
    {
        private readonly IGlobalSettings _globalSettings;
        private string _proxyDomain;

        public string ProxyDomain
        {
            get
            {
                if (_proxyDomain == null) 
                { 
                    Update(); 
                }
                return _proxyDomain;
            }
        }

        public ProxyDomainProvider(IGlobalSettings globalSettings)
        {
            _globalSettings = globalSettings;
        }

        public void Update()
        {
            _proxyDomain = _globalSettings.ProxyDomain;
        }
    }
}
