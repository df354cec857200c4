/*
 * Names the kinds of change a registration status can undergo.
 */
using Pleasant.Registration.Service.Contract;
using System.ServiceModel;

namespace Pleasant.Registration
{
	public enum RegistrationStatusChangedType
	{
		Registered,
		ApplicationLicenseExpired,
		Unregistered
	}
}
