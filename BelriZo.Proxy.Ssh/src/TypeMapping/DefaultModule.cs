using Pleasant.DependencyInjection;

namespace BelriZo.Proxy.Ssh.TypeMapping
{
    /// <summary>
    /// What the SSH proxy's sessions are built from; the web site registers the server host itself.
    /// </summary>
    public class DefaultModule : ITypeMappingModule
    {
        public void Build(TypeMappingCollection typeMappings)
        {
            typeMappings.Register<ISshProxyOperationContextProvider, SshProxyOperationContextProvider>();
            typeMappings.Register<IProxySshConfigurationBuilder, ProxySshConfigurationBuilder>();
            typeMappings.Register<SshProxySignInManager>();
            typeMappings.Register<SshSessionFactory>();
        }

        public void BuildDebug(TypeMappingCollection typeMappings)
        {
        }

        public TypeMappingModuleLevel Level
        {
            get { return new DefaultModuleLevel(); }
        }
    }
}
