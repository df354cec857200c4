/*
 * Hands out free proxy ports between 10002 and 40000 under a lock. A port counts as taken when it
 * is open now, when a non-expired tenant record holds it as its HTTP or SSH port, or when it was
 * handed out recently. The recent queue keeps a port from being reissued before its tenant record
 * is stored. The scan always starts at MinPort, and -1 is returned when no port is free.
 */
using System.Collections.Generic;
using System.Linq;
using BelriZo.MultiTenantDemo.Data;
using Pleasant.Logging;

namespace BelriZo.MultiTenantDemo
{
    public class PortAllocator : IPortAllocator
    {
        private const int MinPort = 10002;
        private const int MaxPort = 40000;
        /// <summary>
        /// Trimming happens in WasRecentlyAllocated, one entry per call. Every allocation checks at
        /// least one port before it enqueues, so the queue never grows past 101 entries.
        /// </summary>
        private const int RecentlyAllocatedSize = 100;

        private readonly IPortProxyScopeManager _portProxyScopeManager;
        private readonly IMultiTenantBusinessLayer _multiTenantBusinessLayer;
        private readonly object _lockObject = new object();
        private readonly Queue<int> _recentlyAllocatedQueue = new Queue<int>();

        public PortAllocator(IPortProxyScopeManager portProxyScopeManager, IMultiTenantBusinessLayer multiTenantBusinessLayer)
        {
            _portProxyScopeManager = portProxyScopeManager;
            _multiTenantBusinessLayer = multiTenantBusinessLayer;
        }

        public int GetAvailablePort()
        {
            // The lock makes the read of in-use ports, the scan and the enqueue one step, so two
            // callers cannot get the same port.
            lock(_lockObject)
            {
                IList<int> portsInUse = _portProxyScopeManager.GetPortsInUse();
                HashSet<int> hashset = new HashSet<int>(portsInUse);
                hashset.UnionWith(GetPortsFromDatabase());
                // A first-fit scan from the bottom. For example, if 10002 and 10003 are in use and
                // 10004 was issued recently, the result is 10005.
                for(int port = MinPort; port <= MaxPort; port++)
                {
                    if(!hashset.Contains(port) && !WasRecentlyAllocated(port))
                    {
                        UpdateRecentlyAllocated(port);
                        return port;
                    }
                }
                Log.Error("All ports allocated.");
                // Callers must check for -1, which is not a valid port.
                return -1;
            }
        }

        private void UpdateRecentlyAllocated(int i)
        {
            _recentlyAllocatedQueue.Enqueue(i);
        }

        private bool WasRecentlyAllocated(int i)
        {
            // Dropping the oldest entry here lets a port become reusable after about 100 later
            // allocations.
            if(_recentlyAllocatedQueue.Count > RecentlyAllocatedSize){
                _recentlyAllocatedQueue.Dequeue();
            }
            return _recentlyAllocatedQueue.Contains(i);
        }

        private IEnumerable<int> GetPortsFromDatabase()
        {
            IList<MultiTenantInfo> multitenantInfos = _multiTenantBusinessLayer.ReadNonExpiredMultiTenantInfo();

            // A missing port maps to 0, which lies below MinPort and so never blocks a real
            // candidate.
            IEnumerable<int> portList = multitenantInfos.Select(m => m.Port ?? 0);
            IEnumerable<int> sshPortList = multitenantInfos.Select(m => m.SshPort ?? 0);
            return portList.Concat(sshPortList);
        }

        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

    }
}
