/*
 * Asks the unified cache whether any redirect credential URL matches the request URL. The cache
 * builds a Uri, so a relative or malformed URL throws from here.
 */
namespace BelriZo.Proxy.CredentialPreFilter
{
    public class EarlyRedirectChecker : IEarlyRedirectChecker
    {
        private readonly IUnifiedCache _cache;

        public EarlyRedirectChecker(IUnifiedCache cache)
        {
            _cache = cache;
        }

        public bool DoEarlyRedirect(string url)
        {
            return _cache.HasRedirectUrl(url);
        }
    }
}
