/*
 * Rewrites a Fiddler request by replacing a placeholder string, either in the body or in a Basic
 * Authorization header. A body replacement happens only when the formatted placeholder occurs
 * exactly once. Each candidate form is tried first as a query-string value preceded by "=" and
 * then as a double-quoted value, in both URL-encoded and raw variants. The first form that matches
 * exactly once is replaced, and no later form is tried.
 */
using System;
using System.Linq;
using System.Text;
using Fiddler;

namespace BelriZo.Proxy
{
    public static class SessionExtensions
    {
        public static bool ReplaceSingleInRequest(Session session, string original, string replacement, EncodingEnum encoding)
        {
            // Protect against null or empty request bodies.
            if (session.RequestBody == null)
            {
                return false;
            }

            // An empty body has nothing to replace, so false is returned without touching the
            // session.
            var body = session.GetRequestBodyAsString();

            if (body.Length == 0)
            {
                return false;
            }

            if (encoding == EncodingEnum.Encoded)
            {
                return ReplaceSingleInternal(session, body, original, replacement, true);
            }

            if (encoding == EncodingEnum.Raw)
            {
                return ReplaceSingleInternal(session, body, original, replacement, false);
            }

            // Any other encoding, such as the None that CredentialReplacer passes, tries the
            // encoded forms first and falls back to the raw ones.
            var encodedScenario = ReplaceSingleInternal(session, body, original, replacement, true);

            if (encodedScenario)
            {
                return true;
            }

            var rawScenario = ReplaceSingleInternal(session, body, original, replacement, false);
            return rawScenario;
        }

        private static bool ReplaceSingleInternal(Session session, string body, string original, string replacement, bool isEncoded)
        {
            var queryResult = ReplaceSingleInternalSpecific(session, body, original, replacement, isEncoded, TransferTypeEnum.QueryString);

            if (queryResult)
            {
                return true;
            }

            /// If the query was unable to be replaced, test as "quoted" (post) 
            var unquotedResult = ReplaceSingleInternalSpecific(session, body, original, replacement, isEncoded, TransferTypeEnum.Quoted);

            if (unquotedResult)
            {
                return true;
            }

            return false;
        }

        /// <remarks>
        /// If there is more than one match, do not replace, and return false.
        /// </remarks>
        private static bool ReplaceSingleInternalSpecific(Session session, string body, string original, string replacement, bool isEncoded, TransferTypeEnum type)
        {
            // The original and the replacement get the same wrapping, so the delimiter survives.
            // For example, a raw Quoted search for dummy becomes "dummy" in quotes and is replaced
            // by the real value in quotes.
            original = FormatString(session, original, isEncoded, type);
            replacement = FormatString(session, replacement, isEncoded, type);

            var numberOfMatches = NumberOfMatches(original, body);

            // Zero matches and two or more matches both leave the body untouched, so an ambiguous
            // placeholder is never partly replaced.
            if (numberOfMatches != MatchesEnum.One)
            {
                return false;
            }

            // string.Replace swaps every occurrence, but the count check above has already limited
            // this to a single one.
            var newBody = body.Replace(original, replacement);
            session.utilSetRequestBody(newBody);
            return true;
        }

        private static string FormatString(Session session, string item, bool isEncoded, TransferTypeEnum type)
        {
            var encodedItem = isEncoded ? FormEncoder.Encode(session, item) : item;
            var encodedQuote = isEncoded ? "%22" : "\"";

            switch (type)
            {
                case TransferTypeEnum.QueryString:
                    return "=" + encodedItem;
                case TransferTypeEnum.Quoted:
                    return encodedQuote + encodedItem + encodedQuote;
                default:
                    return encodedItem;
            }
        }

        private static MatchesEnum NumberOfMatches(string lookFor, string lookIn)
        {
            if (string.IsNullOrEmpty(lookFor))
            {
                return MatchesEnum.Zero;
            }

            if (string.IsNullOrEmpty(lookIn))
            {
                return MatchesEnum.Zero;
            }

            int index = lookIn.IndexOf(lookFor, 0, StringComparison.InvariantCulture);

            if (index == -1)
            {
                return MatchesEnum.Zero;
            }

            // The second search starts one character after the first hit, so overlapping
            // occurrences count too. For "aa" in "aaa", the first hit is at 0 and the second at 1,
            // which gives TwoOrMore.
            var index2 = lookIn.IndexOf(lookFor, index + 1, StringComparison.InvariantCulture);

            if (index2 == -1)
            {
                return MatchesEnum.One;
            }

            return MatchesEnum.TwoOrMore;
        }

        /// <summary>
        /// Returns true whenever a header named exactly "Authorization" with a value starting
        /// "Basic" exists, even if it held no placeholder. CredentialReplacer checks for the
        /// placeholder before calling this.
        /// </summary>
        public static bool ReplaceBasicAuthentication(Session session, string realUser, string realPass)
        {
            var userNameAndPasswordCombined = string.Join(":", realUser, realPass);
            var replacementString = Convert.ToBase64String(Encoding.UTF8.GetBytes(userNameAndPasswordCombined));
            var firstAuthorizationHeader = session.RequestHeaders.FirstOrDefault(httpRequestHeader => httpRequestHeader.Name.Equals("Authorization")
                 && httpRequestHeader.Value.StartsWith("Basic"));

            if (firstAuthorizationHeader == null)
            {
                return false;
            }

            // The value is split on spaces and the second part replaced, so "Basic X" becomes
            // "Basic " followed by the Base64 of UTF-8 "user:pass".
            var splitHeader = firstAuthorizationHeader.Value.Split(' ');
            splitHeader[1] = replacementString;
            firstAuthorizationHeader.Value = string.Join(" ", splitHeader);
            return true;
        }
    }
}
