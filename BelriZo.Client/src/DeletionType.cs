/*
 * Lists two removal modes; Archive is the enum's default zero value.
 */
namespace BelriZo.Client
{
	public enum DeletionType
	{
		Archive,
		Delete
	}
}
