/*
 * Registers the identity-model session factory in a type mapping collection, either from a
 * finished configuration or from a delegate that fills a fresh builder. Both overloads end in the
 * same generator call for IdentityModelSessionFactory.
 */
using System;
using MelveTec.Typed;
using Pleasant.DependencyInjection;

namespace BeltaTor.Model {
	public static class
		IdentityModelTypeMappingExtensions
	{
		public static void RegisterIdentityModel(this TypeMappingCollection typeMappings, Func<IdentityModelSessionFactoryConfigurationBuilder, IdentityModelSessionFactoryConfiguration> configBuilder) {
			if (configBuilder == null) {
				throw new ArgumentNullException("configBuilder");
			}

			// The delegate gets a new builder on each registration and must return the finished
			// configuration.
			Register(typeMappings, configBuilder(new IdentityModelSessionFactoryConfigurationBuilder()));
		}

		public static void RegisterIdentityModel(this TypeMappingCollection typeMappings, IdentityModelSessionFactoryConfiguration configuration) {
			Register(typeMappings, configuration);
		}

		private static void Register(TypeMappingCollection typeMappings, IdentityModelSessionFactoryConfiguration configuration) {
			TypedSessionFactoryRegistrationGenerator.Register<IdentityModelSessionFactory>(typeMappings, configuration);
		}
	}
}
