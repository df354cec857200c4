/*
 * Orders bundle files by folder, then by how many meaningful dot-separated name parts they have,
 * then by the first such part, so a base script precedes its extensions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Optimization;

namespace Pleasant.Web.Mvc.Optimization
{
    public sealed class FileNameHierarchyBundleOrderer : IBundleOrderer
    {
        public IEnumerable<BundleFile> OrderFiles(BundleContext context, IEnumerable<BundleFile> files)
        {
            // For example, "~/Scripts/app.js" gives the parts [app] and
            // "~/Scripts/app.grid.min.js" gives [app, grid], so app.js comes first; files in
            // different folders sort by folder path alone.
            return files.Select(bundleFile => new {bundleFile, lastSlash = bundleFile.IncludedVirtualPath.LastIndexOf("/", StringComparison.InvariantCulture)})
                .Select(a => new {a, path = a.lastSlash >= 0 ? a.bundleFile.IncludedVirtualPath.Substring(0, a.lastSlash) : string.Empty})
                .Select(a => new {a, fileParts = a.a.bundleFile.IncludedVirtualPath.Substring(a.a.lastSlash + 1).Split('.').Where(IncludePart).ToArray()})
                .Select(a => new { a.a.path, a.fileParts, file = a.a.a.bundleFile})
                .OrderBy(x => x.path)
                .ThenBy(x => x.fileParts.Length)
                .ThenBy(x => x.fileParts[0])
                .Select(x => x.file).ToList();
        }

        /// <summary>
        /// Drops extension-like parts (case-insensitively) and pure integers, so "jquery-1.9.1.js"
        /// reduces to [jquery-1].
        /// </summary>
        private static bool IncludePart(string part)
        {
            string[] undesiredFileNames = new string[] { "js", "min", "map", "vsdoc" };
            if(undesiredFileNames.Contains(part.ToLowerInvariant()))
                return false;

            int i;
            if(int.TryParse(part, out i))
                return false;

            return true;
        }
    }
}
