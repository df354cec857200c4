/*
 * Runs the proxy lifecycle. Start refreshes the cache, opens the firewall port and then starts
 * FiddlerCore, while Stop shuts FiddlerCore down before closing the port. StartStandAlone
 * initialises the databases before the normal start.
 */
using BelriZo.Proxy.CredentialPreFilter;
using Pleasant.Logging;

namespace BelriZo.Proxy.Startup
{
    public class ProxyServer : IProxyServer
    {
        private readonly IFiddlerService _fiddlerService;
        private readonly IFirewallRules _firewallRules;
        private readonly ICacheManager _cacheManager;

        public ProxyServer(IFiddlerService fiddlerService, IFirewallRules firewallRules, ICacheManager cacheManager)
        {
            _fiddlerService = fiddlerService;
            _firewallRules = firewallRules;
            _cacheManager = cacheManager;
        }

        public void Start()
        {
            // If the cache refresh or the firewall step throws, FiddlerCore is never started.
            _cacheManager.RefreshCache();
            _firewallRules.Open();
            _fiddlerService.Start();
        }

        public void Stop()
        {
            _fiddlerService.Stop();
            _firewallRules.Close();
        }

        public void StartStandAlone()
        {
            InitializeDatabases();
            Start();
        }

        public void CreateProxyCertificate()
        {
            _fiddlerService.CreateCertificateIfDoesntExist();
        }

        private static void InitializeDatabases()
        {
            BelriZo.Business.Data.BelriZoDatabase.Initialize();

            // This runs after BelriZoDatabase.Initialize and receives the current activation
            // flags.
            BelriZo.Business.Data.DatabaseInitializer.Initialize(
                BelriZo.Business.Data.PasswordServerActivation.EditAccessLevels,
                BelriZo.Business.Data.PasswordServerActivation.EditEmailTemplates,
                BelriZo.Business.Data.PasswordServerActivation.IsRegistered,
                BelriZo.Business.Data.PasswordServerActivation.IsResetEdition);
        }
    }
}
