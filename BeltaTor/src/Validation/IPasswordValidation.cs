/*
 * Checks a candidate password for a user under configuration, returning messages; zero or more
 * implementations may be injected.
 */
using Pleasant.DependencyInjection;
using BeltaTor.Model;
using System.Collections.Generic;

namespace BeltaTor.Validation
{
    [Injectable(InjectableCardinality.ZeroOrMany)]
    public interface IPasswordValidation
    {
        IEnumerable<IdentityValidationMessage> Validate(IUser user, string passwordToValidate, IIdentityConfiguration configuration);
    }
}
