/*
 * Carries the built TypeMappingCollection to AfterCollectionBuild handlers, before Initialize
 * registers that same collection with Autofac.
 */
using Pleasant.DependencyInjection;
using System;

namespace Pleasant.Autofac
{
    public class AfterCollectionBuildEventArgs : EventArgs
    {
        public TypeMappingCollection Collection { get; }

        internal AfterCollectionBuildEventArgs(TypeMappingCollection collection)
        {
            if (collection == null) throw new ArgumentNullException(nameof(collection));

            Collection = collection;
        }
    }
}
