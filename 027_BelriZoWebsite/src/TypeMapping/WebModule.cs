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

			typeMappings.Register<IRouteConfigProvider, RouteConfig>();
			typeMappings.Register<IWebApiConfigProvider, WebApiConfig>();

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
		public int Port => 10001;
	}
}
