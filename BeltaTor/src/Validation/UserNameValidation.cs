/*
 * Checks a user's UserName and returns at most one message. Checking stops at the first failure,
 * in this order: Required when the name is blank, BadFormat when it has characters outside the
 * allowed set, and Duplicate when another user in the same directory already has the name ignoring
 * case. Otherwise it returns an empty sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using MelveTec;
using Pleasant.Extensions;
using BeltaTor.Messages;
using BeltaTor.Model;

namespace BeltaTor.Validation
{
    public class UserNameValidation : IUserNameValidation
    {
        protected Messages.UserNameValidation ValidationMessages { get; private set; }

        public UserNameValidation(Messages.UserNameValidation validationMessages)
        {
            if (validationMessages == null) { throw new ArgumentNullException("validationMessages"); }

            ValidationMessages = validationMessages;
        }

        public virtual IEnumerable<IdentityValidationMessage> Validate(IUser user, IIdentityConfiguration configuration)
        {
            if (user == null) { throw new ArgumentNullException("user"); }

            if (String.IsNullOrWhiteSpace(user.UserName))
            {
                return new IdentityValidationMessage("Username", ValidationMessages.Required).ToEnumerable();
            }

            // userName must contain only valid characters [A-Za-z0-9@_\-\+\.]
            if (!Regex.IsMatch(user.UserName, "^[A-Za-z0-9@_\\-\\+\\.]+$"))
            {
                return new IdentityValidationMessage("Username", ValidationMessages.BadFormat).ToEnumerable();
            }

            // userName must be unique
            using (var scope = new DataScope(RepoSource.Inherit<IUser>()))
            {
                // Both sides are lowercased, so "Bob" and "bob" count as the same name.
                var other = scope.Repository.Linq<IUser>().SingleOrDefault(
                    x => x.UserName.ToLowerInvariant() == user.UserName.ToLowerInvariant() && x.Directory == user.Directory);
                // A match counts only if it is a different record, so revalidating a stored user
                // doesn't flag itself, and if its Directory is the very same object instance as
                // the user's.
                if (other != null && other.Id != user.Id && Object.ReferenceEquals(other.Directory, user.Directory))
                {
                    return new IdentityValidationMessage("Username", ValidationMessages.Duplicate).ToEnumerable();
                }
            }

            return Enumerable.Empty<IdentityValidationMessage>();
        }
    }
}
