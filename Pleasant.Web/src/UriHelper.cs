/*
 * Reads, removes or sets one query-string parameter of an absolute URL, parsing the query with
 * HttpUtility and rebuilding the URL with UriBuilder.
 */
namespace Pleasant.Web {
    using System;
    using System.Web;

    public static class UriHelper {

        public static string GetQueryValue(string urlAndQuery, string queryKey) {
            // Any failure, such as a relative or null URL, returns null, as does a key that is not
            // present.
            try {
                var uri = new Uri(urlAndQuery);
                var parsedQueryString = HttpUtility.ParseQueryString(uri.Query);
                return parsedQueryString[queryKey];
            }
            catch {
                return null;
            }
        }

        public static string RemoveQueryItem(string urlAndQuery, string queryKey) {
            // Blank or whitespace arguments throw ArgumentNullException; a relative URL makes the
            // Uri constructor throw.
            if (string.IsNullOrWhiteSpace(urlAndQuery)) {
                throw new ArgumentNullException(nameof(urlAndQuery));
            }

            if (string.IsNullOrWhiteSpace(queryKey)) {
                throw new ArgumentNullException(nameof(queryKey));
            }

            var uri = new Uri(urlAndQuery);
            var query = HttpUtility.ParseQueryString(uri.Query);

            // An absent key returns the input unchanged; otherwise the URL is rebuilt, so its text
            // may be normalised.
            if (query[queryKey] == null) {
                return urlAndQuery;
            }
            query.Remove(queryKey);

            var newUrl = new UriBuilder(urlAndQuery) { Query = query.ToString() };

            return newUrl.ToString();
        }

        public static string AddQueryItem(string urlAndQuery, string queryKey, string queryValue) {
            if (string.IsNullOrWhiteSpace(urlAndQuery)) {
                throw new ArgumentNullException(nameof(urlAndQuery));
            }

            if (string.IsNullOrWhiteSpace(queryKey)) {
                throw new ArgumentNullException(nameof(queryKey));
            }

            if (string.IsNullOrWhiteSpace(queryValue)) {
                throw new ArgumentNullException(nameof(queryValue));
            }

            var uri = new Uri(urlAndQuery);
            var query = HttpUtility.ParseQueryString(uri.Query);

            query[queryKey] = queryValue;

            var newUrl = new UriBuilder(urlAndQuery) { Query = query.ToString() };

            return newUrl.ToString();
        }
    }
}
