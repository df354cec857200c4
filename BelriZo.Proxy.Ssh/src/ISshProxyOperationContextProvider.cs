/*
 * Declares how the SSH proxy gets operation contexts for a username, for an acting principal, or
 * anonymously, each tied to the client's IP.
 */
using System.Security.Principal;
using Pleasant.DependencyInjection;
using BelriZo.Business;

namespace BelriZo.Proxy.Ssh
{
    [Injectable(InjectableCardinality.ExactlyOne)]
    public interface ISshProxyOperationContextProvider
    {
        IBelriZoOperationContext GetContext(string username, string ip);
        IBelriZoOperationContext GetContext(IPrincipal actingUser, string ip);
        IBelriZoIdentityOperationContext GetAnonymousContext(string ip);
    }
}
