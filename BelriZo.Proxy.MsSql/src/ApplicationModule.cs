/*
 * Registers this proxy's types with the dependency-injection container, leaves debug builds with
 * no extra registrations, and reports the module level and owning assembly.
 */
using Pleasant.DependencyInjection;
using Pleasant.EnvironmentInfo;
using System.Reflection;

namespace BelriZo.Proxy.MsSql
{
    public class ApplicationModule : ITypeMappingModule, IPrimaryAssemblyProvider
    {
        public void Build(TypeMappingCollection typeMappings)
        {
            // One host instance is shared; the provider mapping below uses the container's default
            // scope.
            typeMappings.Register<MsSqlProxyHost>(InstanceScope.Singleton);
            typeMappings.Register<IMsSqlProxyOperationContextProvider, MsSqlProxyOperationContextProvider>();
        }

        public void BuildDebug(TypeMappingCollection typeMappings)
        {
        }

        public TypeMappingModuleLevel Level
        {
            get { return new ApplicationModuleLevel(); }
        }

        public Assembly PrimaryAssembly
        {
            // GetType gives the runtime type, so a subclass reports its own assembly.
            get { return GetType().Assembly; }
        }


    }
}
