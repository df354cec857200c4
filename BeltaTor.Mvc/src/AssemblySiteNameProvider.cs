/*
 * Supplies the site name as the simple name of the primary assembly, resolved from the injected
 * provider on each read.
 */
using System;
using Pleasant.EnvironmentInfo;

namespace BeltaTor.Mvc
{
    public class AssemblySiteNameProvider : ISiteNameProvider
    {
        private IPrimaryAssemblyProvider PrimaryAssemblyProvider { get; }

        public AssemblySiteNameProvider(IPrimaryAssemblyProvider primaryAssemblyProvider)
        {
            this.PrimaryAssemblyProvider = primaryAssemblyProvider ?? throw new ArgumentNullException(nameof(primaryAssemblyProvider));
        }

        /// <summary>
        /// Evaluated on every read; nothing is cached.
        /// </summary>
        public string SiteName => this.PrimaryAssemblyProvider.PrimaryAssembly.GetName().Name;
    }
}
