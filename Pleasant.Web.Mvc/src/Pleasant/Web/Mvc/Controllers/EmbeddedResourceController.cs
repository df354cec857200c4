/*
 * Serves files embedded as manifest resources in registered assemblies under the ~/Erc/ route.
 * Index maps the URL path to a resource name and searches only assemblies whose allowed path
 * prefixes match. It streams the first match with public caching headers and a MIME type taken
 * from the extension.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web.Mvc;
using Pleasant.Web.Mvc.Attributes;
using Pleasant.Web.Mvc.ControllerBases;
using System.Text.RegularExpressions;
using System.Web;

namespace Pleasant.Web.Mvc.Controllers {
  [PermitAllUsers, DisableNoCacheFilter]
  public sealed class EmbeddedResourceController : PleasantController {
    private readonly IEnumerable<IEmbeddedResourceAssembly> _embeddedResourceAssemblies;

    public EmbeddedResourceController(IEnumerable<IEmbeddedResourceAssembly> embeddedResourceAssemblies) {
      if (embeddedResourceAssemblies == null) throw new ArgumentNullException("embeddedResourceAssemblies");

      _embeddedResourceAssemblies = embeddedResourceAssemblies;
    }

    [Route("~/Erc/{*path}", Name = "EmbeddedResources")]
    public ActionResult Index(string path) {
      if(path == null) return HttpNotFound("Embedded resource not found");
      path = path.TrimStart('/');
      // Hyphens in folder segments become underscores, hyphens in the file name stay, and slashes
      // become dots: Scripts/my-lib/a-b.js becomes .Scripts.my_lib.a-b.js, which is appended to
      // each assembly's base namespace.
      string resPath = "." +
                       Regex.Replace(path, "-(?=.*/[^/]*$)", "_", RegexOptions.IgnoreCase)
                             .Replace('/', '.');

      // The chain is lazy, so assemblies are loaded in order only until one has a matching prefix
      // and holds the resource. Both comparisons ignore case, and the prefix Scripts or Scripts/
      // matches Scripts/x.js.
      var pair =
        _embeddedResourceAssemblies.Where(era => era.AllowedPaths.Any(x => path.StartsWith(x.TrimEnd('/') + "/", StringComparison.InvariantCultureIgnoreCase)))
                                    .Select(era => new {era, a = Assembly.Load(era.AssemblyName)})
                                    .Select(a => new {a.a, ResourcePath = a.a.GetManifestResourceNames().FirstOrDefault(n => n.Equals(a.era.BaseNamespace + resPath, StringComparison.InvariantCultureIgnoreCase))})
                                    .Where(a => a.ResourcePath != null)
                                    .Select(a => new {Assembly = a.a, a.ResourcePath}).FirstOrDefault();

      if (pair == null) return HttpNotFound(string.Format("Embedded resource '{0}' not found", path));

      // Start a 7 day clock every time a resource is sent
      var fi = new FileInfo(pair.Assembly.Location);
      // Last-Modified is the assembly file's write time, so replacing the assembly changes it.
      var lastModified = fi.LastWriteTime;
      var cachePeriod = new TimeSpan(7, 0, 0, 0);

      Response.Cache.SetLastModified(lastModified);
      Response.Cache.SetExpires(DateTime.Now.Add(cachePeriod));
      Response.Cache.SetCacheability(HttpCacheability.Public);
      Response.Cache.SetMaxAge(cachePeriod);
      return File(pair.Assembly.GetManifestResourceStream(pair.ResourcePath), GetMimeType(pair.ResourcePath.Substring(pair.ResourcePath.LastIndexOf('.') + 1)));
    }

    /// <summary>
    /// The extension is the text after the resource name's last dot. Extensions other than css, js
    /// and html get text/unknown.
    /// </summary>
    private static string GetMimeType(string extension) {
      switch (extension.Trim().ToLower()) {
        case "css": return "text/css";
        case "js": return "application/x-javascript";
        case "html": return "text/html";
        default: return "text/unknown";
      }
    }
  }
}
