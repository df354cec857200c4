/*
 * Supplies operation contexts for the SSH proxy by delegating to the shared base provider. Every
 * method here tags its context with the SSH proxy audit session type and the client IP.
 */
using System.Security.Principal;
using Pleasant.Context;
using BeltaTor;
using BelriZo.Business;
using BelriZo.Business.Data;

namespace BelriZo.Proxy.Ssh
{
    public class SshProxyOperationContextProvider : ProxyOperationContextProviderBase, ISshProxyOperationContextProvider
    {
        private IIdentityConfigurationSource ConfigurationSource { get; }

        public SshProxyOperationContextProvider(IAmbientContext ambientContext, IClaimsIdentityFactory identityFactory, IUserLocator<IUser> userLocator, IIdentityConfigurationSource configurationSource) : base(ambientContext, identityFactory, userLocator)
        {
            ConfigurationSource = configurationSource;
        }

        public IBelriZoOperationContext GetContext(string username, string ip)
        {
            return GetContext(username, AuditSessionType.SshProxy, ip);
        }

        public IBelriZoOperationContext GetContext(IPrincipal actingUser, string ip)
        {
            return GetContext(actingUser, AuditSessionType.SshProxy, ip);
        }


        public IBelriZoIdentityOperationContext GetAnonymousContext(string ip)
        {
            // Casting null to IUser selects the user-based base overload, which produces a context
            // with no user. That context is then wrapped together with a newly built identity
            // configuration from the configuration source.
            return new BelriZoIdentityOperationContext(GetContext((IUser)null, AuditSessionType.SshProxy, ip), ConfigurationSource.Build());
        }
    }
}
