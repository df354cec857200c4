/*
 * Implements the SSH server host interface with no-op Start, Stop and UpdateConfiguration methods
 * and a Configuration property backed by a private field.
 */
using BelriZo.Proxy.Ssh;
using BelriZo.Proxy.Ssh.Startup;

namespace BelriZo.MultiTenantDemo
{
    public class ProxySshMultitenantServerHost : IProxySshServerHost
    {
        private IProxySshConfiguration _Configuration;

        public IProxySshConfiguration Configuration => _Configuration;

        public void Start()
        {
        }

        public void Stop()
        {
        }

        public void UpdateConfiguration()
        {
        }
    }
}
