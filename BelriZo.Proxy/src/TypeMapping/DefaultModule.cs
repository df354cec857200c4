/*
 * Maps each proxy interface to its implementation for the Pleasant container; only ProxyServerHost
 * and NullDatabaseEngineService are marked Singleton, and the rest use the default scope.
 * BuildDebug adds nothing.
 */
using BelriZo.Proxy.CredentialReplacement;
using BelriZo.Proxy.DelayMode;
using BelriZo.Proxy.RequestFiltering;
using BelriZo.Proxy.Certificates;
using Fiddler;
using BelriZo.Business;
using Pleasant.DependencyInjection;
using BelriZo.Proxy.Authentication;
using BelriZo.Proxy.CredentialPreFilter;
using BelriZo.Proxy.MultiTenantDemo;
using BelriZo.Proxy.PasswordBlocking;
using BelriZo.Proxy.Startup;

namespace BelriZo.Proxy.TypeMapping
{
	public class DefaultModule : ITypeMappingModule
	{
		public void Build(TypeMappingCollection typeMappings)
		{
			// ProxyServerHost.Initialize creates ProxyBusinessLayer directly rather than resolving
			// this mapping.
			typeMappings.Register<IProxyBusinessLayer, ProxyBusinessLayer>();
			typeMappings.Register<IAuthenticator, Authenticator>();
			typeMappings.Register<IBeforeResponseHandler, BeforeResponseHandler>();
			typeMappings.Register<ICertificateProvider3, Certificates.BCCertMaker>();
			typeMappings.Register<ICredentialLookup, CredentialLookup>();
			typeMappings.Register<ICredentialReplacer, CredentialReplacer>();
			typeMappings.Register<IDataContextProvider, DataContextProvider>();
			typeMappings.Register<IDelayService, DelayService>();
			typeMappings.Register<IEarlyRedirectChecker, EarlyRedirectChecker>();
			typeMappings.Register<IFiddlerService, FiddlerService>();
			typeMappings.Register<IFirewallRules, FirewallRules>();
			typeMappings.Register<IHostNameConfigurationWrapper, HostNameConfigurationWrapper>();
			typeMappings.Register<IHtmlPasswordReplacement, HtmlPasswordReplacement>();
			typeMappings.Register<IHtmlPasswordRegex, HtmlPasswordRegex>();
			typeMappings.Register<ILicenseService, LicenseService>();
			typeMappings.Register<ILocalServerFilter, LocalServerFilter>();
			typeMappings.Register<INullServicesFactory, NullServicesFactory>();
			// IPlaceholderFilter gets two registrations, which the interface's Injectable(Many)
			// attribute allows; ProxyServerHost.Initialize builds the same two by hand, the basic
			// one first.
			typeMappings.Register<IPlaceholderFilter, PlaceholderFilter>();
			typeMappings.Register<IPlaceholderFilter, BasicAuthenticationPlaceholderFilter>();
			typeMappings.Register<IProxyRedirectService, ProxyRedirectService>();
			typeMappings.Register<IProxyServer, ProxyServer>();
			typeMappings.Register<IPasswordBlocker, PasswordBlocker>();
			typeMappings.Register<IReplacementLogger, HttpReplacementLogger>();
			typeMappings.Register<IRequestFilter, RequestFilter>();
			typeMappings.Register<IUrlMatchingFilter, UrlMatchingFilter>();
			typeMappings.Register<IUrlPasswordReplacement, UrlPasswordReplacement>();
			typeMappings.Register<IUrlPasswordRegex, UrlPasswordRegex>();
			// Default scope here, whereas Initialize shares one DelayTimer that it creates itself.
			typeMappings.Register<IDelayTimer, DelayTimer>();
			// Singleton, so every resolution of IProxyServerHost shares one instance along with
			// its ProxyServices and server fields.
			typeMappings.Register<IProxyServerHost, ProxyServerHost>(InstanceScope.Singleton);
			typeMappings.Register<ICertificateAuthorityInfo, CertificateAuthorityInfo>();
			typeMappings.Register<IHostnameAuthority, HostnameAuthority>();
			typeMappings.Register<IProxyDomainFilter, ProxyDomainFilter>();
			// Registered as Singleton, but ProxyServerHost.Initialize creates its own
			// NullDatabaseEngineService, so ProxyServices holds a different instance from the one
			// resolved here.
			typeMappings.Register<MultiTenantDemo.IDatabaseEngineService, NullDatabaseEngineService>(InstanceScope.Singleton);
		}

		public void BuildDebug(TypeMappingCollection typeMappings)
		{
		}

		/// <summary>
		/// Returns a new DefaultModuleLevel on each read.
		/// </summary>
		public TypeMappingModuleLevel Level
		{
			get { return new DefaultModuleLevel(); }
		}
	}
}
