using BelriZo.Business;

namespace BelriZo.Proxy.Rdp
{
	public class ProxyRdpConfiguration : IProxyRdpConfiguration
	{
		/// <summary>
		/// The defaults the settings page uses for an address that is not set.
		/// </summary>
		public ProxyRdpConfiguration()
		{
			IpAddress = "127.0.0.1";
			Port = 7070;
		}

		/// <summary>
		/// From the setting "address:port"; a part that is missing keeps its default.
		/// </summary>
		public ProxyRdpConfiguration(UserSettings settings) : this()
		{
			var parts = (settings.RdpProxyAddress ?? "").Split(':');
			if (parts.Length > 1)
			{
				IpAddress = parts[0];
				int port;
				if (int.TryParse(parts[1], out port)) Port = port;
			}
		}

		public string IpAddress { get; private set; }
		public int Port { get; private set; }
	}
}
