/*
 * Registers this module's controllers with the dependency-injection type mappings at the default
 * level, and adds nothing in debug builds.
 */
using Pleasant.DependencyInjection;
using Pleasant.Extensions;

namespace BeltaTor.Mvc.TypeMapping
{
    public class DefaultModule : ITypeMappingModule
    {
        public TypeMappingModuleLevel Level => new DefaultModuleLevel();

        public void Build(TypeMappingCollection typeMappings)
        {
            typeMappings.RegisterModuleControllers(this);
        }

        public void BuildDebug(TypeMappingCollection typeMappings)
        {
        }
    }
}
