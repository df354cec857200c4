/*
 * Reads the "q" query parameter of the session's most recent trackable referrer, fetching it again
 * from SessionTracker on every call, and answers whether it holds a word or a regex-matched term,
 * or which of several results to show. ConditionalTerm and VisibleTerms build on Contains and
 * ContainsTerm. A query containing the word supercalifragilisticexpialidocious switches both of
 * them into a show-everything mode.
 */
namespace Pleasant.Web {
    using System;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Web;
    using Pleasant.Extensions;

    public class SearchTerms {
        private enum SearchEngine { Google, Unknown }

        private static SearchEngine GetSearchEngine() {
            var referrer = SessionTracker.MostRecentTrackableReferrer;
            if (referrer == null) {
                return SearchEngine.Unknown;
            }
            else if (referrer.Host.Contains("google.")) {
                return SearchEngine.Google;
            }
            else {
                return SearchEngine.Unknown;
            }
        }

        private static NameValueCollection GetQueryParts() {
            var referrer = SessionTracker.MostRecentTrackableReferrer;
            // With no referrer the collection is empty, so Get("q") returns null and callers
            // report no match.
            return (referrer is null)
                ? new NameValueCollection()
                : HttpUtility.ParseQueryString(referrer.Query);
        }

        public static bool Contains(string word) {
            var queryParts = GetQueryParts();
            var searchEngine = GetSearchEngine();
            var q = queryParts.Get("q");

            // Both sides are lowercased before ContainsWord, so case is ignored.
            return q != null && q.ToLowerInvariant().ContainsWord(word.ToLowerInvariant());
        }

        public static string SearchedString {
            get {
                var queryParts = GetQueryParts();
                var searchEngine = GetSearchEngine();
                return queryParts.Get("q");
            }
        }

        public static bool ContainsTerm(string pattern) {
            var queryParts = GetQueryParts();
            var searchEngine = GetSearchEngine();
            var q = queryParts.Get("q");

            // Splits on single spaces and anchors the pattern to a whole term, so "shoes?" matches
            // "shoes" but not "shoestring". Only the term is lowercased, so uppercase literal
            // letters in the pattern never match.
            return q != null && q.Split(' ').Any(term => Regex.IsMatch(term.ToLowerInvariant(), "^(" + pattern + ")$"));
        }

        public static string ConditionalTerm(string defaultResult, params string[] termsAndResults) {

            // Arguments come in pairs, each a pattern followed by its result; an odd count throws.
            if (termsAndResults.Count() % 2 != 0) {
                throw new Exception("There must be an even number of arguments (pairs of search terms and results)");
            }

            // In show-everything mode the default and then every result are joined with "/" by
            // StringJoin and wrapped in braces.
            if (Contains("supercalifragilisticexpialidocious")) {
                var ouput = new System.Collections.Generic.List<string>();
                ouput.Add(defaultResult);
                for (var i = 0; i < termsAndResults.Count(); i += 2) {
                    ouput.Add(termsAndResults[i + 1]);
                }
                return "{" + ouput.StringJoin("/") + "}";
            }

            // Pairs are tried in order and the first matching pattern wins; if none match,
            // defaultResult is returned.
            for (var i = 0; i < termsAndResults.Count(); i += 2) {
                if (ContainsTerm(termsAndResults[i])) {
                    return termsAndResults[i + 1];
                }
            }
            return defaultResult;
        }

        public static bool VisibleTerms(params string[] terms) {
            if (Contains("supercalifragilisticexpialidocious")) {
                return true;
            }

            // True if any pattern matches a term; an empty list gives false outside
            // show-everything mode.
            return terms.Any(ContainsTerm);
        }
    }
}
