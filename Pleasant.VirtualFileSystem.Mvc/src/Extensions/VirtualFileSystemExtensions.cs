/*
 * Builds versioned URLs for virtual file system files that VirtualFileSystemController.Index
 * serves, embedding a timestamp segment that Index strips before lookup.
 */
namespace Pleasant.Extensions
{
	using System.Web.Mvc;

	using Pleasant.VirtualFileSystem;

	public static class VfsFileEntryExtensions
	{
		public static string RelativeUrl(this VfsFileEntry entry)
		{
			// Uses the later of the content and attribute write times, so a change to either gives
			// a new URL.
			var ticks = entry.LastWriteTime;
			if (entry.AttributeLastWriteTime > ticks)
			{
				ticks = entry.AttributeLastWriteTime;
			}

			return "/Vfs/VfsIgnore" + ticks.Ticks
				+ entry.FullName;
		}
	}

	public static class VirtualFileSystemHtmlHelperExtensions
	{
		public static string Vfs<T>(this HtmlHelper<T> htmlHelper, string vfsPath)
		{
			var entry = VirtualFileSystem.Vfs.GetFileEntry(vfsPath, false);
			return entry.RelativeUrl();
		}
	}
}
