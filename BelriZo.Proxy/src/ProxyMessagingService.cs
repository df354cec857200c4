/*
 * Receives change notifications and applies them to the proxy. Credential URL and group changes go
 * to the cache manager, and settings changes refresh the proxy domain and then the server host
 * configuration. The cache manager and host may be null, in which case those steps are skipped and
 * cache events are only logged.
 */
using System.Collections.Generic;
using BelriZo.Business;
using BelriZo.Proxy.CredentialPreFilter;
using BelriZo.Proxy.RequestFiltering;
using BelriZo.Proxy.Startup;
using Pleasant.Logging;

namespace BelriZo.Proxy
{

    public class ProxyMessagingService : IProxyMessagingService
    {
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        private readonly ICacheManager _cacheManager;
        private readonly IProxyDomainProvider _proxyDomainProvider;
        private readonly IProxyServerHost _proxyServerHost;

        public ProxyMessagingService(ICacheManager cacheManager, IProxyDomainProvider proxyDomainProvider, IProxyServerHost _proxyServerHost)
        {
            _cacheManager = cacheManager;
            _proxyDomainProvider = proxyDomainProvider;
            // The parameter has the same name as the field, so this. is needed to assign the field
            // rather than assigning the parameter to itself.
            this._proxyServerHost = _proxyServerHost;
        }

        public void OnCredentialUrlsChanged(System.Guid credentialId, CredentialUrls oldUrls, CredentialUrls newUrls)
        {
            if (_cacheManager != null)
            {
                Log.Debug("Credential Urls changes - updating cache");
                _cacheManager.UpdateCache(credentialId, oldUrls, newUrls);
            }
            else
            {
                Log.Debug("Credential Urls changes - no cache to update");
            }
        }

        public void OnCredentialGroupDeleted(IList<CredentialUrlsWithId> oldData)
        {
            if (_cacheManager != null)
            {
                Log.Debug("Credential Group deleted - updating cache");
                _cacheManager.DeleteGroupFromCache(oldData);
            }
            else
            {
                Log.Debug("Credential Group deleted - no cache to update");
            }     
        }

        public void OnCredentialGroupAdded(IList<CredentialUrlsWithId> newData)
        {
            if (_cacheManager != null)
            {
                Log.Debug("Credential Group duplicated - updating cache");
                _cacheManager.AddGroupToCache(newData);
            }
            else
            {
                Log.Debug("Credential Group duplicated - no cache to update");
            }
        }

        public void OnSettingsChanged()
        {
            // Update runs before the log line, so the domain that is logged is the refreshed one
            // rather than the previous value.
            _proxyDomainProvider.Update();
            Log.DebugFormat("Settings changed - updating SSO domain to: {0}", _proxyDomainProvider.ProxyDomain);
            // With no host, a settings change refreshes only the domain.
            if (_proxyServerHost != null)
            {
                _proxyServerHost.UpdateConfiguration();
            }
        }
    }
}
