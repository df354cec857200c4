using System;
using System.Security.Cryptography.X509Certificates;
using BelriZo.WindowsService;
using Pleasant.Logging;

namespace BelriZo.Proxy.Rdp
{
	public static class RdpProxyService
	{
		private static readonly ILog Log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// The server's certificate, which the proxy shows RDP clients.
		/// </summary>
		public static X509Certificate2 Certificate { get; private set; }

		/// <summary>
		/// Loads the server's configured certificate (CertificateHandler); without one the proxy still runs.
		/// </summary>
		public static void InitializeCertificate()
		{
			try
			{
				Certificate = CertificateHandler.FetchCertificate();
			}
			catch (Exception ex)
			{
				Log.Warn("RDP proxy: the server's certificate could not be read.", ex);
			}
			if (Certificate == null)
			{
				Log.Warn("RDP proxy: the server has no certificate.");
			}
		}
	}
}
