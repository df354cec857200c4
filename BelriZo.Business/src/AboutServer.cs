/*
 * Holds descriptive server details, each as a settable string, with no logic or validation of its
 * own.
 */
namespace BelriZo.Business
{
    public class AboutServer
    {
        public string ServerVersion { get; set; }
        public string NetVersion { get; set; }
        public string OsVersion { get; set; }
        public string PortSettings { get; set; }
        public string DnsInformation { get; set; }
        public string Ping { get; set; }
    }
}
