namespace BelriZo.Proxy.MsSql
{
    public class ProxyMsSqlConfiguration : IProxyMsSqlConfiguration
    {
        /// <summary>
        /// The port the proxy page shows for MSSQL connections.
        /// </summary>
        public const int DefaultPort = 3333;

        public ProxyMsSqlConfiguration()
        {
            Port = DefaultPort;
        }

        public int Port { get; private set; }
    }
}
