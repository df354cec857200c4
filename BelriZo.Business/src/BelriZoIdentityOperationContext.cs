/*
 * Wraps an operation context and adds an identity configuration to it. Every session detail is
 * read straight from the inner context. Both Transform overloads transform the inner context and
 * wrap the result with the same configuration, so the configuration carries over to derived
 * contexts. Disposing the wrapper disposes the inner context.
 */
using System.Collections.Generic;
using System.Security.Principal;

namespace BelriZo.Business
{
    public class BelriZoIdentityOperationContext : IBelriZoIdentityOperationContext
    {
        public BelriZoIdentityOperationContext(IBelriZoOperationContext innerContext, BeltaTor.IIdentityConfiguration config)
        {
            InnerContext = innerContext;
            Config = config;
        }

        private IBelriZoOperationContext InnerContext { get; }
        public IPrincipal ActingUser => InnerContext.ActingUser;
        public string IpAddress => InnerContext.IpAddress;
        public string SessionId => InnerContext.SessionId;
        public string SessionUserName => InnerContext.SessionUserName;
        public Data.AuditSessionType SessionType => InnerContext.SessionType;
        public IEnumerable<AdditionalAuditingValue> AdditionalAuditingData => InnerContext.AdditionalAuditingData;

        public BeltaTor.IIdentityConfiguration Config { get; }

        public IBelriZoOperationContext Transform(IEnumerable<AdditionalAuditingValue> newContext) => new BelriZoIdentityOperationContext(InnerContext.Transform(newContext), Config);

        public IBelriZoOperationContext Transform(IIdentity newContext) => new BelriZoIdentityOperationContext(InnerContext.Transform(newContext), Config);

        public void Dispose() => InnerContext.Dispose();
    }
}
