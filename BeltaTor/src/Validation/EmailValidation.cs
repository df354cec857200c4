/*
 * Validates an email address for a user after trimming it and lower-casing it. The address may be
 * empty only when the configuration neither requires an email nor requires it to be confirmed.
 * Otherwise it must pass the format check and must not belong to another user. At most one message
 * is returned, for the first rule that fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pleasant.DataValidation;
using Pleasant.Extensions;
using BeltaTor.Model;

namespace BeltaTor.Validation
{
    public class EmailValidation : IEmailValidation
    {
        protected Messages.EmailValidation ValidationMessages { get; private set; }

        public EmailValidation(
            Messages.EmailValidation validationMessages)
        {
            if (validationMessages == null)
                throw new ArgumentNullException("validationMessages");

            ValidationMessages = validationMessages;
        }

        public virtual IEnumerable<IdentityValidationMessage> Validate(IUser user, string emailToValidate, IIdentityConfiguration configuration)
        {
            emailToValidate = emailToValidate == null ? null : emailToValidate.Trim().ToLowerInvariant();
            if (string.IsNullOrEmpty(emailToValidate))
            {
                // configuration is read only on this empty-address path.
                if (configuration.EmailSupportStatus == EmailSupportStatus.NotRequired
                    && !configuration.EmailConfirmationRequired)
                {
                    return Enumerable.Empty<IdentityValidationMessage>();
                }

                return new IdentityValidationMessage("Email", ValidationMessages.Required)
                    .ToEnumerable();
            }

            if (!Email.CheckEmailAddress(emailToValidate)) return new IdentityValidationMessage("Email", ValidationMessages.BadFormat).ToEnumerable();

            var userByEmail = User.FindByEmail(emailToValidate);
            // When user is null, as for a new account, any existing owner of the address counts as
            // a duplicate. A match on the same user's own id is allowed.
            if (userByEmail != null && (user == null || userByEmail.Id != user.Id)) return new IdentityValidationMessage("Email", ValidationMessages.DuplicateEmail).ToEnumerable();


            return Enumerable.Empty<IdentityValidationMessage>();
        }
    }
}
