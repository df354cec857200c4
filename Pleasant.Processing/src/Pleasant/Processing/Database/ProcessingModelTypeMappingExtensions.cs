/*
 * Registers the processing model session factory in a TypeMappingCollection. It takes either a
 * finished configuration or a function that builds one from a fresh builder, and both paths end in
 * the same generator call for ProcessingModelSessionFactory.
 */
using System;
using MelveTec;
using MelveTec.Typed;
using Pleasant.DependencyInjection;

namespace Pleasant.Processing.Database
{
    public static class ProcessingModelTypeMappingExtensions
    {
        public static void RegisterProcessingModel(this TypeMappingCollection typeMappings, Func<ProcessingModelSessionFactoryConfigurationBuilder, ProcessingModelSessionFactoryConfiguration> configBuilder)
        {
            // Only the builder function is checked here; the configuration it returns is passed on
            // as it is.
            if (configBuilder == null)
            {
                throw new ArgumentNullException("configBuilder");
            }

            // A new builder is made for each registration, so no builder state is shared between
            // calls.
            Register(typeMappings, configBuilder(new ProcessingModelSessionFactoryConfigurationBuilder()));
        }

        public static void RegisterProcessingModel(this TypeMappingCollection typeMappings, ProcessingModelSessionFactoryConfiguration configuration)
        {
            Register(typeMappings, configuration);
        }

        private static void Register(TypeMappingCollection typeMappings, ProcessingModelSessionFactoryConfiguration configuration)
        {
            TypedSessionFactoryRegistrationGenerator.Register<ProcessingModelSessionFactory>(typeMappings, configuration);
        }
    }
}
