/*
 * Checks a candidate password against the password policy that applies to the user. The public
 * Validate converts the IUser to TUser, resolves TPolicy for it from the configuration, and passes
 * both to the overload that does the checks. Reusing the current local password short-circuits
 * with a single Repeat message. Otherwise every failing rule adds its own message, all keyed
 * "Password".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Pleasant.Extensions;
using BeltaTor.Messages;
using BeltaTor.Model;

namespace BeltaTor.Validation
{
    public class PasswordValidation<TUser, TPolicy> : IPasswordValidation
        where TUser : class, IUser
        where TPolicy : class, IUserPolicy
    {
        protected Messages.PasswordValidation ValidationMessages { get; private set; }

        public PasswordValidation(Messages.PasswordValidation validationMessages)
        {
            if (validationMessages == null) { throw new ArgumentNullException("validationMessages"); }

            ValidationMessages = validationMessages;
        }

        public virtual IEnumerable<IdentityValidationMessage> Validate(IUser user, string passwordToValidate, IIdentityConfiguration configuration)
        {
            if (user == null) { throw new ArgumentNullException("user"); }
            if (configuration == null) { throw new ArgumentNullException("configuration"); }

            // The protected overloads work on TUser, so the incoming IUser is converted once here.
            var u = EntityConverter.Convert<TUser>(user);
            return Validate(u, passwordToValidate, configuration);
        }

        protected virtual IEnumerable<IdentityValidationMessage> Validate(TUser user, string passwordToValidate, IIdentityConfiguration configuration)
        {
            var policy = user.GetAppliedPolicy<TPolicy>(configuration);
            return Validate(user, policy, passwordToValidate);
        }

        protected virtual IEnumerable<IdentityValidationMessage> Validate(TUser user, TPolicy policy, string passwordToValidate)
        {
            // first check to see if it's the user's current password
            if (user.HasLocalPassword() && user.VerifyLocalPassword(passwordToValidate))
            {
                return new IdentityValidationMessage("Password", ValidationMessages.Repeat).ToEnumerable();
            }

            // Null is treated as empty from here on, so every count is zero; with
            // PasswordMinLength 8 a null password gets a MinLength message.
            passwordToValidate = passwordToValidate ?? String.Empty;
            var messages = new List<string>();

            if (passwordToValidate.Length < policy.PasswordMinLength)
            {
                messages.Add(String.Format(ValidationMessages.MinLength, policy.PasswordMinLength));
            }
            // The maximum applies only when it is set and not below the minimum. With min 8 and
            // max 4 the maximum is ignored.
            if (policy.PasswordMaxLength != null && policy.PasswordMaxLength >= policy.PasswordMinLength && passwordToValidate.Length > policy.PasswordMaxLength.Value)
            {
                messages.Add(String.Format(ValidationMessages.MaxLength, policy.PasswordMaxLength));
            }

            var digits = passwordToValidate.Count(Char.IsDigit);
            var lower = passwordToValidate.Count(Char.IsLower);
            var upper = passwordToValidate.Count(Char.IsUpper);
            // Anything that is neither letter nor digit counts as special, spaces included. For
            // "Ab1!" each of the four counts is 1.
            var special = passwordToValidate.Count(c => !Char.IsLetterOrDigit(c));

            if (lower < policy.PasswordMinLower) messages.Add(String.Format(ValidationMessages.MinLower, policy.PasswordMinLower));
            if (upper < policy.PasswordMinUpper) messages.Add(String.Format(ValidationMessages.MinUpper, policy.PasswordMinUpper));
            if (digits < policy.PasswordMinDigits) messages.Add(String.Format(ValidationMessages.MinDigits, policy.PasswordMinDigits));
            if (special < policy.PasswordMinSpecial) messages.Add(String.Format(ValidationMessages.MinSpecial, policy.PasswordMinSpecial));

            // Counts how many of the four categories appear at all, from 0 to 4; "Ab1!" scores 4
            // and "abcd" scores 1.
            var variety = (digits > 0 ? 1 : 0) + (lower > 0 ? 1 : 0) + (upper > 0 ? 1 : 0) + (special > 0 ? 1 : 0);
            if (variety < policy.PasswordMinVariety)
            {
                messages.Add(String.Format(ValidationMessages.MinVariety, policy.PasswordMinVariety));
            }

            // All failing rules are reported together, not just the first.
            return messages.Select(x => new IdentityValidationMessage("Password", x));
        }
    }
}
