/*
 * Classifies a request as needing credential handling, and in which encoding. A request whose URL
 * has no POST credentials gives None at once. Otherwise the placeholder filters are asked in list
 * order, and the first answer that is not None wins.
 */
using System.Collections.Generic;
using Fiddler;
using BelriZo.Business;
using BelriZo.Proxy.CredentialPreFilter;

namespace BelriZo.Proxy.RequestFiltering
{
    public class RequestFilter : IRequestFilter
    {
        private readonly IUrlMatchingFilter _urlMatchingFilter;
        private readonly IList<IPlaceholderFilter> _placeholderFilters;

        public RequestFilter(IUrlMatchingFilter urlMatchingFilter, IList<IPlaceholderFilter> placeholderFilters)
        {
            _urlMatchingFilter = urlMatchingFilter;
            _placeholderFilters = placeholderFilters;
        }

        public EncodingEnum InterceptRequest(Session session)
        {
            if (!_urlMatchingFilter.InterceptRequest(session)) { return EncodingEnum.None; }

            foreach (IPlaceholderFilter placeholderFilter in _placeholderFilters)
            {
                var filterEncoding = placeholderFilter.InterceptRequest(session);
                if (filterEncoding != EncodingEnum.None)
                {
                    return filterEncoding;
                }
            }

            // When no placeholder is found, a request carrying an auth or delay token still counts
            // as Encoded. An empty filter list comes straight here.
            if (ProxyUtils.ContainsAuthToken(session)) { return EncodingEnum.Encoded; }
            if (ProxyUtils.ContainsDelayToken(session)) { return EncodingEnum.Encoded; }

            return EncodingEnum.None;
        }
    }
}
