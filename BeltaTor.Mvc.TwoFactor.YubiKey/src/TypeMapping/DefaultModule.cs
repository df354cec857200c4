/*
 * Declares a type mapping module at the default level whose build step passes the mapping
 * collection and this module to RegisterModuleControllers, while its debug build step adds
 * nothing.
 */
namespace BeltaTor.Mvc.TypeMapping
{
    public class DefaultModule : Pleasant.DependencyInjection.ITypeMappingModule
    {
        public Pleasant.DependencyInjection.TypeMappingModuleLevel Level
        {
            get
            {
                // Each read of Level returns a new level object.
                return new Pleasant.DependencyInjection.DefaultModuleLevel();
            }
        }
        public void Build(Pleasant.DependencyInjection.TypeMappingCollection typeMappings)
        {
            Pleasant.Extensions.TypeMappingCollectionExtensions.RegisterModuleControllers(typeMappings, this);
        }
        /// <summary>
        /// Empty, so no mappings are added here.
        /// </summary>
        public void BuildDebug(Pleasant.DependencyInjection.TypeMappingCollection typeMappings)
        {
        }
    }
}
