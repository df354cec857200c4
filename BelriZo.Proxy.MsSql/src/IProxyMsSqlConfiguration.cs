namespace BelriZo.Proxy.MsSql
{
    /// <summary>
    /// The port the MSSQL proxy listens on.
    /// </summary>
    public interface IProxyMsSqlConfiguration
    {
        int Port { get; }
    }
}
