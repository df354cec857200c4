/*
 * Registers GoogleAuthenticator as an ITwoFactorProvider implementation at the default module
 * level; BuildDebug adds no mappings.
 */
using Pleasant.DependencyInjection;

namespace BeltaTor.TwoFactor.Google.TypeMapping
{
    public class DefaultModule : ITypeMappingModule
    {
        public TypeMappingModuleLevel Level
        {
            get { return new DefaultModuleLevel(); }
        }

        public void Build(TypeMappingCollection typeMappings)
        {
            typeMappings.Register<ITwoFactorProvider, GoogleAuthenticator>();
        }

        public void BuildDebug(TypeMappingCollection typeMappings)
        {

        }
    }
}
