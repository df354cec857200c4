// Stands in for the AntiXSS library (not served here): its encoders for HTML attributes and URLs, handed on to the
// framework's System.Web and System.Uri encoders.
using System;
using System.Web;

namespace Microsoft.Security.Application
{
    public static class Encoder
    {
        /// <summary>The text safe in a quoted HTML attribute value (&amp;, &lt;, quotes as entities).</summary>
        public static string HtmlAttributeEncode(string input)
        {
            return HttpUtility.HtmlAttributeEncode(input);
        }

        /// <summary>Everything but unreserved characters as UTF-8 %XX escapes (a space as %20).</summary>
        public static string UrlEncode(string input)
        {
            return Uri.EscapeDataString(input);
        }
    }
}
