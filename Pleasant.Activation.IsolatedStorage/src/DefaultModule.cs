/*
 * Registers the isolated storage activation store as the implementation of IActivationStore at the
 * default module level, and adds nothing for debug builds.
 */
using Pleasant.DependencyInjection;

namespace Pleasant.Activation.IsolatedStorage
{
    public sealed class DefaultModule : ITypeMappingModule
    {
        public TypeMappingModuleLevel Level
        {
            // A new level object is returned on each read of this property.
            get { return new DefaultModuleLevel(); }
        }

        public void Build(TypeMappingCollection typeMappings)
        {
            typeMappings.Register<IActivationStore, IsolatedStorageActivationStore>();
        }

        public void BuildDebug(TypeMappingCollection typeMappings)
        {
            // No debug types
        }
    }
}
