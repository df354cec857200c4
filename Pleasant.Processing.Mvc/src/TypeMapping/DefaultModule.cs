/*
 * Registers the processing MVC module with the container. This covers its controllers, both
 * view-model factories as singletons, the default view models, the two dynamic trigger view
 * models, the permission, the lifecycle activator and the navbar provider.
 */
using Pleasant.DependencyInjection;
using Pleasant.Extensions;
using Pleasant.Web.Mvc.ViewModel;
using Pleasant.Processing.Mvc.Models;
using Pleasant.Authorization;
using Pleasant.Web.Mvc.Activation;
using Pleasant.Processing.Mvc.Navbar;
using Pleasant.Web.Mvc.Navbar;

namespace Pleasant.Processing.Mvc.TypeMapping
{
	public class DefaultModule : ITypeMappingModule
	{
		public TypeMappingModuleLevel Level
		{
			get { return new DefaultModuleLevel(); }
		}

		public void Build(TypeMappingCollection typeMappings)
		{
			typeMappings.RegisterModuleControllers(this);

			// Each factory is registered under its own type and also under IViewModelFactory,
			// alongside any other IViewModelFactory registrations.
			typeMappings.Register<ProcessorViewModelFactory>(InstanceScope.Singleton);
			typeMappings.Register<IViewModelFactory, ProcessorViewModelFactory>(InstanceScope.Singleton);

			typeMappings.Register<ProcessorParametersViewModelFactory>(InstanceScope.Singleton);
			typeMappings.Register<IViewModelFactory, ProcessorParametersViewModelFactory>(InstanceScope.Singleton);

			// These are the defaults the factories fall back to when no specific factory matches.
			typeMappings.Register<VMProcessorDefault>();
			typeMappings.Register<VMProcessorParametersDefault>();

			typeMappings.Register<VMBaseDynamic, VMManualTrigger>();
			typeMappings.Register<VMBaseDynamic, VMScheduledTrigger>();

			typeMappings.Register<Permission, AdministerProcessorsPermission>();

			typeMappings.Register<IMvcModuleActivator, PleasantProcessingMvcActivator>();
			
			// navbar registration
			typeMappings.Register<INavbarProvider, ProcessingNavbarProvider>();
		}

		public void BuildDebug(TypeMappingCollection typeMappings)
		{ }
	}
}
