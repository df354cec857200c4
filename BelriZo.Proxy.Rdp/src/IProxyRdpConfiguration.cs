namespace BelriZo.Proxy.Rdp
{
	/// <summary>
	/// The address RDP clients are sent to and the port the RDP proxy listens on.
	/// </summary>
	public interface IProxyRdpConfiguration
	{
		string IpAddress { get; }
		int Port { get; }
	}
}
