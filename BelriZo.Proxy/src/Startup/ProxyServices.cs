/*
 * Holds the services that one Initialize call wires together, so other code reaches the same
 * instances. Every property has a public setter, and the constructor only copies its eleven
 * arguments; ProxyServerHost later replaces SshConfiguration with the running server's
 * configuration.
 */
using BelriZo.Proxy.DelayMode;
using BelriZo.Proxy.MultiTenantDemo;
using BelriZo.Proxy.RequestFiltering;
using BelriZo.Proxy.Certificates;
using BelriZo.Proxy.CredentialPreFilter;
using BelriZo.Proxy.Ssh;
using BelriZo.Proxy.Rdp;
using BelriZo.Proxy.MsSql;

namespace BelriZo.Proxy.Startup
{
	public class ProxyServices : IProxyServices
	{
		public IProxyMessagingService ProxyMessagingService { get; set; }
		public IProxyConfiguration ProxyConfiguration { get; set; }
		/// <summary>
		/// Settable after construction; ProxyServerHost.Start and UpdateConfiguration overwrite it.
		/// </summary>
		public IProxySshConfiguration SshConfiguration { get; set; }
		public IProxyRdpConfiguration RdpConfiguration { get; set; }
		public IProxyMsSqlConfiguration MsSqlConfiguration { get; set; }
		public IRootCertificateStore RootCertificateStore { get; set; }
		public IDelayTimer DelayTimer { get; set; }
		public IProxyDomainProvider ProxyDomainProvider { get; set; }
		/// <summary>
		/// Typed as the concrete BeforeRequestHandler, not IBeforeRequestHandler.
		/// </summary>
		public BeforeRequestHandler BeforeRequestHandler { get; set; }
		public IDatabaseEngineService DatabaseEngineService { get; set; }
		public ICacheManager CacheManager { get; set; }

		/// <summary>
		/// No argument is checked, so a null argument stays null in its property.
		/// </summary>
		public ProxyServices(IProxyMessagingService proxyMessagingService,
			IProxyConfiguration proxyConfiguration,
			IRootCertificateStore rootCertificateStore,
			IDelayTimer delayTimer,
			IProxyDomainProvider proxyDomainProvider,
			BeforeRequestHandler beforeRequestHandler,
			IDatabaseEngineService databaseEngineService,
			ICacheManager cacheManager,
			IProxySshConfiguration sshConfiguration,
			IProxyRdpConfiguration rdpConfiguration,
			IProxyMsSqlConfiguration msSqlConfiguration)
		{
			ProxyMessagingService = proxyMessagingService;
			ProxyConfiguration = proxyConfiguration;
			RootCertificateStore = rootCertificateStore;
			DelayTimer = delayTimer;
			ProxyDomainProvider = proxyDomainProvider;
			BeforeRequestHandler = beforeRequestHandler;
			DatabaseEngineService = databaseEngineService;
			CacheManager = cacheManager;
			SshConfiguration = sshConfiguration;
			RdpConfiguration = rdpConfiguration;
			MsSqlConfiguration = msSqlConfiguration;
		}
	}
}
