/*
 * Answer from one authorization handler; Unknown abstains, neither granting nor blocking access.
 */
namespace Pleasant.VirtualFileSystem.Mvc
{
	public enum VfsAuthorization
	{
		Allow = 0,
		Deny = 1,
		Unknown = 2
	}
}
