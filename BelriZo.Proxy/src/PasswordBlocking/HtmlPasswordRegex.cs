/*
 * Builds a regex that finds a password in HTML however each character is written: literally, in
 * the AntiXSS HTML-attribute encoding, or as a decimal numeric entity. Each character becomes a
 * group of escaped alternatives, and the groups are concatenated in order. The pattern therefore
 * matches the password with any mix of encodings across characters. BuildRegexOrExpression is also
 * used by the URL pattern builder.
 */
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Security.Application;

namespace BelriZo.Proxy.PasswordBlocking
{
    public class HtmlPasswordRegex : IHtmlPasswordRegex
    {
        public string GetRegexPattern(string password)
        {
            var regexPatternBuilder = new StringBuilder();
            foreach (var characterSpot in password)
            {
                var character = characterSpot.ToString();

                // The literal always comes first. An encoding identical to the literal is not
                // added again.
                var alternateValues = new List<string> { characterSpot.ToString() };

                var htmlAttributeEncoded = Microsoft.Security.Application.Encoder.HtmlAttributeEncode(character);
                if (htmlAttributeEncoded != character)
                {
                    alternateValues.Add(htmlAttributeEncoded);
                }

                var manualEncoded = ManualEncoding(characterSpot);
                if (manualEncoded != character)
                {
                    alternateValues.Add(manualEncoded);
                }

                regexPatternBuilder.Append(BuildRegexOrExpression(alternateValues));
            }
            return regexPatternBuilder.ToString();
        }

        /// <summary>
        /// Example: ["!", "&amp;#33;"] gives "(!|&amp;\#33;)", because Regex.Escape escapes '#'. A
        /// single entry such as ["a"] gives "a" with no group. The list must not be empty.
        /// </summary>
        public static string BuildRegexOrExpression(List<string> alternates)
        {
            var regexPatternBuilder = new StringBuilder();
            regexPatternBuilder.Append(Regex.Escape(alternates[0]));
            for (int i = 1; i < alternates.Count; i++)
            {
                regexPatternBuilder.AppendFormat("|{0}", Regex.Escape(alternates[i]));
            }
            var orExpression = regexPatternBuilder.ToString();

            if (alternates.Count > 1)
            {
                return string.Format("({0})", orExpression);
            }
            return orExpression;
        }

        /// <summary>
        /// Letters and digits, including non-ASCII ones, are returned unchanged. Other characters
        /// use their UTF-16 code unit, so a surrogate pair becomes two entities.
        /// </summary>
        private string ManualEncoding(char c)
        {
            if (char.IsLetterOrDigit(c))
            {
                return c.ToString();
            }

            // Decimal numeric entity. For example, '!' becomes "&#33;".
            return string.Format("&#{0};", ((int)c));
        }
    }
}
