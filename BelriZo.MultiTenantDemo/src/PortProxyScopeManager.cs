/*
 * Keeps the open per-host proxies in three dictionaries: host to proxy, proxy port to host, and
 * SSH port to host. Each open or close updates all three together. A lookup by port goes through a
 * port map to the host and then to the proxy. OpenProxy gets a new proxy from the factory and
 * records it only if Open succeeds. CloseProxy removes all three entries, then closes and disposes
 * the proxy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelriZo.Proxy.Startup;
using Pleasant.Logging;

namespace BelriZo.MultiTenantDemo
{
    public class PortProxyScopeManager : IPortProxyScopeManager
    {
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Keyed by host; the two port maps store hosts that must be keys here, or their lookups
        /// throw.
        /// </summary>
        private Dictionary<string, IPortProxy> _proxyDictionary;

        private Dictionary<int, string> _portMap;

        private Dictionary<int, string> _sshPortMap;

        private readonly IPortProxyFactory _portProxyFactory;

        public PortProxyScopeManager(IPortProxyFactory portProxyFactory)
        {
            this._proxyDictionary = new Dictionary<string, IPortProxy>();
            this._portMap = new Dictionary<int, string>();
            this._sshPortMap = new Dictionary<int, string>();
            this._portProxyFactory = portProxyFactory;
        }

        /// <summary>
        /// Returns null for a null host or a host with no open proxy; the null check is needed
        /// because Dictionary.ContainsKey throws on a null key.
        /// </summary>
        IPortProxy IPortProxyScopeManager.this[string host] =>
            host == null || !_proxyDictionary.ContainsKey(host) 
                ? null 
                : _proxyDictionary[host];

        /// <summary>
        /// Resolves the host first, so port p mapped to host h returns _proxyDictionary[h], and an
        /// unmapped port returns null.
        /// </summary>
        IPortProxy IPortProxyScopeManager.this[int port] =>
            _portMap.ContainsKey(port)
                ? _proxyDictionary[_portMap[port]]
                : null;

        /// <summary>
        /// Gets the Proxy Ssh instance by a port.
        /// </summary>
        /// <returns>the ssh proxy instance for the port</returns>
        public IPortProxy GetSshPortProxy(int port)
        {
            // Returns null for an SSH port with no open proxy.
            return _sshPortMap.ContainsKey(port)
                ? _proxyDictionary[_sshPortMap[port]]
                : null;
        }

        public void OpenProxy(string host, IProxyConfiguration proxyConfig)
        {
            // With HTTP disabled no proxy is created, so later host lookups keep returning null.
            if (proxyConfig.HttpStatus == ProxyStatus.Disabled)
                return;

            var proxy = this._portProxyFactory.CreatePortProxy();
            // Dictionary.Add throws if the host, port or SSH port is already recorded, so a host
            // must not be opened again while it is open.
            if (proxy.Open(host))
            {
                var port = proxy.Port;
                this._proxyDictionary.Add(host, proxy);
                this._portMap.Add(port, host);
                this._sshPortMap.Add(proxy.SshPort, host);
                Log.Debug(string.Format("Opening proxy on port {0} for {1}", port, host));
                return;
            }
            
            // A proxy that failed to open is closed and never recorded.
            proxy.Close();
            Log.ErrorFormat(string.Format("Unable to open proxy for {0}", host));
        }

        public void CloseProxy(int port)
        {
            string host;
            try
            {
                // The dictionary indexer throws KeyNotFoundException for an unknown port; that is
                // caught, logged, and the method returns with nothing changed.
                host = this._portMap[port];
            }
            catch (Exception)
            {
                Log.WarnFormat(string.Format("Unable to close proxy for port {0}, no host found", port));
                return;
            }

            var scope = this._proxyDictionary[host];
            this._proxyDictionary.Remove(host);
            this._portMap.Remove(port);
            // The SSH entry is found by its value because only the host is known here; Single
            // throws if no entry, or more than one, maps to this host.
            this._sshPortMap.Remove(_sshPortMap.Single(x => x.Value.Equals(host)).Key);
            // All entries are removed before Close and Dispose, so lookups stop finding this proxy
            // before it shuts down.
            scope.Close();
            scope.Dispose();
            Log.Debug(string.Format("Closing port {0} for {1}", port, host));
        }

        public string GetHost(int port)
        {
            // Unlike the port indexer, this throws KeyNotFoundException for an unknown port
            // instead of returning null.
            return _portMap[port];
        }

        public string GetHostSsh(int port)
        {
            return _sshPortMap[port];
        }

        public IList<int> GetPortsInUse()
        {
            // Copied into a list so that CloseAllProxies can remove entries from _portMap while
            // looping over the ports.
            return this._portMap.Keys.ToList<int>();
        }

        public void CloseAllProxies()
        {
            var ports = this.GetPortsInUse();
            foreach (var p in ports)
                this.CloseProxy(p);
        }
    }
}
