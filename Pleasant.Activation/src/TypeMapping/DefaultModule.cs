/*
 * Registers the activation types with the dependency container: ActivationManager itself,
 * LicensePermission as a Permission, and the default lease validator for
 * IActivationLeaseValidator.
 */
using Pleasant.Activation;
using Pleasant.Authorization;
using Pleasant.DependencyInjection;

namespace Pleasant.Activation.TypeMapping
{
    public sealed class DefaultModule : ITypeMappingModule
    {
        public TypeMappingModuleLevel Level
        {
            get { return new DefaultModuleLevel(); }
        }

        public void Build(TypeMappingCollection typeMappings)
        {
            typeMappings.Register<ActivationManager>();
            typeMappings.Register<Permission, LicensePermission>();
            typeMappings.Register<IActivationLeaseValidator, DefaultActivationLeaseValidator>();
        }

        public void BuildDebug(TypeMappingCollection typeMappings)
        {
        }
    }
}
