/*
 * Lists credential host kinds; ActiveDirectory and Unix take the values 1 and 2.
 */
namespace BelriZo.Business
{
	public enum CredentialHostType
	{
		OpenLDAP = 0,
		ActiveDirectory, Unix
	}
}
