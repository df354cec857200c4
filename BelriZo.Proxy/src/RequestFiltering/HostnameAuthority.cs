using System.Net;
using System.Net.NetworkInformation;
using BelriZo.Configuration;
using Fiddler;
using Pleasant.Logging;

namespace BelriZo.Proxy.RequestFiltering
{
    /// <summary>
    /// Supplies the local host name, the domain and the address clients are pointed to for the
    /// password server.
    /// </summary>
    public class HostnameAuthority : IHostnameAuthority
    {
        private readonly IHostNameConfigurationWrapper _hostNameConfigurationWrapper;
        private readonly IPrimaryPortProvider _primaryPortProvider;
        private readonly string _machineName;
        private readonly string _domain;
        private string _serverAddress;

        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        public HostnameAuthority(IHostNameConfigurationWrapper hostNameConfigurationWrapper, IPrimaryPortProvider primaryPortProvider)
        {
            _hostNameConfigurationWrapper = hostNameConfigurationWrapper;
            _primaryPortProvider = primaryPortProvider;

            // A failure here is only logged, leaving the machine and domain names null for the
            // life of this instance.
            try
            {
                IPGlobalProperties properties = IPGlobalProperties.GetIPGlobalProperties();
                _machineName = properties.HostName;
                _domain = properties.DomainName;
            }
            catch (System.Exception ex)
            {
                Log.Error("Unable to get local machine or domain name.", ex);
            }
        }

        /// <remarks>
        /// Fiddler may not work properly on Windows 10 if you set this to the FQDN rather than the hostname.
        /// </remarks>
        public string GetHostName(Session session)
        {
            return _machineName;
        }

        /// <remarks>
        /// We are leaving open the option to filter by domain.
        /// </remarks>
        public string GetDomain()
        {
            return _domain;
        }

        /// <summary>
        /// Computed once and cached; changes to configuration or port after the first call are not
        /// picked up.
        /// </summary>
        public string GetServerAddress()
        {
            return _serverAddress ?? (_serverAddress = GetServerAddressInternal());
        }

        private string GetServerAddressInternal()
        {
            int port = _primaryPortProvider.Port;
            string serverIp = _hostNameConfigurationWrapper.ServerIp;

            /// If an IP if configured, always point the client directly to this address.
            /// This supercedes the hostname configured.
            IPAddress ip;

            // A configured IP wins only if it parses; an unparseable value falls through to the
            // host name.
            if (serverIp != null && IPAddress.TryParse(serverIp, out ip))
            {
                var serverAddress = serverIp + ":" + port;

                return serverAddress;
            }

            var serverHostname = _hostNameConfigurationWrapper.ServerHostname;

            if (!string.IsNullOrWhiteSpace(serverHostname))
            {
                var serverAddress = serverHostname + ":" + port;

                return serverAddress;
            }

            // Used when neither an IP nor a host name is configured, e.g. "localhost:8877" with
            // the default port.
            return "localhost:" + port;
        }
    }
}
