/*
 * Registers ActivationRequestPlugin as the IActivationRequestPlugin implementation for regular
 * builds, adds no debug-only mappings, and reports a new DefaultModuleLevel as its level.
 */
namespace BelriZo.ActivationRequestPlugin.TypeMapping
{
    using Pleasant.Activation;
    using Pleasant.DependencyInjection;

    public class DefaultModule : ITypeMappingModule
    {
        public void Build(TypeMappingCollection typeMappings)
        {
            typeMappings.Register<IActivationRequestPlugin, ActivationRequestPlugin>();
        }

        public void BuildDebug(TypeMappingCollection typeMappings)
        {
        }

        public TypeMappingModuleLevel Level => new DefaultModuleLevel();
    }
}
