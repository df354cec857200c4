/*
 * Creates a Fiddler proxy for a host and returns its SSH port through an out parameter.
 */
using Fiddler;

namespace BelriZo.MultiTenantDemo
{
    public interface IProxyCreator
    {
        Fiddler.Proxy Create(string host, out int sshPort);
    }
}
