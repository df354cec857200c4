/*
 * Builds, for one user and URL, the list of placeholder and real credential pairs. It takes the
 * credential ids cached for the URL and narrows them through the business layer to those the user
 * may read. It then loads those credentials and keeps only the ones that carry a placeholder. The
 * data context made from the username and IP is passed to both business-layer calls.
 */
using System.Collections.Generic;
using System.Linq;
using BelriZo.Business;
using BelriZo.Proxy.CredentialPreFilter;
using Pleasant.Logging;

namespace BelriZo.Proxy.CredentialReplacement
{
    public class CredentialLookup : ICredentialLookup
    {
        private readonly IBelriZoBusinessLayer _belriZoBusinessLayer;
        private readonly IDataContextProvider _dataContextProvider;
        private readonly IUnifiedCache _unifiedCache;

        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        public CredentialLookup(IBelriZoBusinessLayer belriZoBusinessLayer, IDataContextProvider dataContextProvider, IUnifiedCache unifiedCache)
        {
            _belriZoBusinessLayer = belriZoBusinessLayer;
            _dataContextProvider = dataContextProvider;
            _unifiedCache = unifiedCache;
        }

        /// <summary>
        /// Returns the placeholders of credentials cached for the URL that the user may read. It is
        /// empty when none are readable or the business layer raises a fault.
        /// </summary>
        public List<PlaceholderInfo> GetPlaceholderInfoForUrl(string url, string username, string ip)
        {
            // This runs before the try, so a failure here or in the cache lookup is not turned
            // into an empty list.
            var context = _dataContextProvider.GetDataContext(username, ip);
            var urlCredentialIds = _unifiedCache.GetPostCredentialIds(url);

            try
            {
                var readAllowedCredentialIds = _belriZoBusinessLayer.ReadAllowedCredentialIds(context, urlCredentialIds);

                if (!readAllowedCredentialIds.Any())
                {
                    /// No credentials found. E.g. for when we start replacing a URL with our IP and there is no credential. 
                    Log.DebugFormat("Credential for user {0} for url {1} NOT FOUND", username, url);
                    return new List<PlaceholderInfo>();
                }

                var proxyCredentialData = _belriZoBusinessLayer.ReadCredentialsForSsoUse(context, readAllowedCredentialIds);
                var numberOfCredentials = proxyCredentialData.Count;
                var passwordList = new List<PlaceholderInfo>();

                // Records are matched to ids by position, so this relies on the loaded list
                // following the order of the readable ids. For example, record 2 gets
                // readAllowedCredentialIds[2].
                for (int i = 0; i < numberOfCredentials; i++)
                {
                    var currentCredential = proxyCredentialData[i];

                    // Credentials without a placeholder are skipped and cannot be swapped.
                    if (currentCredential.ProxyPlaceholder == null)
                    {
                        Log.DebugFormat("Placeholder for credential {0} NOT FOUND", currentCredential.Name);
                        continue;
                    }

                    // Each entry holds the placeholder's username and password next to the
                    // credential's own username and password.
                    passwordList.Add(new PlaceholderInfo
                    {
                        DummyUsername = currentCredential.ProxyPlaceholder.Username,
                        DummyPassword = currentCredential.ProxyPlaceholder.Password,
                        Username = currentCredential.Username,
                        Password = currentCredential.Password,
                        CredentialId = readAllowedCredentialIds[i]
                    });
                }

                return passwordList;
            }
            catch (BLFaultException ex)
            {
                // Only business-layer faults are caught here. They are logged at debug level, and
                // the caller gets the same empty list as when nothing is readable.
                Log.Debug(ex.Message);
                return new List<PlaceholderInfo>();
            }
        }
    }
}
