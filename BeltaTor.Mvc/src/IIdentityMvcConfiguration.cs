using Pleasant.Authorization;
using BeltaTor.Model;
using System.Collections.Generic;

namespace BeltaTor.Mvc
{
    /// <summary>
    /// Represents configuration information for the BeltaTor MVC module.
    /// </summary>
    public interface IIdentityMvcConfiguration
    {
        /// <summary>
        /// Whether to create an Administrator role default scoping.
        /// </summary>
        bool CreateAdministrationRole { get; }

        /// <summary>
        /// The permissions to create the Administrator role with.
        /// </summary>
        IEnumerable<Permission> AdministrationRolePermissions { get; }

        /// <summary>
        /// The default options that the Administrator account should be created with.
        /// </summary>
        IUserOptions InitialOptions { get; }

        /// <summary>
        /// When creating the default administrator account, whether to pre-fill the name value.
        /// </summary>
        bool FillAndWarnAdmin { get; }

        /// <summary>
        /// Whether to allow basic user registration or not.
        /// </summary>
        bool AllowRegistration { get; }

        /// <summary>
        /// Whether to verify email addresses for basic user registration.
        /// </summary>
        VerifyActionType VerifyEmailAddressAction { get; }

        /// <summary>
        /// Whether to verify phone numbers for basic user registration.
        /// </summary>
        VerifyActionType VerifyPhoneNumberAction { get; }

        /// <summary>
        /// The length of time an email verification is offered for. This is always longer than the login session lifespan itself. 
        /// Uses GlobalOptions as default.
        /// </summary>
        System.TimeSpan? EmailVerificationLifespan { get; }

        /// <summary>
        /// The length of time a password reset is offered for.
        /// </summary>
        System.TimeSpan PasswordResetLifespan { get; }
    }
}
