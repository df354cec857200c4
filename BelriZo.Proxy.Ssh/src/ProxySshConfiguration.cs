using BelriZo.Business;

namespace BelriZo.Proxy.Ssh
{
    public class ProxySshConfiguration : IProxySshConfiguration
    {
        /// <summary>
        /// The default port and no key yet.
        /// </summary>
        public ProxySshConfiguration() : this(GlobalSettings.SshProxyPortValue, null)
        {
        }

        /// <summary>
        /// Port and key come as stored in the settings.
        /// </summary>
        public ProxySshConfiguration(UserSettings settings) : this(settings.SshProxyPort, settings.SshServerKey)
        {
        }

        /// <summary>
        /// The key is kept as given; a null or blank key gives empty fingerprints.
        /// </summary>
        public ProxySshConfiguration(int serverPort, string serverKey)
        {
            ServerPort = serverPort;
            ServerKey = serverKey;
        }

        public int ServerPort { get; set; }
        public string ServerKey { get; }
    }
}
