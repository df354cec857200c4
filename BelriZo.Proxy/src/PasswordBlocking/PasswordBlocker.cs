/*
 * Links the two halves of password hiding through the Fiddler session. TagSessionWithPassword
 * stores the placeholder and the real password in session.Tag and turns on response buffering.
 * HidePasswordInResponse later reads that tag and replaces the password with the placeholder in
 * the response body and in any Location header. Sessions without a Tuple<string,string> tag are
 * left as they are, so the tag must be set before the response arrives.
 */
using System;
using Fiddler;

namespace BelriZo.Proxy.PasswordBlocking
{
    public class PasswordBlocker : IPasswordBlocker
    {
        private readonly IHtmlPasswordReplacement _htmlPasswordReplacement;
        private readonly IUrlPasswordReplacement _urlPasswordReplacement;

        private const string Location = "Location";

        public PasswordBlocker(IHtmlPasswordReplacement htmlPasswordReplacement, IUrlPasswordReplacement urlPasswordReplacement)
        {
            _htmlPasswordReplacement = htmlPasswordReplacement;
            _urlPasswordReplacement = urlPasswordReplacement;
        }

        public void TagSessionWithPassword(Session session, string placeholder, string password)
        {
            session.Tag = new Tuple<string, string>(placeholder, password);
            // Buffering holds the whole response so it can be rewritten before it reaches the
            // client.
            session.bBufferResponse = true;
        }

        public void HidePasswordInResponse(Session session)
        {
            var tag = session.Tag as Tuple<string,string>;
            if (tag != null)
            {
                // Content and transfer encodings such as gzip or chunked are removed first so the
                // body text can be matched.
                session.utilDecodeResponse();
                ReplaceInBody(session, tag.Item1, tag.Item2);
                ReplaceInHeader(session, tag.Item1, tag.Item2);
            }
        }

        /// <summary>
        /// Location uses the URL pattern instead of the HTML one, because a password in a redirect
        /// URL appears percent-encoded.
        /// </summary>
        private void ReplaceInHeader(Session session, string placeholder, string password)
        {
            var headers = session.oResponse.headers;

            if (headers != null)
            {
                if (headers[Location] != null)
                {
                    string value = _urlPasswordReplacement.ReplaceInUrl(headers[Location], placeholder, password);
                    headers[Location] = value;
                }
            }
        }

        private void ReplaceInBody(Session session, string placeholder, string password)
        {
            // The body is read as text using the response's charset and written back whole.
            string body = session.GetResponseBodyAsString();
            body = _htmlPasswordReplacement.ReplaceInBody(body, placeholder, password);
            session.utilSetResponseBody(body);
        }
    }
}
