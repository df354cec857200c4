/*
 * Replaces every match of the password's HTML-aware pattern in a body with the replacement text.
 */
using System.Text.RegularExpressions;

namespace BelriZo.Proxy.PasswordBlocking
{
    public class HtmlPasswordReplacement : IHtmlPasswordReplacement
    {
        private readonly IHtmlPasswordRegex _htmlPasswordRegex;

        public HtmlPasswordReplacement(IHtmlPasswordRegex htmlPasswordRegex)
        {
            _htmlPasswordRegex = htmlPasswordRegex;
        }

        public string ReplaceInBody(string body, string replacementMessage, string password)
        {
            var regexPattern = _htmlPasswordRegex.GetRegexPattern(password);
            // The pattern is rebuilt and compiled on every call. The replacement is read as a
            // regex replacement string, so "$" sequences in it act as substitutions.
            var regex = new Regex(regexPattern);
            return regex.Replace(body, replacementMessage);
        }
    }
}
