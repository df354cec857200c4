/*
 * Sets up one shared Autofac root container for MVC and Web API. Each public Initialize overload
 * wraps a PleasantAutofac.Initialize call in a delegate and passes it to the private Initialize.
 * That method runs the delegate under a lock on the first call only, points both frameworks'
 * resolvers at the result and caches it.
 */
using System;
using System.Collections.Generic;
using System.Web.Http;
using System.Web.Mvc;

using Autofac;
using Autofac.Core.Lifetime;
using Autofac.Integration.Mvc;
using Autofac.Integration.WebApi;

using Pleasant.DependencyInjection;
using Pleasant.Web.Mvc;
using Pleasant.Web.Mvc.Activation;

namespace Pleasant.Autofac.Mvc
{
	public static class PleasantAutofacMvc
	{
		/// <summary>
		/// Read only by the overloads without explicit mappings, and only during the first
		/// initialization, so changes made afterwards have no effect.
		/// </summary>
		public static TypeMappingModuleLevel[] EnabledModules { get; set; }

		private static readonly object _lock;
		private static bool _initialized;

		static PleasantAutofacMvc()
		{
			_lock = new object();
			_initialized = false;
			_rootContainer = null;

			EnabledModules = new TypeMappingModuleLevel[]
				{
					new NullModuleLevel(),
					new DefaultModuleLevel(),
					new BusinessModuleLevel(),
					new ServiceModuleLevel(),
					new WebModuleLevel(),
					new ApplicationModuleLevel()
				};
		}

		public static IContainer Initialize()
		{
			return Initialize(() => PleasantAutofac.Initialize(EnabledModules));
		}

		public static IContainer Initialize(TypeMappingCollection typeMappings)
		{
			return Initialize(() => PleasantAutofac.Initialize(typeMappings));
		}

		public static IContainer Initialize(TypeMappingBuilder builder)
		{
			return Initialize(() => PleasantAutofac.Initialize(builder, EnabledModules));
		}

		public static IContainer Initialize(TypeMappingBuilder builder, bool isDebug)
		{
			return Initialize(() => PleasantAutofac.Initialize(builder, isDebug, EnabledModules));
		}

		/// <summary>
		/// Later calls return the cached container and never run their delegate, so whichever
		/// overload is called first decides the container.
		/// </summary>
		private static IContainer Initialize(Func<IContainer> baseInitializer)
		{
			lock (_lock)
			{
				if (!_initialized)
				{
					// Maps InstancePerWebRequest onto Autofac's request lifetime tag, the scope
					// DefaultModule uses for ResolverMiddleware.
					PleasantAutofac.AddInstanceScopeMapping<InstancePerWebRequest>(MatchingScopeLifetimeTags.RequestLifetimeScopeTag);
					// Subscribed before baseInitializer runs, so these MVC and Web API
					// registrations can reach this container's builder.
					PleasantAutofac.AfterAutofacRegistration += (sender, args) =>
					{
						args.Builder.RegisterModule(new AutofacWebTypesModule());
						args.Builder.RegisterSource(new ViewRegistrationSource());
						args.Builder.RegisterFilterProvider();
						args.Builder.RegisterWebApiFilterProvider(GlobalConfiguration.Configuration);
					};

					_rootContainer = baseInitializer();

					DependencyResolver.SetResolver(new AutofacDependencyResolver(_rootContainer));
					GlobalConfiguration.Configuration.DependencyResolver = new AutofacWebApiDependencyResolver(_rootContainer);

					MvcModuleActivationManager.InitializeMvcModuleActivators(_rootContainer.Resolve<IEnumerable<IMvcModuleActivator>>());

					// Set only after every step succeeds, so a call that throws leaves the next
					// call to repeat the whole sequence.
					_initialized = true;
				}

				return _rootContainer;
			}
		}

		private static IContainer _rootContainer;
	}
}
