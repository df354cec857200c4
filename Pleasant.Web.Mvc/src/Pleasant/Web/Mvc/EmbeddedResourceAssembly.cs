/*
 * Describes an assembly whose embedded resources may be served: its name, the namespace its
 * resource names start with, and the folder paths that are allowed. The shorter constructors chain
 * to the full one, which checks all three values.
 */
using System;
using System.Collections.Generic;

namespace Pleasant.Web.Mvc
{
    public class EmbeddedResourceAssembly : IEmbeddedResourceAssembly
    {
        public string AssemblyName { get; private set; }
        public string BaseNamespace { get; private set; }
        public IEnumerable<string> AllowedPaths { get; private set; }

        /// <summary>
        /// Example: new EmbeddedResourceAssembly("My.Lib") gives BaseNamespace "My.Lib" and
        /// AllowedPaths {"Content", "Scripts"}.
        /// </summary>
        public EmbeddedResourceAssembly(string assemblyName)
            : this(assemblyName, assemblyName)
        {
        }

        public EmbeddedResourceAssembly(string assemblyName, string baseNamespace)
            : this(assemblyName, baseNamespace, new [] { "Content", "Scripts" })
        {
        }

        public EmbeddedResourceAssembly(string assemblyName, IEnumerable<string> allowedPaths)
            : this(assemblyName, assemblyName, allowedPaths)
        {
        }

        public EmbeddedResourceAssembly(string assemblyName, string baseNamespace, IEnumerable<string> allowedPaths)
        {
            // Whitespace-only names are rejected as well, and they raise ArgumentNullException
            // even though the argument is not null.
            if (string.IsNullOrWhiteSpace(assemblyName)) { throw new ArgumentNullException("assemblyName"); }
            if (string.IsNullOrWhiteSpace(baseNamespace)) { throw new ArgumentNullException("baseNamespace"); }
            if (allowedPaths == null) { throw new ArgumentNullException("allowedPaths"); }

            AssemblyName = assemblyName;
            BaseNamespace = baseNamespace;
            // The sequence is stored as given, so a lazy or mutable caller sequence is read later,
            // whenever AllowedPaths is used.
            AllowedPaths = allowedPaths;
        }
    }
}
