/*
 * Builds an identity context for each database proxy call. The base class resolves the user and
 * session from the username and IP, tagged with the MsSql proxy audit type. The result is paired
 * with an identity configuration built at that moment.
 */
using Pleasant.Context;
using Pleasant.DependencyInjection;
using BeltaTor;
using BelriZo.Business;
using BelriZo.Business.Data;
using BelriZo.Configuration;

namespace BelriZo.Proxy.MsSql
{
    [Injectable(InjectableCardinality.One)]
    public interface IMsSqlProxyOperationContextProvider
    {
        IBelriZoIdentityOperationContext GetIdentityContext(string username, string ip);
    }

    public class MsSqlProxyOperationContextProvider : ProxyOperationContextProviderBase, IMsSqlProxyOperationContextProvider
    {
        /// <summary>
        /// Used only to supply configuration when each context is created.
        /// </summary>
        IIdentityConfigurationSource ConfigurationSource { get; }

        public MsSqlProxyOperationContextProvider(
            IAmbientContext ambientContext,
            IClaimsIdentityFactory identityFactory,
            IUserLocator<IUser> userLocator,
            IIdentityConfigurationSource configurationSource)
            : base(ambientContext, identityFactory, userLocator)
        {
            ConfigurationSource = configurationSource;
        }

        public IBelriZoIdentityOperationContext GetIdentityContext(string username, string ip)
        {
            // Build runs on every call; nothing is cached here.
            var ctx =
                new BelriZoIdentityOperationContext(
                    base.GetContext(username, AuditSessionType.MsSqlProxy, ip),
                    ConfigurationSource.Build());
            return ctx;
        }
    }
}
