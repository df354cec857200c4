using System;

namespace BelriZo.Business
{
    public static class CredentialUrlMatcher
    {
        /// <summary>
        /// Determines whether a credential URL matches a request URL.
        /// 
        /// In short, a credential URL 'matches' a request, if everything matches except the path, 
        /// and the credential URL path is a prefix of the request url path.
        /// 
        /// As an example, if you store a URL whose path is '/sso', then a request to the same host
        /// with the path '/sso/login/blah/blah' would match it. Understand this is a string
        /// match only -- we don't look for template like stuff.
        /// </summary>
        /// <param name="requestUrl">The request url, as it came in, including the host, path, 
        /// scheme and query string.</param>
        /// <param name="rawCredentialUrl">A url stored within a credential or credential group. 
        /// Ordinarily this is what the user would enter. If the user does not enter a scheme, then
        /// by default we prepend it with any://</param>
        public static bool RequestUrlMatchesCredentialUrl(Uri requestUrl, string rawCredentialUrl)
        {
            // An empty or unparseable credential URL never matches.
            var credUrl = ParseUrl(rawCredentialUrl);
            if(credUrl == null) { return false; }

            // scheme is *OK* to specify -- if it actually isn't a scheme then 
            // it will result in an invalid URI.
            string credUrlScheme = credUrl.Scheme.ToLowerInvariant();
            string requestScheme = requestUrl.Scheme.ToLowerInvariant();
            // "any" is what ParseUrl prepends when no scheme is given, so a credential without a
            // scheme matches any request scheme.
            if (credUrlScheme != "any" && credUrlScheme != requestScheme) {
                return false;
            }
            
            // For the host, we support wildcard hosts like `_.google.com`
            string credUrlHost = credUrl.Host;
            string requestHost = requestUrl.Host;
            // Ports are not compared. Only scheme, host and path plus query take part.
            if (!credUrlHost.StartsWith("_.") && credUrlHost != requestHost) {
                // a host without a wildcard must match exactly.
                return false;
            }
            while (credUrlHost.StartsWith("_."))
            {
                // strip every leading '_.' from the wildcard host.
                credUrlHost = credUrlHost.Substring(2);
            }

            // Example: "_.google.com" strips to "google.com", which matches "google.com" and
            // "mail.google.com" but not "notgoogle.com".
            if (requestHost != credUrlHost && !requestHost.EndsWith("." + credUrlHost)) {
                // finally, the request host must be the left over after stripping,
                // or a subdomain of it.
                return false;
            }

            // now we need to do the path and query string.
            // a valid match is: cred '/sso', request '/sso/login' - meaning everything in '/sso' is allowed.
            string credUrlPath = credUrl.PathAndQuery;
            string requestPath = requestUrl.PathAndQuery;
            // This is a plain culture-sensitive prefix test that includes the query. "/sso" also
            // matches "/ssoadmin", and a credential with no path ("/") matches every path.
            if (!requestPath.StartsWith(credUrlPath))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Parses the URL. If the URL does not have a scheme or authority, then any:// is prepended to it.
        /// </summary>
        /// <param name="rawUrl">Unparsed URL string. Can lack a schema</param>
        public static Uri ParseUrl(string rawUrl)
        {
            // Basically Uri.TryCreate requires a URL with a schema, BUT the presence
            // of the schema makes the URL 'absolute', which ruins a tiny bit of our validation.
            // So we take a stab at parsing it, and prepend ANY if it fails.

            if (string.IsNullOrEmpty(rawUrl)) { return null; }

            Uri result;
            if (!Uri.TryCreate(rawUrl, UriKind.RelativeOrAbsolute, out result)) { return null; }
            if (!result.IsAbsoluteUri || string.IsNullOrEmpty(result.Authority))
            {
                if (!Uri.TryCreate("any://" + result.OriginalString, UriKind.Absolute, out result)) { return null; }
            }
            return result;
        }

        /// <summary>
        /// Returns the host with every leading "_." removed, for example "_._.a.com" gives "a.com".
        /// Returns null for an empty or unparseable URL.
        /// </summary>
        public static string GetHostWildcard(string rawUrl)
        {
            var url = ParseUrl(rawUrl);
            if (url == null) { return null; }
            string host = url.Host;
            while (host.StartsWith("_."))
            {
                // strip every leading '_.' from the host.
                host = host.Substring(2);
            }
            return host;
        }
    }
}
