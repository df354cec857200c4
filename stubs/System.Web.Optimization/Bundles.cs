// Stand-in for System.Web.Optimization (not served here): the bundle table that the parts fill at start, and
// Styles.Render, which writes a <link> for each file of a bundle, unminified and unjoined.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Hosting;

namespace System.Web.Optimization
{
    public static class BundleTable
    {
        public static BundleCollection Bundles { get; } = new BundleCollection();
    }

    public class BundleCollection : Collection<Bundle>
    {
        /// <summary>The bundle registered under the virtual path, or null.</summary>
        public Bundle GetBundleFor(string bundleVirtualPath)
        {
            return this.FirstOrDefault(x => string.Equals(x.Path, bundleVirtualPath, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class Bundle
    {
        private readonly List<string> _includes = new List<string>();

        public Bundle(string virtualPath)
        {
            Path = virtualPath;
        }

        /// <summary>The app-relative path ("~/...") the bundle is known by.</summary>
        public string Path { get; }

        /// <summary>Adds files by app-relative path; a "*" in the file name matches the files of that folder.</summary>
        public virtual Bundle Include(params string[] virtualPaths)
        {
            _includes.AddRange(virtualPaths);
            return this;
        }

        /// <summary>The files of the bundle, in the order included (a wildcard's files by name).</summary>
        public IEnumerable<BundleFile> EnumerateFiles(BundleContext context)
        {
            foreach (var include in _includes)
            {
                var fileName = VirtualPathUtility.GetFileName(include);
                if (fileName.IndexOf('*') < 0)
                {
                    yield return new BundleFile(include);
                    continue;
                }
                var folder = VirtualPathUtility.GetDirectory(include);
                var directory = HostingEnvironment.VirtualPathProvider.GetDirectory(folder);
                var pattern = "^" + Regex.Escape(fileName).Replace(@"\*", ".*") + "$";
                foreach (var name in directory.Files.Cast<VirtualFile>().Select(x => x.Name)
                             .Where(x => Regex.IsMatch(x, pattern, RegexOptions.IgnoreCase))
                             .OrderBy(x => x, StringComparer.OrdinalIgnoreCase))
                    yield return new BundleFile(folder + name);
            }
        }
    }

    public class StyleBundle : Bundle
    {
        public StyleBundle(string virtualPath)
            : base(virtualPath)
        {
        }
    }

    public class BundleFile
    {
        public BundleFile(string includedVirtualPath)
        {
            IncludedVirtualPath = includedVirtualPath;
        }

        /// <summary>The file's app-relative path, as included.</summary>
        public string IncludedVirtualPath { get; }
    }

    public class BundleContext
    {
    }

    /// <summary>Puts the files of a bundle in the order they are sent.</summary>
    public interface IBundleOrderer
    {
        IEnumerable<BundleFile> OrderFiles(BundleContext context, IEnumerable<BundleFile> files);
    }

    public static class Styles
    {
        /// <summary>A stylesheet link for each file of each bundle named (or for the path itself when no bundle has it).</summary>
        public static IHtmlString Render(params string[] paths)
        {
            var html = new StringBuilder();
            foreach (var path in paths)
            {
                var bundle = BundleTable.Bundles.GetBundleFor(path);
                var files = bundle != null ? bundle.EnumerateFiles(new BundleContext()).Select(x => x.IncludedVirtualPath) : new[] { path };
                foreach (var file in files)
                    html.AppendFormat("<link href=\"{0}\" rel=\"stylesheet\"/>\r\n", HttpUtility.HtmlAttributeEncode(VirtualPathUtility.ToAbsolute(file)));
            }
            return new HtmlString(html.ToString());
        }
    }
}
