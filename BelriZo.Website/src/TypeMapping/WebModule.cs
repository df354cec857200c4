/*
 * Registers the web layer's controllers, route and Web API configuration, port provider and typed
 * repository registrator. It also registers itself as a singleton IPrimaryAssemblyProvider whose
 * primary assembly is the one declaring this module. BuildDebug maps the port provider to one with
 * a constant port.
 */
using CommonServiceLocator;
using Pleasant.DependencyInjection;
using Pleasant.EnvironmentInfo;
using Pleasant.Extensions;
using Pleasant.Web.Mvc;
using Pleasant.Web.Mvc.Config;
using BelriZo.Configuration;

namespace BelriZo.Website.TypeMapping
{
	public class WebModule : ITypeMappingModule, IPrimaryAssemblyProvider
	{
		public TypeMappingModuleLevel Level
		{
			get { return new WebModuleLevel(); }
		}

		public void Build(TypeMappingCollection typeMappings)
		{
			typeMappings.RegisterModuleControllers(this);
			// The account pages are BelriZoAccountController's; the proxy portal's sign-in controller derives from the
			// same base, and registering the controllers gave the base to whichever came last.
			typeMappings.Unregister(typeof(BeltaTor.Mvc.Controllers.Account.AccountController));
			// After the scan, the account controller base type is pointed explicitly at
			// BelriZoAccountController, with one instance per web request.
			typeMappings.Register(typeof(BeltaTor.Mvc.Controllers.Account.AccountController), typeof(Controllers.BelriZoAccountController), new InstancePerWebRequest());

			typeMappings.Register<IRouteConfigProvider, RouteConfig>();
			typeMappings.Register<IWebApiConfigProvider, WebApiConfig>();
			typeMappings.Register<IPrimaryPortProvider, PrimaryPortProvider>();
			typeMappings.Register<BelriZo.Web.IBelriZoTypedRepositoryRegistrator, BelriZoTypedRepositoryRegistrator>();

			// The factory returns this module, so the provider resolves to the same instance that
			// built these mappings.
			typeMappings.Register<IPrimaryAssemblyProvider>(x => this, InstanceScope.Singleton);
		}

		public void BuildDebug(TypeMappingCollection typeMappings)
		{
			typeMappings.Register<IPrimaryPortProvider, DevelopmentPrimaryPortProvider>();
		}

		public System.Reflection.Assembly PrimaryAssembly
		{
			get { return GetType().Assembly; }
		}
	}

	class DevelopmentPrimaryPortProvider : IPrimaryPortProvider
	{
		/// <summary>
		/// The port is the constant 10001.
		/// </summary>
		public int Port => 10001;
	}
}
