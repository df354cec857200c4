/*
 * Reports the outcome of a licensing call. A success carries an ActivationTransferObject response,
 * and a failure carries an error message; both are built through the two factory methods.
 */
using System.Diagnostics.CodeAnalysis;
using Pleasant.Licensing.Data;

namespace Pleasant.Licensing
{
    public sealed class LicensingServiceResult
    {
        [ExcludeFromCodeCoverage]
        public LicensingServiceResult() {}

        public bool Success { get; [ExcludeFromCodeCoverage] private set; }
        
        public ActivationTransferObject Response { get; [ExcludeFromCodeCoverage] private set; }

        public string ErrorMessage { get; [ExcludeFromCodeCoverage] private set; }

        public static LicensingServiceResult Succeeded(ActivationTransferObject response)
        {
            // The factories live inside the class, so their object initializers can reach the
            // private setters. The field a factory does not set stays null.
            return new LicensingServiceResult {Success = true, Response = response};
        }

        public static LicensingServiceResult Failed(string errorMessage)
        {
            return new LicensingServiceResult {Success = false, ErrorMessage = errorMessage };
        }
    }
}
