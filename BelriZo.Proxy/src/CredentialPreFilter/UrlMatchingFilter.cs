/*
 * Reports whether the unified cache holds any POST credential ids for the request's full URL; an
 * empty list means the request is not intercepted.
 */
using System.Collections.Generic;
using Fiddler;
using Pleasant.Web;

namespace BelriZo.Proxy.CredentialPreFilter
{
    public class UrlMatchingFilter : IUrlMatchingFilter
    {
        private readonly IUnifiedCache _cache;

        public UrlMatchingFilter(IUnifiedCache cache)
        {
            _cache = cache;
        }
        
        public bool InterceptRequest(Session session)
        {
            IList<System.Guid> postCredentials = _cache.GetPostCredentialIds(session.fullUrl);
            var retVal = postCredentials.Count != 0;
            return retVal;
        }
    }
}
