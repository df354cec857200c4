/*
 * Base for Kendo image and file browser backends over the virtual file system, confined to a Root
 * that the subclass supplies. Every action first creates Root if it is absent, then maps the
 * client path through AddPrefix, which rejects ".." segments with 403 and prefixes Root. Missing
 * targets also produce 403 rather than 404.
 */
namespace Pleasant.Web.Mvc.ControllerBases
{
	using System;
	using System.Drawing.Imaging;
	using System.IO;
	using System.Linq;
	using System.Web;
	using System.Web.Mvc;

	using Kendo.Mvc.UI;

	using Pleasant.Extensions;
	using Pleasant.Net;
	using Pleasant.VirtualFileSystem;

	public abstract class VirtualFileSystemImageBrowserController : Controller, IImageBrowserController, IFileBrowserController
	{
		public abstract string Root { get; }

		private static void EnsureWithinRoot(string path)
		{
			// Segments are split on both slash kinds and trimmed, so "a/ .. /b" is rejected while
			// "a/..b" passes; a null or empty path passes.
			if (!string.IsNullOrEmpty(path) && path.Split('/', '\\').Any(s => s.Trim() == ".."))
			{
				throw new HttpException(403, "Forbidden");
			}
		}

		private string AddPrefix(string path)
		{
			EnsureWithinRoot(path);
			// An empty path maps to "Root/" and "pics/" maps to "Root/pics/". Callers append names
			// directly, so a non-empty path needs a trailing slash.
			if (string.IsNullOrEmpty(path))
			{
				path = Root + "/";
			}
			else
			{
				path = Root + "/" + path;
			}

			return path;
		}

		private void CreateRootIfNeeded()
		{
			if (!Vfs.DirectoryExists(Root))
			{
				Vfs.CreateDirectory(Root);
			}
		}

		private string GetMimeTypeFromImage(Stream stream)
		{
			using (var image = new System.Drawing.Bitmap(stream))
			{
				var format = image.RawFormat;
				// Only GIF, JPEG and PNG are recognised; any other format yields the octet-stream
				// type.
				if (format.Equals(ImageFormat.Gif))
				{
					return MediaType.Image.Gif.Name;
				}

				if (format.Equals(ImageFormat.Jpeg))
				{
					return MediaType.Image.Jpeg.Name;
				}

				if (format.Equals(ImageFormat.Png))
				{
					return MediaType.Image.Png.Name;
				}

				return MediaType.Application.Octet.Name;
			}
		}

		public JsonResult Read(string path)
		{
			this.CreateRootIfNeeded();
			path = this.AddPrefix(path);
			var entries = Vfs.GetEntries(path);

			var fileEntries = from f in entries.OfType<VfsFileEntry>()
							  select new FileBrowserEntry
								  {
									  Name = f.Name,
									  Size = f.Length,
									  EntryType = FileBrowserEntryType.File
								  };

			var directoryEntries = from d in entries.OfType<VfsDirectoryEntry>()
								   select new FileBrowserEntry
									   {
										   Name = d.Name,
										   EntryType = FileBrowserEntryType.Directory
									   };

			// Files are listed before directories, and directories carry no size.
			var result = fileEntries.Concat(directoryEntries);

			return this.Json(result);
		}

		private const int ThumbnailHeight = 80;
		private const int ThumbnailWidth = 80;

		public ActionResult Image(string path)
		{
			CreateRootIfNeeded();

			path = this.AddPrefix(path);
			if (Vfs.FileExists(path))
			{
				// Returns the text "Vfs/Root/..." with no leading slash, a path under the route
				// that VirtualFileSystemController serves, rather than the image bytes.
				path = "Vfs/" + path;
				return Content(path);
			}

			throw new HttpException(403, "Forbidden");		
		}

		public ActionResult Thumbnail(string path)
		{
			CreateRootIfNeeded();

			path = this.AddPrefix(path);
			if (Vfs.FileExists(path))
			{
				// Thumbnails are fitted into 80 by 80 pixels, and the MIME type comes from the
				// decoded image format.
				var imageSize = new ImageSize() { Width = ThumbnailWidth, Height = ThumbnailHeight };
				var thumbnailCreator = new ThumbnailCreator(new FitImageResizer());
				var bytes = Vfs.ReadAllBytes(path);
				using (var stream = new MemoryStream(bytes))
				{
					var mimeType = GetMimeTypeFromImage(stream);
					return File(thumbnailCreator.Create(stream, imageSize, mimeType), mimeType);
				}
			}

			throw new HttpException(403, "Forbidden");
		}

		public ActionResult Destroy(string path, FileBrowserEntry entry)
		{
			CreateRootIfNeeded();

			path = this.AddPrefix(path);
			// The entry name is checked separately because it is appended after the path that was
			// already checked, e.g. "pics/" plus "cat.png" gives "Root/pics/cat.png".
			EnsureWithinRoot(entry.Name);
			var fullPath = path + entry.Name;
			// The entry type must match what exists at fullPath; a file entry that names a
			// directory, or the reverse, falls through to 403.
			if (entry.EntryType == FileBrowserEntryType.File && Vfs.FileExists(fullPath))
			{
				Vfs.DeleteFile(fullPath);
				return Content(string.Empty);
			}

			if (entry.EntryType == FileBrowserEntryType.Directory && Vfs.DirectoryExists(fullPath))
			{
				Vfs.DeleteDirectory(fullPath);
				return Content(string.Empty);
			}

			throw new HttpException(403, "Forbidden");
		}

		public ActionResult Create(string path, FileBrowserEntry entry)
		{
			CreateRootIfNeeded();

			path = this.AddPrefix(path);
			EnsureWithinRoot(entry.Name);
			var fullPath = path + entry.Name;
			Vfs.CreateDirectory(fullPath);
			return Content(string.Empty);
		}

		public ActionResult Upload(string path, HttpPostedFileBase file)
		{
			CreateRootIfNeeded();

			path = this.AddPrefix(path);
			byte[] bytes = new byte[file.ContentLength];
			file.InputStream.Read(bytes, 0, file.ContentLength);

			if (Vfs.DirectoryExists(path))
			{
				// GetFileName keeps only the last part of the file name the client sent, dropping
				// any directory parts it carries.
				var filePath = path + System.IO.Path.GetFileName(file.FileName);
				Vfs.CreateFile(filePath, bytes);
				// The JSON is sent with a text/plain content type.
				return this.Json(new FileBrowserEntry { Size = file.ContentLength, Name = System.IO.Path.GetFileName(file.FileName) }, "text/plain");
			}

			throw new HttpException(403, "Forbidden");
		}
	}
}
