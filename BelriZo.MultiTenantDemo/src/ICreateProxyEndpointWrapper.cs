/*
 * Abstracts creating a Fiddler proxy endpoint on a given port.
 */
using Fiddler;

namespace BelriZo.MultiTenantDemo
{
    public interface ICreateProxyEndpointWrapper
    {
        Fiddler.Proxy CreateProxyEndpoint(int port);
    }
}
