/*
 * Intercepts requests addressed to the proxy's own domain and sends them to the server address
 * given by the hostname authority. Fiddler session flags carry the host override and permit
 * certificate errors. Plain HTTP requests are answered by the proxy itself with a 301 to the HTTPS
 * form of the same URL.
 */
using Fiddler;
using Pleasant.Logging;


namespace BelriZo.Proxy.RequestFiltering
{
	public class ProxyDomainFilter : IProxyDomainFilter
	{
		private readonly IProxyDomainProvider _proxyDomainProvider;
		private readonly IHostnameAuthority _hostnameAuthority;

		public ProxyDomainFilter(IProxyDomainProvider proxyDomainProvider, 
			IHostnameAuthority hostnameAuthority)
		{
			_proxyDomainProvider = proxyDomainProvider;
			_hostnameAuthority = hostnameAuthority;
		}

		public bool InterceptRequest(Session session)
		{
			string proxyDomain = _proxyDomainProvider.ProxyDomain;
			// The hostname match is an exact string comparison.
			if (session.hostname == proxyDomain)
			{
				string serverAddress = _hostnameAuthority.GetServerAddress();
				Log.DebugFormat("Overriding host '{0}' with '{1}'", session.hostname, serverAddress);
				session["x-overrideHost"] = serverAddress;
				session["X-IgnoreCertErrors"] = "Proxy Server";
				RedirectHttpToHttps(session);

				return true;
			}
			return false;
		}

		private static void RedirectHttpToHttps(Session session)
		{
			// CONNECT requests are left alone because they open a tunnel rather than request a
			// page.
			if (!session.isHTTPS && !session.HTTPMethodIs("CONNECT"))
			{
				session.utilCreateResponseAndBypassServer();
				session.oResponse.headers.HTTPResponseCode = 301; // Redirect
				session.oResponse.headers.HTTPResponseStatus = "301 Moved Permanently";
				var location = session.fullUrl.Replace("http://", "https://");
				session.oResponse.headers["Location"] = location;
			}
		}

		private static readonly ILog Log = LogManager.GetCurrentClassLogger();
	}
}
