/*
 * Two type-mapping modules fill a TypeMappingCollection. DefaultModule, at DefaultModuleLevel,
 * maps the JSON settings, the Kendo initializer, filter providers, view model factories, model
 * binders, the embedded resource assembly, module activators, the web config factory and the
 * module's controllers. WebModule, at WebModuleLevel, maps the ambient context and the navbar
 * types. Several interfaces are registered with more than one implementation, and neither module
 * adds anything in BuildDebug.
 */
using CommonServiceLocator;
using Pleasant.DependencyInjection;
using Pleasant.Extensions;
using Pleasant.Web.Mvc.Filters;
using System.Web.Mvc;
using System.Web.Http.Filters;
using Kendo.Mvc.Infrastructure;
using Pleasant.Web.Mvc.Json;

namespace Pleasant.Web.Mvc.TypeMapping
{
    class DefaultModule : ITypeMappingModule
    {
        public TypeMappingModuleLevel Level
        {
            get { return new DefaultModuleLevel(); }
        }

        public void Build(TypeMappingCollection typeMappings)
        {
            typeMappings.Register<IDefaultJsonNetSerializerSettingsFactory, DefaultJsonNetSerializerSettingsFactory>();
            typeMappings.Register<IJavaScriptInitializer, JsonNetKendoJavaScriptInitializer>();

            // The IFilterProvider names are fully qualified because both imported namespaces,
            // System.Web.Mvc and System.Web.Http.Filters, define that interface;
            // RegisteredFilterProvider is mapped for both MVC and Web API.
            typeMappings.Register<System.Web.Mvc.IFilterProvider, ConditionalFilterProviderImpl>();
            typeMappings.Register<IConditionalFilterProvider, DefaultNoCacheConditionalFilterProvider>();
            typeMappings.Register<System.Web.Mvc.IFilterProvider, RegisteredFilterProvider>();
            typeMappings.Register<System.Web.Http.Filters.IFilterProvider, RegisteredFilterProvider>();

            typeMappings.Register<ViewModel.VMBaseDynamicViewModelFactory>(InstanceScope.Singleton);
            // The concrete factory and its interface are mapped separately, each as a singleton.
            typeMappings.Register<ViewModel.IViewModelFactory, ViewModel.VMBaseDynamicViewModelFactory>(InstanceScope.Singleton);

            typeMappings.Register<System.Web.Mvc.IModelBinderProvider, Binders.PleasantModelBinderProvider>(InstanceScope.Singleton);
            // Four binders are mapped to the same interface, next to the singleton binder
            // provider.
            typeMappings.Register<Binders.IPleasantModelBinder, Binders.EntityBinder>();
            typeMappings.Register<Binders.IPleasantModelBinder, Binders.MeasureBinder>();
            typeMappings.Register<Binders.IPleasantModelBinder, Binders.DtzRangeBinder>();
            typeMappings.Register<Binders.IPleasantModelBinder, Binders.ViewModelBinder>();

            typeMappings.Register<IEmbeddedResourceAssembly>(x => new EmbeddedResourceAssembly("Pleasant.Web.Mvc"));

            typeMappings.Register<Activation.IMvcModuleActivator, PleasantWebMvcActivator>();
            typeMappings.Register<Activation.IMvcModuleActivator, MelveTecMvcActivator>();

            typeMappings.Register<Config.IPleasantWebMvcConfigFactory>(x => new Config.SimplePleasantWebMvcConfigFactory(Config.RequiredAuthorization.Authentication, false));

            typeMappings.RegisterModuleControllers(this);
        }

        public void BuildDebug(TypeMappingCollection typeMappings)
        {
        }
    }

    public class WebModule : ITypeMappingModule
    {
        public TypeMappingModuleLevel Level
        {
            get { return new WebModuleLevel(); }
        }

        public void Build(TypeMappingCollection typeMappings)
        {
            typeMappings.Register<Pleasant.Context.IAmbientContext, Pleasant.Web.Mvc.Internals.WebAmbientContext>(InstanceScope.Singleton);
            // The navbar is given the InstancePerWebRequest scope object rather than an
            // InstanceScope value.
            typeMappings.Register<Navbar.Navbar>(new InstancePerWebRequest());
            typeMappings.Register<Navbar.INavbarProvider, Navbar.PrimaryNavbarProvider>();
        }

        public void BuildDebug(TypeMappingCollection typeMappings)
        {
        }
    }
}
