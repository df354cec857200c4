/*
 * Registers the BelriZo session factory in a TypeMappingCollection, either from a ready
 * configuration or from a delegate that fills a fresh builder and returns the configuration. Both
 * paths end in Register, which hands the factory type and configuration to
 * TypedSessionFactoryRegistrationGenerator.
 */
using System;
using Pleasant.DependencyInjection;
using MelveTec.Typed;

namespace BelriZo.Business.Data
{
    public static class BelriZoModelTypeMappingExtensions
    {
        public static void RegisterBelriZoModel(
            this TypeMappingCollection typeMappings,
            System.Func<BelriZoModelSessionFactoryConfigurationBuilder, BelriZoModelSessionFactoryConfiguration> configBuilder)
        {
            // Only the delegate overload checks its argument for null. The configuration overload
            // passes its value through as given.
            if (configBuilder == null)
            {
                throw new System.ArgumentNullException("configBuilder");
            }
            Register(typeMappings, configBuilder.Invoke(new BelriZoModelSessionFactoryConfigurationBuilder()));
        }

        public static void RegisterBelriZoModel(
            this TypeMappingCollection typeMappings,
            BelriZoModelSessionFactoryConfiguration configuration)
        {
            Register(typeMappings, configuration);
        }

        private static void Register(
            TypeMappingCollection typeMappings,
            BelriZoModelSessionFactoryConfiguration configuration)
        {
            // The explicit cast selects the base configuration type that the generator accepts.
            TypedSessionFactoryRegistrationGenerator.Register<BelriZoModelSessionFactory>(typeMappings, (TypedSessionFactoryConfiguration)configuration);
        }
    }
}
