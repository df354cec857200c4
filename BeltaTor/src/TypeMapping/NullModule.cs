/*
 * Registers the null-object email verification, phone verification and password reset services,
 * which throw when used; password validation is left unregistered.
 */
using Pleasant.DependencyInjection;
using BeltaTor.Security;
using BeltaTor.Validation;

namespace BeltaTor.TypeMapping
{
    public class NullModule : ITypeMappingModule
    {
        public TypeMappingModuleLevel Level
        {
            // Returns a new NullModuleLevel on every access.
            get { return new NullModuleLevel(); }
        }

        public void Build(TypeMappingCollection typeMappings)
        {
            // on purpose, do not set password validation as they should want to override this themselves.
            typeMappings.Register<IEmailVerificationService, NullEmailVerificationService>();
            typeMappings.Register<IPhoneVerificationService, NullPhoneVerificationService>();
            typeMappings.Register<IPasswordResetService, NullPasswordResetService>();
        }

        /// <summary>
        /// Registers nothing extra for debug builds.
        /// </summary>
        public void BuildDebug(TypeMappingCollection typeMappings)
        {
        }
    }
}
