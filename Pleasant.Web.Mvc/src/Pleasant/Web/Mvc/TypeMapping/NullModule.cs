using Pleasant.Web.Mvc;
using Pleasant.DependencyInjection;
using Pleasant.Web.Mvc.TypeMapping;

namespace Pleasant.Web.Mvc.TypeMapping
{
    /// <summary>
    /// Represents the module that should be registered if no other modules are registered.
    /// </summary>
    internal class NullModule : ITypeMappingModule
    {
        public TypeMappingModuleLevel Level
        {
            get
            {
                return new NullModuleLevel();
            }
        }

        /// <summary>
        /// With only this module registered, every permission check fails while authentication goes
        /// through the identity verifier.
        /// </summary>
        public void Build(TypeMappingCollection typeMappings)
        {
            typeMappings.Register<IAuthenticationVerifier, IdentityAuthenticationVerifier>();
            typeMappings.Register<IPermissionVerifier, NullPermissionVerifier>();
        }

        /// <summary>
        /// Adds no extra mappings in debug builds.
        /// </summary>
        public void BuildDebug(TypeMappingCollection typeMappings)
        {
        }
    }
}
