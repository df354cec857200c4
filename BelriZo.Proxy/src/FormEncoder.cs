using Fiddler;
using System.Web;

namespace BelriZo.Proxy
{
    /// <summary>
    /// Conform to x-www-form-urlencoded standard. Note there are several versions
    /// of these standards, not all with the exact same rules. Additional mods may
    /// be necessary. 
    /// </summary>
    public static class FormEncoder
    {
        private const string ContentType = "application/x-www-form-urlencoded";

        /// <summary>
        /// Encodes only when the request claims form URL encoding; other bodies get the raw value.
        /// </summary>
        public static string Encode(Session session, string input)
        {
            var contentType = session.oRequest.headers["Content-Type"];
            if (!string.IsNullOrEmpty(contentType) && contentType.Contains(ContentType))
            {
                return HttpUtility.UrlEncode(input);
            }

            return input;
        }
    }
}
