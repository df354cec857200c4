using System;
using CommonServiceLocator;
using Pleasant.DependencyInjection;
using Pleasant.Licensing;
using Pleasant.Configuration;
using Pleasant.RegistryAccess;
using BelriZo.Licensing;

namespace BelriZo.Licensing.TypeMapping
{
    internal class DefaultModule : ITypeMappingModule
    {
        public void Build(TypeMappingCollection typeMappings)
        {
			//stuff that should always rule in production
            typeMappings.Register<IProduct, Product>();
            // Registers a factory, not a store, so each call builds a new registry-backed store
            // under the "PleasantBelriZo" key in the current user's hive.
            typeMappings.Register<Func<IGlobalKeyValueStore>>(
                c => () => new RegistryGlobalKeyValueStore("PleasantBelriZo", RegistryKeyAccessScope.User));
        }

        public void BuildDebug(TypeMappingCollection typeMappings)
        {
			//stuff that should rule in development
        }

        public TypeMappingModuleLevel Level
        {
            // Returns a fresh DefaultModuleLevel on every read.
            get { return new DefaultModuleLevel(); }
        }
    }
}
