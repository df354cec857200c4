/*
 * Enumerates outcomes the service reports when verifying a product key.
 */
namespace Pleasant.Registration.Service.Contract
{
	public enum VerificationResultType
	{
		Valid,
		InvalidKey,
		RegistrationsExceeded,
		ApplicationExpired,
		RegistrationKeyExpired
	}
}
