/*
 * Runs one tenant's HTTP proxy and SSH listener. Open asks the proxy creator for a listener and an
 * SSH port. It then starts the host's database engine, copies both ports into the proxy and SSH
 * configurations and the stored user settings, starts the SSH listener, and refreshes the cache
 * inside a data scope on that engine. If any step throws, both listeners are closed and the
 * exception is rethrown.
 */
using System;
using BelriZo.Business;
using BelriZo.Proxy;
using BelriZo.Proxy.CredentialPreFilter;
using BelriZo.Proxy.MultiTenantDemo;
using BelriZo.Proxy.Ssh;
using BelriZo.Proxy.Startup;
using MelveTec;

namespace BelriZo.MultiTenantDemo
{
    public class PortProxy : IPortProxy, IDisposable
    {
        private readonly ICacheManager _cacheManager;
        private readonly IDatabaseEngineService _databaseEngineService;
        private readonly IProxyConfiguration _proxyConfiguration;
        private readonly IProxySshConfiguration _sshConfiguration;
        private readonly IProxyCreator _proxyCreator;

        private Fiddler.Proxy _proxy;
        private SshListener _sshListener;

        public IProxyServices ProxyServices { get; set; }

        public int Port { get; private set; }

        public int SshPort { get; private set; }

        public PortProxy(IProxyServices proxyServices, ICacheManager cacheManager, IDatabaseEngineService databaseEngineService, IProxyConfiguration proxyConfiguration, IProxyCreator proxyCreator, IProxySshConfiguration sshConfiguration)
        {
            ProxyServices = proxyServices;
            _cacheManager = cacheManager;
            _databaseEngineService = databaseEngineService;
            _proxyConfiguration = proxyConfiguration;
            _proxyCreator = proxyCreator;
            _sshConfiguration = sshConfiguration;
        }


        public bool Open(string host)
        {
            try
            {
                int sshPort = -1;
                // The creator reports the SSH port through an out value, and -1 means none was
                // assigned.
                _proxy = _proxyCreator.Create(host, out sshPort);
                if(_proxy == null) return false;
                if(sshPort == -1) return false;
                Port = _proxy.ListenPort;
                SshPort = sshPort;
                // Starts the host's engine before the settings write and cache build, because
                // BuildCache reads DatabaseEngine from this service.
                _databaseEngineService.Start(host);
                _proxyConfiguration.Port = Port;
                _sshConfiguration.ServerPort = sshPort;
                
                SettingsBusinessLayer settingsBusinessLayer = new SettingsBusinessLayer();
                UserSettings userSettings = settingsBusinessLayer.ReadUserSettingsNoUser(null);
                userSettings.SshProxyPort = sshPort;
                // Stores the port and server key in the settings so clients can read how to reach
                // this tenant's SSH listener.
                userSettings.SshServerKey = _sshConfiguration.ServerKey;
                settingsBusinessLayer.UpdateUserSettingsNoUser(null, userSettings);

                _sshListener = new SshListener(_sshConfiguration, host);
                _sshListener.SessionClosed += ProxyServerOnSessionClosed;
                _sshListener.SessionStarted += ProxyServerOnSessionStarted;
                _sshListener.SessionInfoChanged += ProxyServerOnSessionInfoChanged;
                _sshListener.Start();

                BuildCache();
            }
            catch(Exception)
            {
                // Close uses null checks, so it also works when the failure happened before the
                // SSH listener was created.
                Close();
                throw;
            }
            return true;
        }

        public void Close()
        {
            _proxy?.Dispose();
            _sshListener?.Dispose();
        }

        private void BuildCache()
        {
            DatabaseEngine databaseEngine = _databaseEngineService.DatabaseEngine;
            // The scope points the cache refresh at this tenant's engine instead of the ambient
            // default.
            using(new DataScope(RepoSource.New(databaseEngine)))
            {
                _cacheManager.RefreshCache();
            }
        }

        public void Dispose()
        {
            _proxy.Dispose();
            _sshListener.Dispose();
        }

        private void ProxyServerOnSessionInfoChanged(SshSession sender)
        {
        }

        private void ProxyServerOnSessionStarted(SshSession sender)
        {
        }

        private void ProxyServerOnSessionClosed(SshSession sender)
        {
        }
    }
}
