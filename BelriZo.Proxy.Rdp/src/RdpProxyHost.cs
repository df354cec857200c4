using System.Net;
using System.Net.Sockets;
using BelriZo.Business;
using BelriZo.Proxy.Rdp.Connection;
using BelriZo.Proxy.Rdp.ProxyBase;
using Pleasant.DependencyInjection;
using Pleasant.Logging;

namespace BelriZo.Proxy.Rdp
{
	/// <summary>
	/// Listens on the RDP proxy's port and takes each client as a named connection. The RDP session itself
	/// (X.224, TLS and the CredSSP exchange that would put the entry's login in place) is not in the source:
	/// each connection is logged and closed.
	/// </summary>
	public class RdpProxyHost
	{
		private static readonly ILog Log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Serves until the process ends.
		/// </summary>
		public void Start()
		{
			var configuration = new ProxyRdpConfiguration(Service.Get<ISettingsBusinessLayer>().ReadUserSettingsNoUser(null));
			var listener = new TcpListener(IPAddress.Any, configuration.Port);
			listener.Start();
			Log.InfoFormat("RDP proxy listening on port {0}.", configuration.Port);
			for (var count = 1; ; count++)
			{
				var client = listener.AcceptTcpClient();
				var state = new ConnectionStateBase(new ProxyConnectionBase("RDP connection " + count, client));
				Log.WarnFormat("{0} from {1} closed: the RDP session handling is not in this build.", state.Name, state.IpAddress);
				client.Close();
			}
		}
	}
}
