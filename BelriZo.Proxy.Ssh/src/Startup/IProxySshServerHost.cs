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

        /// <summary>The port and key the running proxy uses (the key is made on the first start).</summary>
        IProxySshConfiguration Configuration { get; }
    }
}
