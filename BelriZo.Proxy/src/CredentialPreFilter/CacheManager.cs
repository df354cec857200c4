/*
 * Forwards credential URL changes to the shared IUnifiedCache, writing a debug log line before
 * each change, while RefreshCache passes straight through without logging. No method checks its
 * input, so empty lists or unknown ids are handled however the unified cache handles them.
 */
using System.Collections.Generic;
using BelriZo.Business;
using Pleasant.Logging;

namespace BelriZo.Proxy.CredentialPreFilter
{
    public class CacheManager : ICacheManager
    {
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        private readonly IUnifiedCache _cache;

        public CacheManager(IUnifiedCache cache)
        {
            _cache = cache;
        }

        public void RefreshCache()
        {
            _cache.RefreshCache();
        }

        public void UpdateCache(System.Guid credentialId, CredentialUrls oldUrls, CredentialUrls newUrls)
        {
            Log.Debug("Credential Urls changed - updating cache");
            _cache.UpdateCache(credentialId, oldUrls, newUrls);
        }

        /// <summary>
        /// Every entry in the list is removed through a single call to the cache's multi-delete.
        /// </summary>
        public void DeleteGroupFromCache(IList<CredentialUrlsWithId> oldData)
        {
            Log.Debug("Credential Group deleted - updating cache");
            _cache.DeleteMultipleFromCache(oldData);
        }

        public void AddGroupToCache(IList<CredentialUrlsWithId> newData)
        {
            Log.Debug("Credential Group duplicated - updating cache");
            _cache.AddMultipleToCache(newData);
        }
    }
}
