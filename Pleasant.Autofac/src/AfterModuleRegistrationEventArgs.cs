/*
 * Carries the TypeMappingBuilder to AfterModuleRegistration handlers, before the builder is turned
 * into a TypeMappingCollection.
 */
using Pleasant.DependencyInjection;
using System;

namespace Pleasant.Autofac
{
    public class AfterModuleRegistrationEventArgs : EventArgs
    {
        public TypeMappingBuilder Builder { get; }

        internal AfterModuleRegistrationEventArgs(TypeMappingBuilder builder)
        {
            if (builder == null) throw new ArgumentNullException(nameof(builder));

            Builder = builder;
        }
    }
}
