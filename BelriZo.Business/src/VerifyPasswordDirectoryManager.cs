using BeltaTor.DirectoryServices;
using BeltaTor.Messages;
using BeltaTor.Validation;
using BelriZo.Business.Data;

namespace BelriZo.Business
{
    /// <summary>
    /// Encapsulates the DirectoryManager class preconfigured for our custom minimal Password Manager settings.
    /// </summary>
    public partial class VerifyPasswordDirectoryManager : BeltaTor.DirectoryManager<IUserDirectory, IUser, IRole>
    {
        /// <summary>
        /// Passes the same validator instance type for both email and phone checks, so neither
        /// email nor phone values ever produce validation messages for this manager.
        /// </summary>
        public VerifyPasswordDirectoryManager()
            : base(new VerifyPasswordConfigurationSource(),  // <-- Preconfigured to be specific for Password Manager
                    new VerifyPasswordConfigurationFactory(), // <-- Preconfigured to be specific for Password Manager
                    new VerifyPasswordValidator(),           // <-- Validator that Validates and returns nothing (no issues with validation)
                    new VerifyPasswordValidator(),           // <-- Validator that Validates and returns nothing (no issues with validation)
                    new BeltaTor.Messages.DirectoryManager())  // <-- Standard directory manager message
        {
        }

        class VerifyPasswordConfigurationSource : BeltaTor.IIdentityConfigurationSource
        {
            /// <summary>
            /// Builds a configuration with no roles, email unsupported and directory support
            /// limited to LDAP alternate credentials; it exists only so directory logins can be
            /// verified.
            /// </summary>
            public BeltaTor.IIdentityConfiguration Build()
            {
                return new BeltaTor.IdentityConfiguration(new System.Collections.Generic.List<IRole>(),
                    new UserPolicy(), // <-- Preconfigured to be specific for Password Manager
                    default(int?),
                    BeltaTor.EmailSupportStatus.NotRequired,
                    false,
                    default(bool),
                    BeltaTor.DirectorySupportStatus.Enabled,
                    false,
                    false);
            }
        }

        class VerifyPasswordValidator : BeltaTor.Validation.IEmailValidation, BeltaTor.Validation.IPhoneValidation
        {
            /// <summary>
            /// Ignores the user, value and configuration and always yields an empty list, which the
            /// base manager treats as no validation issues.
            /// </summary>
            public System.Collections.Generic.IEnumerable<BeltaTor.IdentityValidationMessage> Validate(BeltaTor.Model.IUser user, string itemToValidate, BeltaTor.IIdentityConfiguration configuration)
            {
                var result = new System.Collections.Generic.List<BeltaTor.IdentityValidationMessage>();
                return result; // returns empty list
            }
        }
    }
}
