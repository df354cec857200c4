/*
 * Dependency-injection module at the default level that registers this module's controllers
 * through RegisterModuleControllers; BuildDebug adds no further mappings.
 */
using Pleasant.DependencyInjection;
using Pleasant.Extensions;

namespace Pleasant.Registration.Mvc.TypeMapping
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
