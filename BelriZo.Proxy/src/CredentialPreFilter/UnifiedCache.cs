/*
 * Keeps an in-memory index of credential URLs keyed by the host wildcard string from
 * CredentialUrlMatcher. Each key holds separate post and redirect lists of URLs tagged with the
 * owning credential id. RefreshCache rebuilds the whole index from the business layer into a new
 * dictionary and swaps it in. The Add, Delete and Update methods patch the live dictionary by
 * diffing each credential's old and new URL lists. Lookups collect the lists of every key that is
 * a dot-separated suffix of the request host, then filter them with CredentialUrlMatcher's full
 * URL match. Lookups and incremental edits all hold cacheLock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelriZo.Business;
using Pleasant.Logging;

namespace BelriZo.Proxy.CredentialPreFilter
{
    public class UnifiedCache : IUnifiedCache
    {
        private static readonly ILog _log = LogManager.GetCurrentClassLogger();
        private readonly IProxyBusinessLayer _pbl;
        private readonly object cacheLock = new object();
        /// <summary>
        /// Replaced wholesale by RefreshCache and mutated in place by UpdateCacheSpecific. Read it
        /// only while holding cacheLock.
        /// </summary>
        private Dictionary<string, UnifiedValue> _dictionary;

        /// <summary>
        /// Selects which list of a UnifiedValue an incremental update edits.
        /// </summary>
        private enum UrlTypeEnum
        {
            Post,
            Redirect
        }

        public UnifiedCache(IProxyBusinessLayer proxyBusinessLayer)
        {
            _pbl = proxyBusinessLayer;
            _dictionary = new Dictionary<string, UnifiedValue>();
        }

        #region Construction
        public void RefreshCache()
        {
            // The new index is built outside the lock, so lookups keep using the old one during
            // the business-layer reads. Only the reference swap is locked.
            var tempDictionary = new Dictionary<string, UnifiedValue>();

            RefreshCacheInternal(tempDictionary);

            lock (cacheLock)
            {
                _dictionary = tempDictionary;
            }
        }

        private void RefreshCacheInternal(Dictionary<string, UnifiedValue> newDictionary)
        {
            var postUrls = _pbl.ReadAllPostUrls();

            _log.DebugFormat("Loading {0} post urls", postUrls.Count);

            foreach(var value in postUrls)
            {
                // URLs for which GetHostWildcard returns null are left out of the index.
                var hostWildcard = CredentialUrlMatcher.GetHostWildcard(value.Url);
                if (hostWildcard != null)
                {
                    if(!newDictionary.ContainsKey(hostWildcard))
                    {
                        // The bool argument is ignored. The constructor exists so both lists are
                        // allocated; a default UnifiedValue would have null lists.
                        newDictionary.Add(hostWildcard, new UnifiedValue(true));
                    }
                    newDictionary[hostWildcard].PostUrls.Add(new UrlValue(value.Id, value.Url));
                }
            }

            var redirectUrls = _pbl.ReadAllRedirectUrls();

            _log.DebugFormat("Loading {0} redirect urls", redirectUrls.Count);

            foreach(var value in redirectUrls)
            {
                var hostWildcard = CredentialUrlMatcher.GetHostWildcard(value.Url);
                if (hostWildcard != null)
                {
                    if(!newDictionary.ContainsKey(hostWildcard))
                    {
                        newDictionary.Add(hostWildcard, new UnifiedValue(true));
                    }
                    newDictionary[hostWildcard].RedirectUrls.Add(new UrlValue(value.Id, value.Url));
                }
            }
        }

        /// <summary>
        /// Although this is a struct, its fields reference lists. Adding to a list through a copy
        /// read from the dictionary therefore still changes the cached entry.
        /// </summary>
        private struct UnifiedValue
        {
            public readonly IList<UrlValue> PostUrls;
            public readonly IList<UrlValue> RedirectUrls;

            public UnifiedValue(bool unused)
            {
                PostUrls = new List<UrlValue>();
                RedirectUrls = new List<UrlValue>();
            }
        }

        /// <summary>
        /// Each credential is diffed from its listed URLs to the shared emptyUrls. The whole batch
        /// runs under one lock acquisition.
        /// </summary>
        public void DeleteMultipleFromCache(IList<CredentialUrlsWithId> oldData)
        {
            lock (cacheLock)
            {
                var emptyUrls = new CredentialUrls();

                foreach (var credentialUrls in oldData)
                {
                    UpdateCacheWithoutLock(credentialUrls.Id, credentialUrls.Urls, emptyUrls);
                }
            }
        }

        public void AddMultipleToCache(IList<CredentialUrlsWithId> newData)
        {
            lock (cacheLock)
            {
                var emptyUrls = new CredentialUrls();

                foreach (var credentialUrls in newData)
                {
                    UpdateCacheWithoutLock(credentialUrls.Id, emptyUrls, credentialUrls.Urls);
                }
            }
        }

        public void UpdateCache(Guid credentialId, CredentialUrls oldUrls, CredentialUrls newUrls)
        {
            lock (cacheLock)
            {
                UpdateCacheWithoutLock(credentialId, oldUrls, newUrls);
            }
        }

        /// <summary>
        /// The caller must already hold cacheLock. Post and redirect lists are diffed
        /// independently.
        /// </summary>
        private void UpdateCacheWithoutLock(Guid credentialId, CredentialUrls oldUrls, CredentialUrls newUrls)
        {
            UpdateCacheInternal(credentialId, oldUrls.PostUrls, newUrls.PostUrls, UrlTypeEnum.Post);
            UpdateCacheInternal(credentialId, oldUrls.RedirectUrls, newUrls.RedirectUrls, UrlTypeEnum.Redirect);
        }

        /// <summary>
        /// This function parses changed urls and modifies the dictionary accordingly.
        /// </summary>
        private void UpdateCacheInternal(Guid credentialId, IList<string> oldUrls, IList<string> newUrls, UrlTypeEnum urlType)
        {
            // Example: old [a, b] and new [b, c] give removed [a] and added [c], and b is not
            // touched. Except also collapses duplicates, so a URL listed twice is handled once.
            var removedUrls = oldUrls.Except(newUrls).ToList();
            var addedUrls = newUrls.Except(oldUrls).ToList();

            UpdateCacheSpecific(credentialId, removedUrls, addedUrls, urlType);
        }

        private void UpdateCacheSpecific(Guid credentialId, IList<string> removedUrls, IList<string> addedUrls, UrlTypeEnum urlType)
        {
            foreach(var url in removedUrls)
            {
                var hostWildcard = CredentialUrlMatcher.GetHostWildcard(url);
                if (hostWildcard != null 
                    && _dictionary.ContainsKey(hostWildcard))
                {
                    var urlList = urlType == UrlTypeEnum.Post
                                      ? _dictionary[hostWildcard].PostUrls
                                      : _dictionary[hostWildcard].RedirectUrls;
                    // Removes one entry equal to a UrlValue with this id and URL. An emptied list
                    // keeps its host key, so that key still counts as a matching host.
                    urlList.Remove(new UrlValue(credentialId, url));
                }
            }

            foreach(var url in addedUrls)
            {
                var hostWildcard = CredentialUrlMatcher.GetHostWildcard(url);
                if(hostWildcard != null)
                {
                    // Host keys are created on demand for URLs that introduce a new wildcard.
                    if (!_dictionary.ContainsKey(hostWildcard))
                    {
                        _dictionary.Add(hostWildcard, new UnifiedValue(true));
                    }
                    var urlList = urlType == UrlTypeEnum.Post
                                      ? _dictionary[hostWildcard].PostUrls
                                      : _dictionary[hostWildcard].RedirectUrls;
                    urlList.Add(new UrlValue(credentialId, url));
                }
            }
        }
        #endregion

        public bool HasRedirectUrl(string rawRequestUrl)
        {
            lock (cacheLock)
            {
                // new Uri throws for a relative or malformed URL. The lock statement still
                // releases the lock.
                var requestUrl = new Uri(rawRequestUrl);

                var baseHost = GetBaseHost(requestUrl.Host);
                // "" means no suffix of the host is a key, so the search can stop early. The base
                // host value is not used beyond this check.
                if (baseHost == "")
                {
                    return false;
                }

                // Every cached host that covers the request is searched.
                var redirectUrls = GetMatchingHosts(requestUrl.Host).SelectMany(host => _dictionary[host].RedirectUrls);

                return redirectUrls.Any(redirectUrl => CredentialUrlMatcher.RequestUrlMatchesCredentialUrl(requestUrl, redirectUrl.Url));
            }

        }

        public IList<Guid> GetPostCredentialIds(string rawRequestUrl)
        {
            lock (cacheLock)
            {
                var requestUrl = new Uri(rawRequestUrl);

                var baseHost = GetBaseHost(requestUrl.Host);
                if (baseHost == "")
                {
                    return new List<Guid>();
                }

                // A credential may own several matching post URLs or appear under several host
                // keys, so the ids are de-duplicated below.
                var postUrls = GetMatchingHosts(requestUrl.Host).SelectMany(host => _dictionary[host].PostUrls);

                return postUrls.Where(urlValue => CredentialUrlMatcher.RequestUrlMatchesCredentialUrl(requestUrl, urlValue.Url))
                               .Select(urlValue => urlValue.Id)
                               .Distinct()
                               .ToList();
            }
        }

        /// <summary>
        /// Tries suffixes from the whole host down to its last label and returns the first one that
        /// is a key. Example: "mail.example.com" tries "mail.example.com", then "example.com", then
        /// "com". An empty host gives "".
        /// </summary>
        private string GetBaseHost(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return "";
            }

            // for each way of splitting the url,
            var splitUrl = key.Split('.');
            for (int i = 0; i < splitUrl.Length; i++)
            {
                var possibleHostName = String.Join(".", splitUrl.Skip(i));
                if (_dictionary.ContainsKey(possibleHostName))
                {
                    return possibleHostName;
                }
            }
            return "";
        }

        /// <summary>
        /// Returns every cached host that is a suffix of the given host, most specific first.
        /// Callers must hold cacheLock.
        /// </summary>
        private IList<string> GetMatchingHosts(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return new List<string>();
            }

            var splitUrl = key.Split('.');
            // Uses the same suffix order as GetBaseHost but keeps every hit. ToList evaluates the
            // query while the lock is still held.
            return Enumerable.Range(0, splitUrl.Length)
                             .Select(i => String.Join(".", splitUrl.Skip(i)))
                             .Where(host => _dictionary.ContainsKey(host))
                             .ToList();
        }
    }
}
