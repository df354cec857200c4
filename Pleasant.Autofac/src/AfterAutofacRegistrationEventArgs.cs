/*
 * Carries the Autofac ContainerBuilder to AfterAutofacRegistration handlers, after the type
 * mappings are registered and before the root container is built.
 */
using Autofac;
using System;

namespace Pleasant.Autofac
{
    public class AfterAutofacRegistrationEventArgs : EventArgs
    {
        public ContainerBuilder Builder { get; }

        internal AfterAutofacRegistrationEventArgs(ContainerBuilder builder)
        {
            if (builder == null) throw new ArgumentNullException(nameof(builder));

            Builder = builder;
        }
    }
}
