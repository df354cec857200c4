/*
 * Type-mapping module that passes itself to RegisterModuleControllers in Build and adds nothing in
 * BuildDebug. Level returns a new DefaultModuleLevel on every read.
 */
using Pleasant.DependencyInjection;
using Pleasant.Extensions;

namespace BeltaTor.Mvc.TypeMapping {
    public class DefaultModule : ITypeMappingModule {
        public TypeMappingModuleLevel Level { get { return new DefaultModuleLevel(); } }

        public void Build(TypeMappingCollection typeMappings) {
            typeMappings.RegisterModuleControllers(this);
        }

        public void BuildDebug(TypeMappingCollection typeMappings) {
        }
    }
}
