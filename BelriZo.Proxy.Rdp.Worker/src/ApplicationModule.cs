/*
 * Registers the worker's type mappings with the Pleasant dependency injection container and
 * reports its module level and primary assembly. Build maps the folder name, primary port and
 * operation context providers plus a singleton RdpProxyHost, while BuildDebug maps only the folder
 * name provider.
 */
namespace BelriZo.Proxy.Rdp.Worker
{
    using System.Reflection;
    using Pleasant.DependencyInjection;
    using Pleasant.EnvironmentInfo;

    public class ApplicationModule : ITypeMappingModule, IPrimaryAssemblyProvider
    {
        public void Build(TypeMappingCollection typeMappings)
        {
            typeMappings.Register<IProductFolderNameProvider, RdpProxyFolderNameProvider>();
            typeMappings.Register<BelriZo.Configuration.IPrimaryPortProvider, RdpProxyPrimaryPortProvider>();
            typeMappings.Register<IRdpProxyOperationContextProvider, RdpProxyOperationContextProvider>();
            typeMappings.Register<RdpProxyHost>(InstanceScope.Singleton);
        }

        public void BuildDebug(TypeMappingCollection typeMappings)
        {
            typeMappings.Register<IProductFolderNameProvider, RdpProxyFolderNameProvider>();
        }

        public TypeMappingModuleLevel Level
        {
            get { return new ApplicationModuleLevel(); }
        }

        public Assembly PrimaryAssembly
        {
            // GetType() reads the runtime type, so a subclass would report its own assembly rather
            // than this one.
            get { return GetType().Assembly; }
        }
    }
}
