/*
 * Server details returned by GetServerInfo; every value, the ping included, is kept as a string.
 */
namespace BelriZo.Client.ServiceModels
{
    public class SAboutServer
    {
        public string ServerVersion { get; set; }

        public string NetVersion { get; set; }

        public string OsVersion { get; set; }

        public string PortSettings { get; set; }

        public string DnsInformation { get; set; }

        public string Ping { get; set; }
    }
}
