/*
 * Builds the SSH proxy configuration from user settings, taking the port as stored and making sure
 * a server key exists. When the stored key is null, empty or whitespace, a new key is generated,
 * written back onto the settings and saved under an "Initialization" operation context, so later
 * builds reuse that same key.
 */
using BelriZo.Business;

namespace BelriZo.Proxy.Ssh
{
    public class ProxySshConfigurationBuilder : IProxySshConfigurationBuilder
    {
        private ISettingsBusinessLayer SettingsBusinessLayer { get; }
        private IInternalOperationContextProvider OperationContextProvider { get; }

        public ProxySshConfigurationBuilder(ISettingsBusinessLayer settingsBusinessLayer, IInternalOperationContextProvider operationContextProvider)
        {
            SettingsBusinessLayer = settingsBusinessLayer;
            OperationContextProvider = operationContextProvider;
        }
        
        public IProxySshConfiguration Build(UserSettings settings)
        {
            var port = settings.SshProxyPort;
            var key = settings.SshServerKey;
            if (string.IsNullOrWhiteSpace(key))
            {
                key = SshHelpers.GenerateNewServerKey();
                // The settings object passed in is changed in place, so the caller also sees the
                // new key.
                settings.SshServerKey = key;
                using (var context = OperationContextProvider.Build("Initialization"))
                {
                    SettingsBusinessLayer.UpdateUserProxySettingsNoUser(context, settings);
                }
            }
            return new ProxySshConfiguration(port, key);        
        }
    }
}
