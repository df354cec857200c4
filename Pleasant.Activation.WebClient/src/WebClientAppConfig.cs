/*
 * Reads the web client settings from the Activation/WebClient section of the application config
 * file and falls back to built-in defaults.
 */
using System.Configuration;

namespace Pleasant.Activation.WebClient
{
    internal sealed class WebClientAppConfig : ConfigurationSection, IWebActivationClientConfig
    {
        /// <summary>
        /// Loaded once, on first use of the type. If the section is missing or of another type, a
        /// new instance supplies the default values.
        /// </summary>
        internal static readonly WebClientAppConfig Config = ConfigurationManager.GetSection("Activation/WebClient") as WebClientAppConfig ?? new WebClientAppConfig();

        [StringValidator]
        [ConfigurationProperty("baseUrl", DefaultValue = "http://activation.licensing.example/api/v1/")]
        public string BaseUrl { get { return (string)this["baseUrl"]; } }

        /// <summary>
        /// A minimum of -1 allows Timeout.Infinite for the HTTP request.
        /// </summary>
        [IntegerValidator(MinValue = -1)]
        [ConfigurationProperty("timeout", DefaultValue = 60000)]
        public int Timeout { get { return (int)this["timeout"]; } }
    }
}
