/*
 * Sets the dependency injection mappings for the web layer. Build maps the default live demo
 * provider and the isolated storage license migrator. It registers the migration filter and the
 * database initializer. It replaces BeltaTorMvcActivator with the three activators of this layer.
 * It drops AdministerTemplatesPermission and unregisters every concrete controller type from the
 * templating library's assembly. BuildDebug also maps the development port provider.
 */
using System;
using System.Linq;
using BelriZo.Business.Data;
using BelriZo.Configuration;
using BelriZo.Web.LiveDemo;
using Pleasant.Authorization;
using Pleasant.DependencyInjection;
using Pleasant.Extensions;
using BeltaTor.Mvc;
using Pleasant.Web.Mvc;
using Pleasant.Web.Mvc.Activation;
using Pleasant.Templating.Mvc;

namespace BelriZo.Web
{
    public class WebModule : ITypeMappingModule
    {
        public TypeMappingModuleLevel Level => new WebModuleLevel();

        public void Build( TypeMappingCollection typeMappings )
        {
            typeMappings.Register<ILiveDemoMiddlewareProvider, NullLiveDemoMiddlewareProvider>();
            typeMappings.Register<ILicenseMigrator, IsolatedStorageLicenseMigrator>();

            typeMappings.Register<BelriZoIdentityV5MigrationFilter>();
            typeMappings.Register<DatabaseInitializer>();

            // BeltaTorMvcActivator is replaced by the activators below.
            typeMappings.Unregister<IMvcModuleActivator, BeltaTorMvcActivator>();
            typeMappings.Register<IMvcModuleActivator, BelriZoGeneralActivator>();
            typeMappings.Register<IMvcModuleActivator, BelriZoApplicationActivator>();
            typeMappings.Register<IMvcModuleActivator, ProxyServerMvcActivator>();

            typeMappings.Unregister<Permission, AdministerTemplatesPermission>();

            UnregisterControllers<Pleasant.Templating.Mvc.TypeMapping.DefaultModule>( typeMappings );
        }

        public void BuildDebug( TypeMappingCollection typeMappings )
        {
            typeMappings.Register<IPrimaryPortProvider, DevelopmentPrimaryPortProvider>();
        }

        private void UnregisterControllers<T>( TypeMappingCollection typeMappings )
            where T : ITypeMappingModule
        {
            // Scans the whole assembly of T, not just the types that T maps. A type is
            // unregistered when it is non-abstract, implements MVC IController or Web API
            // IHttpController, and has a name ending in "Controller" by a case-sensitive match.
            // For example, a concrete "TemplateController" is unregistered, while an abstract base
            // controller, or a controller named "TemplateApi", is kept.
            typeof( T )
                .Assembly.GetTypes()
                .Where( t => typeof( System.Web.Mvc.IController ).IsAssignableFrom( t ) ||
                             typeof( System.Web.Http.Controllers.IHttpController ).IsAssignableFrom( t ) )
                .Where( t => t.Name.EndsWith( "Controller", StringComparison.Ordinal ) )
                .Where( t => !t.IsAbstract )
                .ForEach( typeMappings.Unregister );
        }
    }
}
