/*
 * Serves virtual file system files over the ~/Vfs route: Index decodes the path, drops timestamp
 * segments, asks every injected IVfsAuthorizeHandler, then returns the file bytes with public
 * caching headers.
 */
namespace Pleasant.VirtualFileSystem.Mvc.Controllers
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Web;
	using System.Web.Mvc;

	using Pleasant.Extensions;
	using Pleasant.Web.Mvc.Attributes;
	using Pleasant.Web.Mvc.ControllerBases;

	[PermitAllUsers]
	[DisableNoCacheFilter]
	public class VirtualFileSystemController : PleasantController
	{
		private readonly IEnumerable<IVfsAuthorizeHandler> _authorizeHandlers;

		public VirtualFileSystemController(IEnumerable<IVfsAuthorizeHandler> authorizeHandlers)
		{
			if (authorizeHandlers == null)
			{
				throw new ArgumentNullException("authorizeHandlers");
			}

			_authorizeHandlers = authorizeHandlers;
		}

		[ReadTransaction]
		[Route(@"~/Vfs/{*path}", Name = "VirtualFileSystem")]
		public ActionResult Index(string path)
		{
			path = HttpUtility.UrlDecode(path);
			var split = path.Split('/');
			// Removes every segment that starts with VfsIgnore, in any case, so
			// "VfsIgnore638/img/a.png" resolves to "img/a.png".
			var withoutVfsIgnore = split.Where(s => !s.StartsWith("VfsIgnore", StringComparison.InvariantCultureIgnoreCase));
			path = withoutVfsIgnore.StringJoin(@"/");

			var authorizations = _authorizeHandlers.Select(x => x.Authorize(path)).ToList();
			// At least one Allow and no Deny are required, and Unknown counts for neither. With no
			// handlers, or only Unknown answers, the request gets the same 404 as a denied or
			// absent file.
			if (!authorizations.Contains(VfsAuthorization.Allow) || (authorizations.Contains(VfsAuthorization.Deny)))
			{
				throw new HttpException(404, "File Not Found");
			}

			if (!Vfs.FileExists(path))
			{
				throw new HttpException(404, "File Not Found");
			}

			var entry = Vfs.GetFileEntry(path, false);
			var oneWeek = new TimeSpan(7, 0, 0, 0);
			// Last-Modified keeps only the date part of the write time, and clients may cache the
			// response publicly for one week.
			Response.Cache.SetLastModified(entry.LastWriteTime.Date);
			Response.Cache.SetExpires(DateTime.Now.Add(oneWeek));
			Response.Cache.SetCacheability(HttpCacheability.Public);
			Response.Cache.SetMaxAge(oneWeek);

			var mimeType = entry.MimeType ?? "application/octet-stream";
			return File(Vfs.ReadAllBytes(path), mimeType);
		}
	}
}
