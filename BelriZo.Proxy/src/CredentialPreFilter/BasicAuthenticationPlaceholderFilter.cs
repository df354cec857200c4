/*
 * Tests whether a request's HTTP Basic authorization header carries a placeholder credential
 * registered for the request URL. The header value is Base64-decoded as UTF-8 and split into a
 * user and a password. Each placeholder whose post URLs in the unified cache match the URL is then
 * compared. A match returns Base64, the encoding the credentials were found in; every other
 * outcome returns None.
 */
using System;
using System.Linq;
using System.Text;
using Fiddler;
using BelriZo.Business;
using BelriZo.Proxy;

namespace BelriZo.Proxy.CredentialPreFilter
{
    public class BasicAuthenticationPlaceholderFilter:IPlaceholderFilter
    {
        private readonly IProxyBusinessLayer _pbl;
        private readonly IUnifiedCache _cache;

        public BasicAuthenticationPlaceholderFilter(IProxyBusinessLayer pbl, IUnifiedCache cache)
        {
            _pbl = pbl;
            _cache = cache;
        }

        public EncodingEnum InterceptRequest(Session session)
        {
            string authenticationHeaderBase64;
            if (ProxyUtils.IsBasicAuthentication(session, out authenticationHeaderBase64))
            {
                try
                {
                    var rawUserPass = Convert.FromBase64String(authenticationHeaderBase64);
                    var plainText = Encoding.UTF8.GetString(rawUserPass);
                    // The split is on every colon. So "user:pa:ss" gives three parts and is
                    // treated as no match.
                    var splitCompoundString = plainText.Split(':');
                    if (splitCompoundString.Count() != 2)
                    {
                        return EncodingEnum.None;
                    }
                    var rawUser = splitCompoundString[0];
                    var rawPassword = splitCompoundString[1];

                    if (MatchPlaceholders(session.fullUrl, rawUser, rawPassword))
                    {
                        return EncodingEnum.Base64;
                    }
                }
                catch (Exception)
                {
                    // Malformed Base64 and any exception from the cache or the business layer
                    // count as no match.
                    return EncodingEnum.None;
                }
            }
            return EncodingEnum.None;
        }

        /// <summary>
        /// A match on the username alone or the password alone is enough. When no post URLs match,
        /// the result is false.
        /// </summary>
        private bool MatchPlaceholders(string sessionUrl, string user, string pass)
        {
            var urlList = _cache.GetPostCredentialIds(sessionUrl);

            foreach (var urlValue in urlList)
            {
                var placeholder = _pbl.ReadPlaceholder(urlValue);
                if (user.Equals(placeholder.Username) || pass.Equals(placeholder.Password))
                {
                    return true;
                }
            }
            return false;
        }        
    }
}
