namespace BelriZo.Proxy.Rdp.Worker
{
    using System.Configuration;
    using BelriZo.Configuration;

    public class RdpProxyPrimaryPortProvider : IPrimaryPortProvider
    {
        /// <summary>
        /// The web site's port, which this separate process reads from its appSetting PrimaryPort.
        /// </summary>
        public int Port
        {
            get { return int.Parse(ConfigurationManager.AppSettings["PrimaryPort"]); }
        }
    }
}
