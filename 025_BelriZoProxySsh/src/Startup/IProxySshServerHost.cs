namespace BelriZo.Proxy.Ssh.Startup
{
    /// <summary>
    /// Starts and stops the SSH proxy; UpdateConfiguration applies changed settings to a running one.
    /// </summary>
    public interface IProxySshServerHost
    {
        void Start();
        void Stop();
        void UpdateConfiguration();
    }
}
