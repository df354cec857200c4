/*
 * Serves script files embedded in registered assemblies over the Erc route. The request path is
 * checked against a prefix whitelist, turned into a manifest resource name, and looked up in each
 * assembly registered with PleasantMvc in registration order. The first match is streamed back
 * with public caching tied to the assembly file's write time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web.Mvc;
using Pleasant.Web.Mvc.Filters;

namespace Pleasant.Web.Mvc.Controllers
{
	[PermitAllUsers]
	public class ErcController : Controller
	{
		public ActionResult Index(string path)
		{
			if (path == null)
			{
				return HttpNotFound("Embedded resource not found");
			}

			//Check if the path is allowed
			if (AllowedPaths.Select(p => path.StartsWith(p)).All(p => !p))
			{
				return HttpNotFound("Path not allowed");
			}

			//The resource name is mangled in the project file like this: Namespace/EmbeddedResourceFolder/SubFolder/Filename.Resource.Extension in your project
			//Transforms Sub-Folder to Sub_Folder in names ending with: -{Folder Name}/{File}. Those files are resources that would break if they were not.

			path = Regex.Replace(path, "-(?=.*/[^/]*$)", "_", RegexOptions.IgnoreCase);
			// Example: "Scripts/my-lib/app-x.js" became "Scripts/my_lib/app-x.js" in the previous
			// step and now becomes ".Scripts.my_lib.app-x.js"; only hyphens before the last slash
			// are replaced.
			path = "." + path.Replace('/', '.');

			Tuple<Assembly, string> assembly = null;
			foreach (string targetAssembly in PleasantMvc.GetRegisteredAssemblies())
			{
				var loadedAssembly = Assembly.Load(targetAssembly);
				string[] resources = loadedAssembly.GetManifestResourceNames();
				// The resource name must equal the registered assembly name plus that path,
				// ignoring case, e.g. "Pleasant.Web.Mvc.Scripts.my_lib.app-x.js".
				string match = resources.FirstOrDefault(n => n.Equals(targetAssembly + path, System.StringComparison.InvariantCultureIgnoreCase));
				if (match != null)
				{
					assembly = new Tuple<Assembly, string>(loadedAssembly, match);
					break;
				}
			}

			if (assembly == null)
			{
				return HttpNotFound(string.Format("Embedded resource '{0}' not found", path));
			}

			// The assembly file's write time stands in as the resource's modification time, so
			// rebuilding the assembly changes Last-Modified.
			var fileName = new FileInfo(assembly.Item1.Location);
			var lastUpdate = fileName.LastWriteTime;

			// Cached responses are kept apart by the path parameter.
			Response.Cache.VaryByParams["path"] = true;
			Response.Cache.SetLastModified(lastUpdate);
			Response.Cache.SetExpires(lastUpdate.AddDays(7));
			Response.Cache.SetCacheability(System.Web.HttpCacheability.Public);

			// The MIME type comes from the text after the last dot of the resource name, e.g.
			// "js".
			return File(assembly.Item1.GetManifestResourceStream(assembly.Item2),
					GetMimeType(assembly.Item2.Substring(assembly.Item2.LastIndexOf('.') + 1)));
		}

		private string GetMimeType(string extension)
		{
			switch (extension.Trim().ToLower())
			{
				case "css":
					return "text/css";
				case "js":
					return "application/x-javascript";
				case "html":
					return "text/html";
			}
			// Any extension other than css, js or html gets this type.
			return "text/unknown";
		}

		/// <summary>
		/// Only paths starting with one of these prefixes are served, compared case-sensitively, so
		/// "scripts/app.js" is refused.
		/// </summary>
		private static readonly IList<string> AllowedPaths = new List<string> {"Scripts/"};
	}
}
