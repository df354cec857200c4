/*
 * Registers the email verification, password reset and lockout notification template data types
 * under ITemplateData, then maps each notification service interface to a generic implementation
 * built from its info and template data types. BuildDebug adds no mappings.
 */
using Kendo.Mvc;
using Pleasant.DependencyInjection;
using BeltaTor.Mvc.Security;
using BeltaTor.Security;
using Pleasant.Templating;
using Pleasant.Web.Mvc;

namespace BeltaTor.Mvc.TypeMapping
{
    /// <summary>
    /// A standard type mapping module for configurable ASP.NET components.
    /// </summary>
    public class WebModule : ITypeMappingModule
    {
        /// <summary>
        /// A new WebModuleLevel is created on each read of this property.
        /// </summary>
        public TypeMappingModuleLevel Level => new WebModuleLevel();

        /// <inheritdoc/>
        public void Build(TypeMappingCollection typeMappings)
        {
            
            // All three template data types are registered against the same ITemplateData
            // interface.
            typeMappings.Register<ITemplateData, EmailVerificationTemplateData>();
            typeMappings.Register<ITemplateData, PasswordResetTemplateData>();
            typeMappings.Register<ITemplateData, LockoutNotificationTemplateData>();

            typeMappings.Register<IEmailVerificationService, EmailVerificationService<EmailVerificationInfo, EmailVerificationTemplateData>>();
            // The password reset service takes two info and template data pairs, one for resets
            // and one for errors.
            typeMappings.Register<IPasswordResetService, PasswordResetService<PasswordResetInfo, PasswordResetErrorInfo, PasswordResetTemplateData, PasswordResetErrorTemplateData>>();
            typeMappings.Register<ILockoutNotificationService, LockoutNotificationService<LockoutNotificationInfo, LockoutNotificationTemplateData>>();
        }

        /// <inheritdoc/>
        public void BuildDebug(TypeMappingCollection typeMappings)
        {   

        }
    }
}
