/*
 * Replaces the password in a URL value with the replacement text. The text is URL-encoded first so
 * the substituted placeholder stays valid inside the URL.
 */
using System.Text.RegularExpressions;
using System.Web;
using Microsoft.Security.Application;

namespace BelriZo.Proxy.PasswordBlocking
{
    public class UrlPasswordReplacement : IUrlPasswordReplacement
    {
        private readonly IUrlPasswordRegex _urlPasswordRegex;

        public UrlPasswordReplacement(IUrlPasswordRegex urlPasswordRegex)
        {
            _urlPasswordRegex = urlPasswordRegex;
        }

        public string ReplaceInUrl(string value, string replacementMessage, string password)
        {
            var regexPattern = _urlPasswordRegex.GetRegexPattern(password);
            var regex = new Regex(regexPattern);
            // UrlEncode turns '$' into %24, so the encoded replacement contains no regex
            // substitution tokens. Spaces become '+'.
            var urlEncodedReplacement = HttpUtility.UrlEncode(replacementMessage);
            return regex.Replace(value, urlEncodedReplacement);
        }
    }
}
