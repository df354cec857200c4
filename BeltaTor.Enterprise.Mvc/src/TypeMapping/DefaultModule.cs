/*
 * Registers this module's controllers and the default bulk-message builder and enterprise resolver
 * with the dependency container.
 */
using Pleasant.DependencyInjection;
using Pleasant.Extensions;

namespace BeltaTor.Enterprise.Mvc.TypeMapping
{
    public class DefaultModule : ITypeMappingModule
    {
        public TypeMappingModuleLevel Level
        {
            get
            {
                return new DefaultModuleLevel();
            }
        }

        public void Build(TypeMappingCollection typeMappings)
        {
            // HasEnterprisePermissionAttribute resolves IEnterpriseResolver from the container, so
            // the resolver registration below must be present.
            typeMappings.RegisterModuleControllers(this);
            typeMappings.Register<IBulkResultsMessageBuilder, BulkResultsMessageBuilder>();
            typeMappings.Register<IEnterpriseResolver, DefaultEnterpriseResolver>();
        }

        /// <summary>
        /// Debug builds add no extra mappings.
        /// </summary>
        public void BuildDebug(TypeMappingCollection typeMappings)
        {
        }
    }
}
