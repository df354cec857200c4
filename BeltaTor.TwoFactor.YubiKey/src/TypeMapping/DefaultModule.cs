/*
 * Registers the remote YubiKey provider and Embedded.YubiKeyEmbedded as implementations of
 * ITwoFactorProvider in the dependency injection type mappings.
 */
using Pleasant.DependencyInjection;
using BeltaTor.TwoFactor.YubiKey.Embedded;
using BeltaTor.TwoFactor.YubiKey.Remote;

namespace BeltaTor.TwoFactor.YubiKey.TypeMapping
{
    public class DefaultModule
        : ITypeMappingModule
    {
        #region Properties

        public TypeMappingModuleLevel Level
        {
            // Returns a new DefaultModuleLevel on each read.
            get { return new DefaultModuleLevel(); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Build the type mappings
        /// </summary>
        public void Build(TypeMappingCollection typeMappings)
        {
            typeMappings.Register<ITwoFactorProvider, Remote.YubiKey>();
            typeMappings.Register<ITwoFactorProvider, Embedded.YubiKeyEmbedded>();
        }

        /// <summary>
        /// Registers nothing.
        /// </summary>
        public void BuildDebug(TypeMappingCollection typeMappings)
        {
        }

        #endregion
    }
}
