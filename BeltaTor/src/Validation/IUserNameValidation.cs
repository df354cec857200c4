/*
 * Validates a user's name under configuration; it takes no candidate string, so it checks the user
 * itself.
 */
using Pleasant.DependencyInjection;
using BeltaTor.Model;
using System.Collections.Generic;

namespace BeltaTor.Validation
{
    [Injectable(InjectableCardinality.ZeroOrMany)]
    public interface IUserNameValidation
    {
        IEnumerable<IdentityValidationMessage> Validate(IUser user, IIdentityConfiguration configuration);
    }
}
