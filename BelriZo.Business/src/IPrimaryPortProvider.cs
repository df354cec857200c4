namespace BelriZo.Configuration
{
    /// <summary>
    /// The port the server's web site answers on (shown in the server information, used by the proxies).
    /// </summary>
    public interface IPrimaryPortProvider
    {
        int Port { get; }
    }
}
