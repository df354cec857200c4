using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Hosting;
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Routing;
using Pleasant.Web.Mvc.Activation;
using Pleasant.Web.Mvc.Config;
using Pleasant.Web.Mvc.Filters;
using Pleasant.Web.Mvc.ViewModel;

namespace Pleasant.Web.Mvc
{
    /// <summary>
    /// Starts the framework in the site: views embedded in the registered resource assemblies,
    /// view model metadata, the authorization required of actions without a permission attribute,
    /// the attribute routes of MVC and Web API (with the configured constraints; overrideable
    /// routes give way to others with the same template), then the application's own routes and
    /// Web API settings.
    /// </summary>
    public sealed class PleasantWebMvcActivator : IMvcModuleActivator
    {
        private readonly IEnumerable<IEmbeddedResourceAssembly> _resourceAssemblies;
        private readonly IPleasantWebMvcConfig _config;
        private readonly IRouteConfigProvider _routeConfigProvider;
        private readonly IWebApiConfigProvider _webApiConfigProvider;

        public PleasantWebMvcActivator(IEnumerable<IEmbeddedResourceAssembly> resourceAssemblies, IPleasantWebMvcConfigFactory configFactory,
            IRouteConfigProvider routeConfigProvider = null, IWebApiConfigProvider webApiConfigProvider = null)
        {
            if (resourceAssemblies == null) throw new ArgumentNullException("resourceAssemblies");
            if (configFactory == null) throw new ArgumentNullException("configFactory");

            _resourceAssemblies = resourceAssemblies;
            // The config is built once, here, and the same values are used for the whole of
            // PreApplicationStart.
            _config = configFactory.Build();
            _routeConfigProvider = routeConfigProvider;
            _webApiConfigProvider = webApiConfigProvider;
        }

        public IEnumerable<Type> Dependencies
        {
            get { return Enumerable.Empty<Type>(); }
        }

        public void PreApplicationStart()
        {
            // The path provider is registered before the engines are added, so located view paths
            // can be opened when those engines compile them.
            HostingEnvironment.RegisterVirtualPathProvider(new EmbeddedViewPathProvider());
            var viewLocator = new EmbeddedViewLocator();
            foreach (var resourceAssembly in _resourceAssemblies)
            {
                viewLocator.RegisterAssembly(resourceAssembly.AssemblyName);
            }
            // The stock engines are removed and only these two remain. The WebForms engine is
            // asked first, so a name it can resolve never reaches the Razor engine.
            ViewEngines.Engines.Clear();
            ViewEngines.Engines.Add(new PleasantViewEngine(viewLocator));
            ViewEngines.Engines.Add(new PleasantRazorViewEngine(viewLocator));

            ModelMetadataProviders.Current = new MetadataProvider();
            GlobalFilters.Filters.Add(new GlobalMandatoryPermissionFilter(_config.RequiredAuthorization));

            var constraintResolver = new System.Web.Mvc.Routing.DefaultInlineConstraintResolver();
            var httpConstraintResolver = new System.Web.Http.Routing.DefaultInlineConstraintResolver();
            // Each constraint goes into both maps, so a key means the same thing in MVC and Web
            // API attribute routes. A repeated key keeps the last value.
            foreach (var constraint in _config.AttributeRoutingConstraints)
            {
                constraintResolver.ConstraintMap[constraint.Key] = constraint.Value;
                httpConstraintResolver.ConstraintMap[constraint.Key] = constraint.Value;
            }
            // MVC attribute routes are added before the application's own routes, so they are
            // matched first.
            RouteTable.Routes.MapMvcAttributeRoutes(constraintResolver, new System.Web.Mvc.Routing.OverrideableDirectRouteProvider());
            // Configure runs the callback and then initializes Web API, so its attribute routes
            // and the provider's settings are in place once it returns.
            GlobalConfiguration.Configure(configuration =>
            {
                configuration.MapHttpAttributeRoutes(httpConstraintResolver, new System.Web.Http.Routing.OverrideableDirectRouteProvider());
                if (_webApiConfigProvider != null)
                    _webApiConfigProvider.Register(configuration);
            });
            // Both providers are optional; without them only the attribute routes are registered.
            if (_routeConfigProvider != null)
                _routeConfigProvider.RegisterRoutes(RouteTable.Routes);
        }

        public void PostApplicationStart()
        {
        }

        public void ApplicationShutdown()
        {
        }
    }
}
