/*
 * Builds the proxy's object graph by hand and starts or stops each proxy kind. Initialize wires
 * caches, filters, authenticator and request handler around one shared UnifiedCache and one
 * ProxyBusinessLayer, reads user settings for the SSH and RDP configurations, falls back to
 * defaults on any exception, and stores everything in ProxyServices. Start, Stop and
 * UpdateConfiguration read ProxyServices, so Initialize has to run before them. Web and SSH
 * servers run in-process and are kept in fields; RDP and MSSQL run as separate worker processes,
 * found again at stop time by process name or, under Mono, by command line.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using BelriZo.Proxy.CredentialPreFilter;
using BelriZo.Proxy.CredentialReplacement;
using BelriZo.Proxy.DelayMode;
using BelriZo.Proxy.Ssh.Startup;
using BelriZo.Proxy.Rdp.Worker;
using BelriZo.Proxy.RequestFiltering;
using Pleasant;
using Pleasant.DependencyInjection;
using Pleasant.Logging;
using Pleasant.Extensions;

namespace BelriZo.Proxy.Startup
{
	public class ProxyServerHost : IProxyServerHost
	{
		private static readonly ILog Log = LogManager.GetCurrentClassLogger();
		/// <summary>
		/// Set by Start for every proxy kind once licensed; Stop uses it only for Web, and only
		/// when it is non-null.
		/// </summary>
		private IProxyServer _proxyServer;
		/// <summary>
		/// Set only when Start runs for SSH; its null check guards Stop and UpdateConfiguration.
		/// </summary>
		private BelriZo.Proxy.Ssh.Startup.IProxySshServerHost _sshServer;

		/// <summary>
		/// Objects are created here except those fetched from Service; the one unifiedCache
		/// instance is shared by the cache manager, both placeholder filters, the URL matching
		/// filter, the credential lookup and the early redirect checker.
		/// </summary>
		public void Initialize()
		{
			var proxyConfiguration = new ProxyConfiguration();
			// One DelayTimer is shared by DelayService and ProxyServices.DelayTimer.
			var delayTimer = new DelayTimer();
			// Created directly rather than taken from Service, and passed to the certificate
			// store, the cache and both placeholder filters.
			var proxyContextProvider = new BelriZo.Business.ProxyBusinessLayer();
			var hostnameAuthority = Service.Get<IHostnameAuthority>();
			var licenseService = Service.Get<ILicenseService>();
			var businessLayer = Service.Get<BelriZo.Business.IBelriZoBusinessLayer>();
			var dataContextProvider = Service.Get<BelriZo.Proxy.CredentialReplacement.IDataContextProvider>();
			var primaryPortProvider = Service.Get<BelriZo.Configuration.IPrimaryPortProvider>();
			var proxyDomainProvider = new ProxyDomainProvider(Service.Get<BelriZo.Business.IGlobalSettings>());
			var rootCertStore = new BelriZo.Proxy.Certificates.RootCertificateStore(proxyContextProvider);
			var unifiedCache = new BelriZo.Proxy.CredentialPreFilter.UnifiedCache(proxyContextProvider);
			var cacheMgr = new BelriZo.Proxy.CredentialPreFilter.CacheManager(unifiedCache);
			var proxyMessagingService = new ProxyMessagingService(cacheMgr, proxyDomainProvider, this);
			var proxyRedirectService = new BelriZo.Proxy.Authentication.ProxyRedirectService(proxyDomainProvider);
			var localFilter = new BelriZo.Proxy.RequestFiltering.LocalServerFilter(proxyConfiguration, hostnameAuthority, primaryPortProvider);
			var delayService = new DelayService(proxyRedirectService, licenseService, delayTimer);
			var domainFilter = new BelriZo.Proxy.RequestFiltering.ProxyDomainFilter(proxyDomainProvider, hostnameAuthority);
			ICredentialLookup credentialLookup = new CredentialLookup(businessLayer, dataContextProvider, unifiedCache);
			ICredentialReplacer credentialReplacer = new CredentialReplacer(credentialLookup, Service.Get<IReplacementLogger>(), Service.Get<BelriZo.Proxy.PasswordBlocking.IPasswordBlocker>());
			BelriZo.Proxy.CredentialPreFilter.IPlaceholderFilter placeholderFilter = new PlaceholderFilter(proxyContextProvider, unifiedCache);
			BelriZo.Proxy.CredentialPreFilter.IPlaceholderFilter basicPlaceholderFilter = new BasicAuthenticationPlaceholderFilter(proxyContextProvider, unifiedCache);
			BelriZo.Proxy.CredentialPreFilter.IUrlMatchingFilter urlMatchingFilter = new UrlMatchingFilter(unifiedCache);
			// basicPlaceholderFilter is listed before placeholderFilter, and RequestFilter
			// receives them in that order.
			var requestFilter = new RequestFilter(urlMatchingFilter, new[] { basicPlaceholderFilter, placeholderFilter });
			BelriZo.Proxy.CredentialPreFilter.IEarlyRedirectChecker earlyRedirectChecker = new BelriZo.Proxy.CredentialPreFilter.EarlyRedirectChecker(unifiedCache);
			var authenticator = new Authentication.Authenticator(proxyRedirectService, Service.Get<BelriZo.Business.IProxyDataLayer>(), earlyRedirectChecker);
			// Combines the replacer, authenticator, local and domain filters, request filter and
			// delay service into the one handler stored in ProxyServices.
			BeforeRequestHandler beforeRequestHandler = new BelriZo.Proxy.BeforeRequestHandler(credentialReplacer, authenticator, localFilter, requestFilter, delayService, domainFilter);
			Ssh.IProxySshConfiguration sshConfiguration;
			MsSql.IProxyMsSqlConfiguration msSqlConfiguration;
			BelriZo.Proxy.Rdp.IProxyRdpConfiguration rdpConfiguration;
			try
			{
				// Any exception while reading settings with a null user switches all three
				// configurations to their parameterless constructors; MSSQL uses that constructor
				// in both branches.
				var currentUserSettings = new BelriZo.Business.SettingsBusinessLayer().ReadUserSettingsNoUser(null);
				sshConfiguration = new BelriZo.Proxy.Ssh.ProxySshConfiguration(currentUserSettings);
				rdpConfiguration = new BelriZo.Proxy.Rdp.ProxyRdpConfiguration(currentUserSettings);
				msSqlConfiguration = new MsSql.ProxyMsSqlConfiguration();
			}
			catch (Exception)
			{
				sshConfiguration = new Ssh.ProxySshConfiguration();
				msSqlConfiguration = new MsSql.ProxyMsSqlConfiguration();
				rdpConfiguration = new BelriZo.Proxy.Rdp.ProxyRdpConfiguration();
			}

			// Each Initialize call replaces ProxyServices, and the NullDatabaseEngineService here
			// is a new instance, not the one resolved from Service.
			ProxyServices = new ProxyServices(proxyMessagingService, proxyConfiguration, rootCertStore, delayTimer,
				proxyDomainProvider, beforeRequestHandler, new BelriZo.Proxy.MultiTenantDemo.NullDatabaseEngineService(), cacheMgr,
				sshConfiguration, rdpConfiguration, msSqlConfiguration);
		}
		/// <summary>
		/// Does nothing when LicenseService.HasProxy is false. _proxyServer is fetched for every
		/// type because the RDP case also uses it to create the proxy certificate. Any exception is
		/// logged with the type and rethrown.
		/// </summary>
		public void Start(ProxyType type)
		{
			if (LicenseService.HasProxy)
			{
				try
				{
					_proxyServer = Service.Get<IProxyServer>();

					switch (type)
					{
						case ProxyType.Ssh:
							Log.Info("Starting SSH SSO server.");
							_sshServer = Service.Get<IProxySshServerHost>();
							_sshServer.Start();
							// The proxies page shows the running proxy's key, which its first start makes.
							ProxyServices.SshConfiguration = _sshServer.Configuration;
							break;
						case ProxyType.Web:
							Log.Info("Starting HTTP SSO server.");
							_proxyServer.Start();
							break;
						case ProxyType.Rdp:
							Log.Info("Starting RDP SSO server.");
							// The firewall port is opened before the worker starts; Stop kills the
							// workers first and closes the port afterwards.
							ProxyFirewallRules.Open(ProxyServices.RdpConfiguration.Port);
							Rdp.Worker.Program.StartProcess(GetAssemblyFullPath(Assembly.GetAssembly(typeof(Rdp.Worker.Program))));
							_proxyServer.CreateProxyCertificate();
							break;
						case ProxyType.Mssql:
							Log.Info("Starting MSSQL SSO server.");
							ProxyFirewallRules.Open(ProxyServices.MsSqlConfiguration.Port);
							MsSql.Program.StartProcess(GetAssemblyFullPath(Assembly.GetAssembly(typeof(MsSql.Program))));
							break;
					}
				}
				catch (Exception ex)
				{
					Log.Error("Exception occurred starting " + type, ex);
					// A bare throw rethrows the same exception with its stack trace.
					throw;
				}
			}
		}
		private static string GetAssemblyFullPath(Assembly assembly, string subFolder = null)
		{
			var codeBase = assembly.CodeBase;
			if (codeBase == null || !codeBase.StartsWith("file:///"))
			{
				return Path.GetFullPath(assembly.Location);
			}
			var path = Path.GetFullPath(new Uri(codeBase).LocalPath);
			return Path.Combine(Path.GetDirectoryName(path), subFolder ?? "", Path.GetFileName(path));
		}
		/// <summary>
		/// SSH and Web return early when they were never started. RDP and MSSQL do not use fields:
		/// they kill every process matching the worker, whether or not this host started it, then
		/// close the port.
		/// </summary>
		public void Stop(ProxyType type)
		{
			switch (type)
			{
				case ProxyType.Ssh:
					if (_sshServer == null) return;
					Log.Info("Stopping SSH SSO server.");
					_sshServer.Stop();
					break;
				case ProxyType.Web:
					if (_proxyServer == null) return;
					Log.Info("Stopping HTTP SSO server.");
					_proxyServer.Stop();
					break;
				case ProxyType.Rdp:
					Log.Info("Stopping RDP SSO server.");
					WorkerProcesses(Assembly.GetAssembly(typeof(Rdp.Worker.Program))).ForEach(x => x.Kill());
					ProxyFirewallRules.Close(ProxyServices.RdpConfiguration.Port);
					break;
				case ProxyType.Mssql:
					Log.Info("Stopping MSSQL SSO server.");
					WorkerProcesses(Assembly.GetAssembly(typeof(MsSql.Program))).ForEach(x => x.Kill());
					ProxyFirewallRules.Close(ProxyServices.MsSqlConfiguration.Port);
					break;
			}
		}

		/// <summary>
		/// The worker's processes by its name; under Mono a worker runs as the runtime (mono-sgen), and is found by the
		/// program its command line names.
		/// </summary>
		private static Process[] WorkerProcesses(Assembly worker)
		{
			// Matches on the assembly's simple name, or on a mono process whose command line
			// contains the assembly's file name.
			var file = Path.GetFileName(worker.Location);
			return Process.GetProcesses().Where(x => IsWorker(x, worker.GetName().Name, file)).ToArray();
		}

		/// <summary>
		/// A process that exits while it is looked at is no worker (its name can no longer be read).
		/// </summary>
		private static bool IsWorker(Process process, string name, string file)
		{
			try
			{
				// ProcessName is compared exactly, and the command line is read only for processes
				// whose name starts with mono.
				return process.ProcessName == name || (process.ProcessName.StartsWith("mono") && CommandLine(process).Contains(file));
			}
			catch (InvalidOperationException)
			{
				return false;
			}
		}

		/// <summary>
		/// Reads the Linux /proc cmdline file, whose arguments are NUL-separated, so Contains still
		/// finds the file name; where /proc is missing or the process is gone, the read fails and
		/// the empty string means no match.
		/// </summary>
		private static string CommandLine(Process process)
		{
			try
			{
				return File.ReadAllText("/proc/" + process.Id + "/cmdline");
			}
			catch (Exception)
			{
				return "";
			}
		}

		public void UpdateConfiguration()
		{
			// Pushes settings to the SSH server only when it was started, the proxy is licensed
			// and SSH status is Running.
			if (_sshServer != null && LicenseService.HasProxy && ProxyServices.ProxyConfiguration.SshStatus == ProxyStatus.Running)
			{
				_sshServer.UpdateConfiguration();
				// Reads Configuration again after the update so that ProxyServices holds what the
				// server now reports.
				ProxyServices.SshConfiguration = _sshServer.Configuration;
			}
		}

		/// <summary>
		/// Null until Initialize sets it, so RDP and MSSQL start and stop, and the SSH status
		/// check, depend on Initialize running first.
		/// </summary>
		public IProxyServices ProxyServices { get; private set; }
		/// <summary>
		/// Forwards to ProxyServices, so it also needs Initialize first.
		/// </summary>
		public BelriZo.Proxy.RequestFiltering.IProxyDomainProvider ProxyDomainProvider
		{
			get { return ProxyServices.ProxyDomainProvider; }
		}
	}
}
