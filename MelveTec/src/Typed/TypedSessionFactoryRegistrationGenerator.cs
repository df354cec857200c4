/*
 * Registers one TFactory instance as a singleton under every interface it implements whose name
 * ends with SessionFactory. All those registrations share one SingletonFactory, so the first
 * interface resolved creates the instance and the others reuse it. Register is called by
 * reflection with each interface as TAbstract.
 */
using System;
using System.Linq;
using CommonServiceLocator;
using Pleasant.DependencyInjection;
using Pleasant.Reflection;

namespace MelveTec.Typed
{
	public static class TypedSessionFactoryRegistrationGenerator
	{
		public static void Register<TFactory>(TypeMappingCollection typeMappings, TypedSessionFactoryConfiguration configuration)
			where TFactory : class
		{
			if (typeMappings == null)
			{
				throw new ArgumentNullException("typeMappings");
			}
			if (configuration == null)
			{
				throw new ArgumentNullException("configuration");
			}

			// TFactory needs a constructor taking TypedSessionFactoryServices and the
			// configuration; the services come from the resolver on first resolution.
			var singletonFactory = new SingletonFactory(resolver => Activator.CreateInstance(typeof(TFactory), resolver.GetInstance<TypedSessionFactoryServices>(), configuration));

			// If no interface name matches, nothing is registered.
			foreach (var modelSessionFactoryType in typeof(TFactory).GetInterfaces().Where(i => i.Name.EndsWith("SessionFactory")))
			{
				Invoker.InvokeMethod(singletonFactory, "Register", new[] { modelSessionFactoryType }, new object[] { typeMappings });
			}
		}

		class SingletonFactory
		{
			readonly Func<IServiceLocator, object> _factory;
			readonly object _key = new object();
			object _instance;

			public SingletonFactory(Func<IServiceLocator, object> factory)
			{
				_factory = factory;
			}

			object CreateInstance(IServiceLocator resolver)
			{
				lock (_key)
				{
					// If the factory throws, _instance stays null and the next resolve tries
					// again.
					return _instance ?? (_instance = _factory(resolver));
				}
			}

			// ReSharper disable once UnusedMember.Local
			public void Register<TAbstract>(TypeMappingCollection typeMappings)
				where TAbstract : class
			{
				typeMappings.Register(resolver => (TAbstract)CreateInstance(resolver), InstanceScope.Singleton);
			}
		}
	}
}
