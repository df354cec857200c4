/*
 * Factory registered by the default module. It hands every caller the same app-config settings
 * instance.
 */
namespace Pleasant.Activation.WebClient
{
    public sealed class WebClientAppConfigFactory : IWebActivationClientConfigFactory
    {
        public IWebActivationClientConfig Build()
        {
            return WebClientAppConfig.Config;
        }
    }
}
