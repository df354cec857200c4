using Pleasant.DependencyInjection;

namespace Pleasant.Templating.TypeMapping
{
    public class DefaultModule: ITypeMappingModule
    {
        public TypeMappingModuleLevel Level => new DefaultModuleLevel();

        /// <summary>
        /// No extra mappings are registered for debug builds.
        /// </summary>
        public void BuildDebug(TypeMappingCollection typeMappings) { }
    }
}
