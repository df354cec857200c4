namespace BelriZo.Proxy.Ssh
{
    /// <summary>
    /// The port the SSH proxy listens on and its server key (an RSA private key in PEM).
    /// </summary>
    public interface IProxySshConfiguration
    {
        int ServerPort { get; set; }
        string ServerKey { get; }
    }
}
