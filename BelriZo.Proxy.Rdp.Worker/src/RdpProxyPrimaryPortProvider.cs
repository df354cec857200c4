namespace BelriZo.Proxy.Rdp.Worker
{
    using System.Configuration;
    using BelriZo.Configuration;

    public class RdpProxyPrimaryPortProvider : IPrimaryPortProvider
    {
        public const string PortName = "PrimaryPort";

        /// <summary>
        /// The web site's port: as the server that started this separate process hands it on (in its environment),
        /// else its appSetting PrimaryPort.
        /// </summary>
        public int Port
        {
            get { return int.Parse(System.Environment.GetEnvironmentVariable(PortName) ?? ConfigurationManager.AppSettings[PortName]); }
        }
    }
}
