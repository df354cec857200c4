/*
 * Accepts every phone number: Validate ignores its arguments and returns an empty sequence. It is
 * virtual, so subclasses can add rules.
 */
using System.Collections.Generic;
using System.Linq;
using BeltaTor.Model;
using Pleasant.Extensions;

namespace BeltaTor.Validation
{
    public class PhoneValidation : IPhoneValidation
    {
        public virtual IEnumerable<IdentityValidationMessage> Validate(IUser user, string phoneToValidate, IIdentityConfiguration configuration)
        {
            return Enumerable.Empty<IdentityValidationMessage>();
        }
    }
}
