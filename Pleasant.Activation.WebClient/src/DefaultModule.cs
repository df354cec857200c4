/*
 * Maps the activation client interface to the HTTP client and the settings factory to the
 * app-config factory, so the client reads its settings from the config file; BuildDebug adds no
 * mappings.
 */
using Pleasant.DependencyInjection;

namespace Pleasant.Activation.WebClient
{
    public sealed class DefaultModule : ITypeMappingModule
    {
        public TypeMappingModuleLevel Level
        {
            get { return new DefaultModuleLevel(); }
        }

        public void Build(TypeMappingCollection typeMappings)
        {
            typeMappings.Register<IActivationClient, WebActivationClient>();
            typeMappings.Register<IWebActivationClientConfigFactory, WebClientAppConfigFactory>();
        }

        public void BuildDebug(TypeMappingCollection typeMappings)
        {
        }
    }
}
