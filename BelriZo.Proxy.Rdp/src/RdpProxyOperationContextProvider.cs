using System.Security.Claims;

using Pleasant;
using BeltaTor;
using Pleasant.Context;

using BelriZo.Business;
using BelriZo.Business.Data;


namespace BelriZo.Proxy.Rdp
{
    /// <summary>
    /// The context provider resolves the user using the username sent
    /// with each request so that all operations can be performed with 
    /// proper context.
    /// </summary>
    public class RdpProxyOperationContextProvider
        : ProxyOperationContextProviderBase, IRdpProxyOperationContextProvider
    {
        #region Constructors

        /// <summary>
        /// All lookups and identity building are done by the base class; this type only fixes the
        /// session type.
        /// </summary>
        public RdpProxyOperationContextProvider(IAmbientContext ambientContext,
                                                   IClaimsIdentityFactory identityFactory, 
                                                   IUserLocator<IUser> userLocator)
            : base(ambientContext, identityFactory, userLocator)
        { }

        #endregion

        #region Public Methods

        public IBelriZoOperationContext GetContext(string username, string ip)
        {
            // Every context built here is tagged as an RDP proxy session, so audit entries
            // from this gateway share one session type.
            return base.GetContext(username, AuditSessionType.RdpProxy, ip);
        }

        #endregion
    }
}
