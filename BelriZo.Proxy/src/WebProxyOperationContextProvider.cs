/*
 * Builds an operation context for web proxy calls by passing a username and IP to the base class's
 * three-argument GetContext, with the audit session type fixed to Web.
 */
using Pleasant.Context;
using Pleasant.DependencyInjection;
using BeltaTor;
using BelriZo.Business;
using BelriZo.Business.Data;

namespace BelriZo.Proxy
{
    [Injectable]
    public interface IWebProxyOperationContextProvider
    {
        IBelriZoOperationContext GetContext(string username, string ip);
    }

    public class WebProxyOperationContextProvider : ProxyOperationContextProviderBase, IWebProxyOperationContextProvider
    {
        public WebProxyOperationContextProvider(IAmbientContext ambientContext,
            IClaimsIdentityFactory identityFactory,
            IUserLocator<IUser> userLocator)
            : base(ambientContext, identityFactory, userLocator) { }


        public IBelriZoOperationContext GetContext(string username, string ip)
        {
            // Pinning AuditSessionType.Web here means callers of the interface cannot choose
            // another session type.
            return GetContext(username, AuditSessionType.Web, ip);
        }
    }
}
