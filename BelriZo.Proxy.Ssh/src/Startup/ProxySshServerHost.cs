using BelriZo.Business;
using Pleasant.Logging;

namespace BelriZo.Proxy.Ssh.Startup
{
    /// <summary>
    /// The SSH proxy of this server: its port and key come from the settings (a key is made and saved on the
    /// first start), and a change of either restarts the listener.
    /// </summary>
    public class ProxySshServerHost : IProxySshServerHost
    {
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        private readonly IProxySshConfigurationBuilder _configurationBuilder;
        private readonly ISettingsBusinessLayer _settingsBusinessLayer;
        private IProxySshConfiguration _configuration;
        private SshListener _listener;

        public ProxySshServerHost(IProxySshConfigurationBuilder configurationBuilder, ISettingsBusinessLayer settingsBusinessLayer)
        {
            _configurationBuilder = configurationBuilder;
            _settingsBusinessLayer = settingsBusinessLayer;
        }

        public IProxySshConfiguration Configuration => _configuration;

        public void Start()
        {
            _configuration = _configurationBuilder.Build(_settingsBusinessLayer.ReadUserSettingsNoUser(null));
            _listener = new SshListener(_configuration, null);
            _listener.Start();
            Log.InfoFormat("SSH proxy listening on port {0}.", _configuration.ServerPort);
        }

        public void Stop()
        {
            _listener?.Dispose();
            _listener = null;
        }

        public void UpdateConfiguration()
        {
            var configuration = _configurationBuilder.Build(_settingsBusinessLayer.ReadUserSettingsNoUser(null));
            if (_listener != null && (configuration.ServerPort != _configuration.ServerPort || configuration.ServerKey != _configuration.ServerKey))
            {
                Stop();
                Start();
            }
        }
    }
}
