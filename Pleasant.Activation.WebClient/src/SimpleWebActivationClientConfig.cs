/*
 * Holds settings supplied in code and acts as its own factory, so one object can replace the
 * app-config factory.
 */
namespace Pleasant.Activation.WebClient
{
    public sealed class SimpleWebActivationClientConfig : IWebActivationClientConfig, IWebActivationClientConfigFactory
    {
        public string BaseUrl { get; private set; }
        public int Timeout { get; private set; }

        /// <summary>
        /// Timeout defaults to 60000 ms, the same as the config file default.
        /// </summary>
        public SimpleWebActivationClientConfig(string baseUrl, int timeout = 60000)
        {
            BaseUrl = baseUrl;
            Timeout = timeout;
        }

        public IWebActivationClientConfig Build()
        {
            // Returns this same instance on every call.
            return this;
        }
    }
}
