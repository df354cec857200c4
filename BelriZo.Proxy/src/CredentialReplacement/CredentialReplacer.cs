using BelriZo.Proxy.PasswordBlocking;
using Fiddler;
using BelriZo.Business.Data;
using Pleasant.Logging;

namespace BelriZo.Proxy.CredentialReplacement
{
    public class CredentialReplacer : ICredentialReplacer
    {
        private readonly ICredentialLookup _credentialLookup;
        private readonly IReplacementLogger _replacementLogger;
        private readonly IPasswordBlocker _passwordBlocker;

        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        public CredentialReplacer(ICredentialLookup credentialLookup, IReplacementLogger replacementLogger, IPasswordBlocker passwordBlocker)
        {
            _credentialLookup = credentialLookup;
            _replacementLogger = replacementLogger;
            _passwordBlocker = passwordBlocker;
        }

        /// <summary>
        /// Swaps at most one stored credential's placeholders into the request and logs that swap.
        /// </summary>
        public void Replace(Session session, IProxyData proxyData, EncodingEnum encoding)
        {
            ReplacePlaceholders(session, proxyData, encoding);
        }

        private void ReplacePlaceholders(Session session, IProxyData proxyData, EncodingEnum encoding)
        {
            /// We always search full URLs, whether they be encoded or not. 
            var url = session.fullUrl;

            var username = proxyData.User.UserName;
            var ip = session.clientIP;

            /// Load the dummy credential info for the request's URL.
            var dummyCredentialInfoList = _credentialLookup.GetPlaceholderInfoForUrl(url, username, ip);
            // An empty list means nothing applies to this URL for this user.
            var len = dummyCredentialInfoList.Count;

            if (len == 0)
            {
                return;
            }

            // The list is in lookup order, and the first credential that replaces anything ends
            // the loop.
            for (var i = 0; i < len; i++)
            {
                var currentPlaceholder = dummyCredentialInfoList[i];
                var encodedPlaceholderUsername = currentPlaceholder.DummyUsername;
                var encodedPlaceholderPassword = currentPlaceholder.DummyPassword;
                var encodedRealUsername = currentPlaceholder.Username;
                var encodedRealPassword = currentPlaceholder.Password;
                var didReplacement = false;

                /// RDP, MSSQL, and AD People Finder.
                if (encoding == EncodingEnum.Base64)
                {
                    // Basic authentication is rewritten with the real pair when the header holds
                    // this credential's placeholder password.
                    var basicAuthReplaceSuccess = BasicAuthHoldsPlaceholder(session, encodedPlaceholderPassword)
                        && SessionExtensions.ReplaceBasicAuthentication(session, encodedRealUsername, encodedRealPassword);

                    if (basicAuthReplaceSuccess)
                    {
                        didReplacement = true;

                        /// Because this is a Base64 (i.e. RDP) exception, this is the only place to check to see if the placeholder in question
                        /// is in the request body and blank it. We cannot blank using the _passwordBlocker.BlockPasswordsInSession method
                        /// because RDP xtml is stored as binary data, and is difficult to find if stored as a string.
                        _passwordBlocker.TagSessionWithPassword(session, encodedPlaceholderPassword, encodedRealPassword);
                    }
                }

                /// Look in the request body (irrespective of where we find the password - we can allow a dummy username in
                /// the authentication header).
                var dummyUserNameReplaceResult = SessionExtensions.ReplaceSingleInRequest(session, encodedPlaceholderUsername, encodedRealUsername, EncodingEnum.None);

                if (dummyUserNameReplaceResult)
                {
                    Log.DebugFormat("Replacing placeholder username {0} on url: {1}", encodedPlaceholderUsername, url);
                    didReplacement = true;
                }

                // Username and password are tried independently, so one can be swapped without the
                // other.
                var dummyPasswordReplaceResult = SessionExtensions.ReplaceSingleInRequest(session, encodedPlaceholderPassword, encodedRealPassword, EncodingEnum.None);

                if (dummyPasswordReplaceResult)
                {
                    Log.DebugFormat("Replacing placeholder password on url: {0}", url);
                    didReplacement = true;

                    _passwordBlocker.TagSessionWithPassword(session, encodedPlaceholderPassword, encodedRealPassword);
                }

                /// Log the replacement if successful.
                if (didReplacement)
                {
                    _replacementLogger.LogReplacement(username, ip, currentPlaceholder.CredentialId, url);
                    // Later credentials for the same URL are not tried once one has been applied.
                    return;
                }
            }
        }

        private static bool BasicAuthHoldsPlaceholder(Session session, string placeholderPassword)
        {
            const string prefix = "Basic ";
            var header = session.RequestHeaders["Authorization"];
            if (string.IsNullOrEmpty(header) || !header.StartsWith(prefix, System.StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            try
            {
                var decoded = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(header.Substring(prefix.Length).Trim()));
                var separator = decoded.IndexOf(':');
                return separator >= 0 && decoded.Substring(separator + 1) == placeholderPassword;
            }
            catch (System.FormatException)
            {
                return false;
            }
        }
    }
}
