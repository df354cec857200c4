/*
 * Walks an assembly's references breadth-first, loading each by name and keeping those not in the
 * global assembly cache. The resulting set drives copying their files into a folder. The file also
 * resolves an assembly's file path from its code base and wraps its manifest resources.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Pleasant.Reflection;

namespace Pleasant.Extensions
{
    public static class AssemblyExtensions
    {
        public static IEnumerable<Assembly> GetReferencedAssembliesRecursively(this Assembly assembly)
        {
            var visited = new List<Assembly>();
            var toVisit = new Queue<AssemblyName>();
            // The starting assembly is queued as well, so it is part of the result unless it is in
            // the GAC.
            toVisit.Enqueue(assembly.GetName());

            while (toVisit.Count > 0)
            {
                var an = toVisit.Dequeue();
                // Comparing full names means an assembly referenced from several places is loaded
                // and expanded once.
                if (!visited.Any(a => a.FullName == an.FullName))
                {
                    var current = Assembly.Load(an);
                    // GAC assemblies are neither returned nor searched, so their own references
                    // are never followed.
                    if (!current.GlobalAssemblyCache)
                    {
                        visited.Add(current);
                        foreach (var an2 in current.GetReferencedAssemblies())
                            toVisit.Enqueue(an2);
                    }
                }
            }
            return visited;
        }

        /// <summary>
        /// CodeBase is a URI, so an escaped space such as %20 is turned back into a plain file path
        /// character here.
        /// </summary>
        public static string Path(this Assembly assembly) => Uri.UnescapeDataString(new UriBuilder(assembly.CodeBase).Path);

        public static void WriteAssemblyAndReferencesToDisk(this Assembly assembly, string folder)
        {
            foreach (var reference in assembly.GetReferencedAssembliesRecursively())
            {
                // Only the file name is kept, so every file lands directly in the target folder.
                var dll = System.IO.Path.Combine(folder, System.IO.Path.GetFileName(reference.Path()));
                var bytes = File.ReadAllBytes(reference.Path());
                File.WriteAllBytes(dll, bytes);
            }
        }

        public static IEnumerable<EmbeddedResource> GetEmbeddedResources(this Assembly assembly) =>
            assembly.GetManifestResourceNames().Select(n => new EmbeddedResource(assembly, n));

        public static EmbeddedResource GetEmbeddedResource(this Assembly assembly, string name)
        {
            // An unknown name throws ArgumentException here instead of returning a resource.
            if (assembly.GetManifestResourceInfo(name) == null) throw new ArgumentException($"The given resource does not exist: {name}");
            return new EmbeddedResource(assembly, name);
        }
    }
}
