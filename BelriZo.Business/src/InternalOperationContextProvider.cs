using System;
using System.Security.Principal;
using BelriZo.Business.Data;
using BeltaTor;
using MelveTec;
using Pleasant.Context;

namespace BelriZo.Business
{
    /// <summary>
    /// Contexts for the server's own work, as the internal processors' data contexts are: the given name,
    /// address 0.0.0.0 and the internal session type.
    /// </summary>
    public class InternalOperationContextProvider : IInternalOperationContextProvider
    {
        private readonly IAmbientContext _ambientContext;
        private readonly IClaimsIdentityFactory _identityFactory;
        private readonly IIdentityConfigurationSource _configurationSource;

        public InternalOperationContextProvider(IAmbientContext ambientContext, IClaimsIdentityFactory identityFactory, IIdentityConfigurationSource configurationSource)
        {
            _ambientContext = ambientContext;
            _identityFactory = identityFactory;
            _configurationSource = configurationSource;
        }

        /// <summary>
        /// Builds a context with no principal, so it carries no acting user. The name is the
        /// context's own last argument.
        /// </summary>
        public IBelriZoOperationContext Build(string name)
        {
            return new BelriZoOperationContext(_ambientContext, (IPrincipal)null, AuditSessionType.Internal, "0.0.0.0", name);
        }

        public IBelriZoIdentityOperationContext Build(string name, Guid actingUserId)
        {
            using (var scope = new DataScope())
            {
                // Here the name goes into the identity, not the operation context as in the
                // overload above. The user is read inside a scope that closes before this method
                // returns.
                var identity = _identityFactory.Build(scope.Repository.Single<IUser>(actingUserId), name);
                return new BelriZoIdentityOperationContext(new BelriZoOperationContext(_ambientContext, identity, AuditSessionType.Internal, "0.0.0.0"), _configurationSource.Build());
            }
        }
    }
}
