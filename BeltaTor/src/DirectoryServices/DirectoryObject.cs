/*
 * Base for directory entries, holding a unique id and a distinguished name that only subclasses
 * can set.
 */
namespace BeltaTor.DirectoryServices
{
	public abstract class DirectoryObject
	{
		public string UniqueDirectoryId { get; protected set; }
		public string DistinguishedName { get; protected set; }
	}
}
