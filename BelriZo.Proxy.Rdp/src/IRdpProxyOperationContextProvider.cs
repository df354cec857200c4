/*
 * Declares how RDP proxy code gets an operation context from a username and client IP.
 */
using Pleasant.DependencyInjection;

using BelriZo.Business;

namespace BelriZo.Proxy.Rdp
{
    [Injectable(InjectableCardinality.Zero)]
    public interface IRdpProxyOperationContextProvider
    {
        IBelriZoOperationContext GetContext(string username, string ip);
    }
}
