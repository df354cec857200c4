/*
 * Builds a regex that finds a password in a URL whether each character appears literally or as
 * AntiXSS percent-encoding. Upper- and lower-case hex are both accepted in the escapes. Each
 * character's alternatives are grouped with HtmlPasswordRegex.BuildRegexOrExpression.
 */
using System.Collections.Generic;
using System.Text;
using Microsoft.Security.Application;

namespace BelriZo.Proxy.PasswordBlocking
{
    public class UrlPasswordRegex : IUrlPasswordRegex
    {
        public string GetRegexPattern(string password)
        {
            var regexPatternBuilder = new StringBuilder();
            foreach (var characterSpot in password)
            {
                var character = characterSpot.ToString();

                var alternateValues = new List<string> { characterSpot.ToString() };

                var urlEncoded = Microsoft.Security.Application.Encoder.UrlEncode(character);
                if (urlEncoded != character)
                {
                    alternateValues.Add(urlEncoded.ToUpper());
                    // Example: an encoding "%2f" adds "%2F" and "%2f". When both cases are equal,
                    // as in an all-digit escape like "%20", only one copy is added.
                    if (urlEncoded.ToUpper() != urlEncoded.ToLower())
                    {
                        alternateValues.Add(urlEncoded.ToLower());
                    }
                }

                regexPatternBuilder.Append(HtmlPasswordRegex.BuildRegexOrExpression(alternateValues));
            }
            return regexPatternBuilder.ToString();
        }
    }
}
