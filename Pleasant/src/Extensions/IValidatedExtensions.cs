/*
 * Treats an IValidated object as valid exactly when its ValidationErrors sequence is empty.
 */
using Pleasant.DataValidation;
using System.Linq;

namespace Pleasant.Extensions
{
    public static class IValidatedExtensions
    {
        public static bool IsValid(this IValidated validated)
        {
            return !validated.ValidationErrors.Any();
        }
    }
}
