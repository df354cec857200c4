using System.Net.Sockets;

namespace BelriZo.Proxy.Rdp.ProxyBase
{
	/// <summary>
	/// One client's connection to the proxy: a name for the log and the client's socket.
	/// </summary>
	public class ProxyConnectionBase
	{
		public ProxyConnectionBase(string name, TcpClient clientTcpClient)
		{
			Name = name;
			ClientTcpClient = clientTcpClient;
		}

		public string Name { get; private set; }
		public TcpClient ClientTcpClient { get; private set; }
	}
}
