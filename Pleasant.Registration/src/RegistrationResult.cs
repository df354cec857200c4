/*
 * Lists outcomes a registration attempt can report, from failures to success.
 */
namespace Pleasant.Registration
{
	public enum RegistrationResult
	{
		NotRegistered,
		RegistrationExpired,
		RegistrationKeyExpired,
		InvalidKey,
		UnableToSaveKey,
		Registered
	}
}
