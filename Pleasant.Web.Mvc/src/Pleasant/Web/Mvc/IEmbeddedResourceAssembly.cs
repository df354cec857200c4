/*
 * Describes an assembly with embedded resources by its name, base namespace and allowed paths;
 * zero or more can be injected.
 */
using System.Collections.Generic;
using Pleasant.DependencyInjection;

namespace Pleasant.Web.Mvc
{
    [Injectable(InjectableCardinality.ZeroOrMore)]
    public interface IEmbeddedResourceAssembly
    {
        string AssemblyName { get; }

        string BaseNamespace { get; }

        IEnumerable<string> AllowedPaths { get; }
    }
}
