/*
 * Starts and stops the shared proxy components as one unit. Start brings up the proxy engine
 * service, disposes the default listener it opens, then starts the per-tenant proxy lookup and the
 * expiry poller. Stop runs the same steps in reverse order, so the poller stops before the proxies
 * it would close are torn down.
 */
using BelriZo.Proxy;
using BelriZo.Proxy.Ssh;

namespace BelriZo.MultiTenantDemo
{
    public class MultiTenantProxyServer : IMultiTenantProxyServer
    {
        private readonly IFiddlerService _fiddlerService;
        private readonly IProxyServicesLookup _proxyServicesLookup;
        private readonly IExpiryPoller _expiryPoller;

        private SshListener _sshProxy;

        public MultiTenantProxyServer(IFiddlerService fiddlerService, IProxyServicesLookup proxyServicesLookup, IExpiryPoller expiryPoller)
        {
            _fiddlerService = fiddlerService;
            _proxyServicesLookup = proxyServicesLookup;
            _expiryPoller = expiryPoller;
        }

        public void Start()
        {
            _fiddlerService.Start();
            // Disposed after the service starts, because starting the service is what opens this
            // listener.
            Fiddler.FiddlerApplication.oProxy.Dispose(); // this proxy starts listening on port 8888 which we don't want
            _proxyServicesLookup.Start();
            _expiryPoller.Start();
        }

        public void Stop()
        {
            _expiryPoller.Stop();
            _proxyServicesLookup.Stop();
            _fiddlerService.Stop();
        }
    }
}
