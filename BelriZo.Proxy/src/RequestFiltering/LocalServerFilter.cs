/*
 * Decides whether a Fiddler proxy session targets this machine's own server and, if so, handles it
 * here instead of forwarding it. InterceptRequest marks CONNECT tunnels to the primary port to
 * pass through undecrypted, and answers plain requests to the proxy's own port with a redirect to
 * the HTTPS /Proxy page on the primary port. Both cases depend on IsLocalServerRequest, which
 * matches host names first and falls back to DNS.
 */
using BelriZo.Configuration;
using BelriZo.Proxy.Startup;
using Fiddler;
using Pleasant.Logging;

namespace BelriZo.Proxy.RequestFiltering
{
    public class LocalServerFilter : ILocalServerFilter
    {
        private readonly IProxyConfiguration _proxyConfiguration;
        private readonly IHostnameAuthority _hostnameAuthority;
        private readonly int _passwordServerPort;

        public LocalServerFilter(IProxyConfiguration proxyConfiguration, IHostnameAuthority hostnameAuthority,
            IPrimaryPortProvider primaryPortProvider)
        {
            _proxyConfiguration = proxyConfiguration;
            _hostnameAuthority = hostnameAuthority;
            // The primary port is read once here, so later checks compare against its value at
            // construction.
            _passwordServerPort = primaryPortProvider.Port;
        }

        public bool InterceptRequest(Session session)
        {
            if ((session.HTTPMethodIs("CONNECT")) && (session.port == _passwordServerPort) && (IsLocalServerRequest(session)))
            {
                // Fiddler's x-no-decrypt flag keeps the tunnel from being decrypted; returning
                // true reports the session as handled.
                session["x-no-decrypt"] = "Password Manager";
                return true;
            }

            if ((session.port == _proxyConfiguration.Port) && (IsLocalServerRequest(session)))
            {
                string host = session.hostname + ":" + _passwordServerPort;
                // Builds the response locally without contacting any upstream server; only its
                // headers are set below.
                session.utilCreateResponseAndBypassServer();
                session.oResponse.headers.HTTPResponseCode = 302;
                session.oResponse.headers.HTTPResponseStatus = "302 Found";
                var bodyText = "https://" + host + "/Proxy";
                session.oResponse.headers["Location"] = bodyText;
                session.oResponse.headers["Content-Type"] = "text/html; charset=utf-8";
                return true;
            }

            return false;
        }

        private static readonly ILog Log = LogManager.GetCurrentClassLogger();


        private bool IsLocalServerRequest(Session session)
        {
            if (session.HostnameIs("localhost")) return true;
            if (session.HostnameIs(_hostnameAuthority.GetHostName(session))) return true;
            // Also accepts the qualified name host.domain, and only when both parts are non-null.
            if ((_hostnameAuthority.GetHostName(session) != null)
                && (_hostnameAuthority.GetDomain() != null)
                && session.HostnameIs(_hostnameAuthority.GetHostName(session) + "." + _hostnameAuthority.GetDomain()))
                return true;

            // Resolving the empty string yields this machine's own addresses, so a match on
            // loopback or any local address counts as local; lookup errors are not caught here.
            var sessionAddresses = System.Net.Dns.GetHostAddresses(session.hostname);
            var localAddresses = System.Net.Dns.GetHostAddresses(string.Empty);

            foreach (var destinationAddress in sessionAddresses)
            {
                if (System.Net.IPAddress.IsLoopback(destinationAddress)) return true;

                foreach (var sourceAddress in localAddresses)
                {
                    if (destinationAddress.Equals(sourceAddress)) return true;
                }
            }

            return false;
        }
    }
}
