/*
 * Holds separate Archive and Delete flags, each false unless set.
 */
namespace BelriZo.Client.ServiceModels
{
	public class SCredentialObjectPermissions
	{
		public bool Archive { get; set; }
		public bool Delete { get; set; }
	}
}
