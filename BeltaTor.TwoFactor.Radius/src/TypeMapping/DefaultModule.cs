/*
 * Registers RadiusAuthenticator as an ITwoFactorProvider implementation in the type mapping
 * collection at the default module level.
 */
using Pleasant.DependencyInjection;
using Pleasant.Extensions;

namespace BeltaTor.TwoFactor.Radius.TypeMapping
{
    public class DefaultModule : ITypeMappingModule
    {
        #region Properties

        public TypeMappingModuleLevel Level
        {
            get { return new DefaultModuleLevel(); }
        }

        #endregion

        #region Methods

        public void Build(TypeMappingCollection typeMappings)
        {
            typeMappings.Register<ITwoFactorProvider, RadiusAuthenticator>();
        }

        /// <summary>
        /// Debug builds register nothing beyond Build.
        /// </summary>
        public void BuildDebug(TypeMappingCollection typeMappings)
        {
        }

        #endregion
    }
}
