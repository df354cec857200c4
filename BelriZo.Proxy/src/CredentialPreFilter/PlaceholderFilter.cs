/*
 * Decides whether a POST request carries a credential placeholder, and in which form. It asks the
 * unified cache for the credential ids registered for the request's full URL, loads each one's
 * placeholder through the business layer, and searches the request for that placeholder's username
 * or password text.
 */
using System.Collections.Generic;
using Fiddler;
using BelriZo.Business;
using System.Linq;

namespace BelriZo.Proxy.CredentialPreFilter
{
    public class PlaceholderFilter : IPlaceholderFilter
    {
        private readonly IProxyBusinessLayer _pbl;
        private readonly IUnifiedCache _cache;

        public PlaceholderFilter(IProxyBusinessLayer pbl, IUnifiedCache cache)
        {
            _pbl = pbl;
            _cache = cache;
        }

        public EncodingEnum InterceptRequest(Session session)
        {
            // Any other method gives None, as does a POST whose URL has no placeholders.
            string method = session.RequestMethod.ToUpperInvariant().Trim();
            if (method != "POST")
            {
                return EncodingEnum.None;
            }

            var placeholders = GetUniquePlaceholders(session);

            foreach (Placeholder placeholder in placeholders)
            {

                string username = placeholder.Username;
                string password = placeholder.Password;

                string encodedUsername = FormEncoder.Encode(session, username);
                string encodedPassword = FormEncoder.Encode(session, password);

                // The encoded form is tried before the plain one, so if encoding leaves a value
                // unchanged, the same text matches here first and Encoded is returned. The first
                // placeholder with any match decides the result.
                bool encodedPlaceholderFound = session.utilFindInRequest(encodedUsername, true) != -1 || session.utilFindInRequest(encodedPassword, true) != -1;
                if (encodedPlaceholderFound)
                {
                    return EncodingEnum.Encoded;
                }

                bool plainPlaceholderFound = session.utilFindInRequest(username, true) != -1 || session.utilFindInRequest(password, true) != -1;
                if (plainPlaceholderFound)
                {
                    return EncodingEnum.Raw;
                }

            }

            return EncodingEnum.None;
        }

        private IList<Placeholder> GetUniquePlaceholders(Session session)
        {
            IList<System.Guid> postCredentials = _cache.GetPostCredentialIds(session.fullUrl);
            
            // The set keeps one copy of a placeholder shared by several credentials, as judged by
            // Placeholder's equality, so each is searched for only once.
            ISet<Placeholder> placeholders = new HashSet<Placeholder>();
            foreach (var item in postCredentials)
            {
                placeholders.Add(_pbl.ReadPlaceholder(item));
            }
            return placeholders.ToList();
        }
    }
}
