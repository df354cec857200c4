/*
 * Reads the ServerIP and ServerHostname app settings once, at construction; a value is null when
 * its key is absent from the configuration.
 */
using System.Configuration;

namespace BelriZo.Proxy.RequestFiltering
{
    public class HostNameConfigurationWrapper : IHostNameConfigurationWrapper
    {
        public string ServerIp { get; private set; }
        public string ServerHostname { get; private set; }

        public HostNameConfigurationWrapper()
        {
            ServerIp = ConfigurationManager.AppSettings["ServerIP"];
            ServerHostname = ConfigurationManager.AppSettings["ServerHostname"];
        }
    }
}
