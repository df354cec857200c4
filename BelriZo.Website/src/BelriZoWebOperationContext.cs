/*
 * Exposes one object that satisfies both the BelriZo and the MVC identity context interfaces.
 * Explicit interface implementations let it answer four different Transform contracts, and each
 * returns a new wrapper built by one of the two public Transform overloads. The original wrapper
 * and every copy transformed from it hold the same MvcContext instance. Disposing any one of them
 * therefore disposes the MVC context that the others still reference.
 */
using System;
using Microsoft.Owin.Security;
using BelriZo.Business;
using BelriZo.Business.Data;
using System.Collections.Generic;
using System.Security.Principal;
using BeltaTor;
using BeltaTor.Context;
using BeltaTor.Mvc;
using BeltaTor.Owin;
using BeltaTor.TwoFactor;

namespace BelriZo.Website
{
    /// <summary>
    /// Combines the BelriZo context with the MVC identity context; BelriZo members delegate to the
    /// first and identity and site members to the second.
    /// </summary>
    public class BelriZoWebOperationContext : IBelriZoIdentityOperationContext, IIdentityMvcOperationContext
    {
        /// <summary>
        /// Both contexts are stored once and never replaced. A change of identity or auditing data
        /// produces a new instance instead.
        /// </summary>
        public BelriZoWebOperationContext(IBelriZoOperationContext belriZoContext, IIdentityMvcOperationContext mvcContext)
        {
            BelriZoContext = belriZoContext;
            MvcContext = mvcContext;
        }

        private IBelriZoOperationContext BelriZoContext { get; }

        private IIdentityMvcOperationContext MvcContext { get; }

        /// <summary>
        /// The acting user comes from the BelriZo side, not the MVC context, and is read through
        /// IOperationContext.
        /// </summary>
        public IPrincipal ActingUser => ((IOperationContext)BelriZoContext).ActingUser;

        public string IpAddress => BelriZoContext.IpAddress;

        public string SessionId => BelriZoContext.SessionId;

        public string SessionUserName => BelriZoContext.SessionUserName;

        public AuditSessionType SessionType => BelriZoContext.SessionType;

        public IEnumerable<AdditionalAuditingValue> AdditionalAuditingData => BelriZoContext.AdditionalAuditingData;

        /// <summary>
        /// Config and Authentication reach the MVC context through casts to the interfaces that
        /// declare those members.
        /// </summary>
        public IIdentityConfiguration Config => ((IIdentityOperationContext)MvcContext).Config;

        public IAuthenticationManager Authentication => ((IOwinAuthenticationContext)MvcContext).Authentication;

        public IIdentityMvcConfiguration MvcConfig => MvcContext.MvcConfig;

        public string SiteName => MvcContext.SiteName;

        /// <summary>
        /// Each explicit Transform forwards to a public overload, so callers of every interface
        /// receive a full BelriZoWebOperationContext.
        /// </summary>
        IBelriZoOperationContext ITransformableContext<IBelriZoOperationContext, IIdentity>.Transform(IIdentity newContext)
        {
            return Transform(newContext);
        }

        IBelriZoOperationContext ITransformableContext<IBelriZoOperationContext, IEnumerable<AdditionalAuditingValue>>.Transform(IEnumerable<AdditionalAuditingValue> newContext)
        {
            return Transform(newContext);
        }

        IIdentityMvcOperationContext ITransformableContext<IIdentityMvcOperationContext, IIdentity>.Transform(IIdentity newContext)
        {
            return Transform(newContext);
        }

        /// <summary>
        /// The OWIN authentication transform also changes only the BelriZo part. The authentication
        /// manager stays the same shared MVC one.
        /// </summary>
        IOwinAuthenticationContext ITransformableContext<IOwinAuthenticationContext, IIdentity>.Transform(IIdentity newContext)
        {
            return Transform(newContext);
        }

        /// <summary>
        /// Only the BelriZo part is transformed; the same MVC context instance is shared with the
        /// new object.
        /// </summary>
        public BelriZoWebOperationContext Transform(IIdentity newContext)
        {
            // The BelriZo context must implement the IIdentity transform interface; otherwise the
            // cast throws InvalidCastException.
            return new BelriZoWebOperationContext(
                ((ITransformableContext<IBelriZoOperationContext, IIdentity>)BelriZoContext).Transform(newContext),
                MvcContext);
        }

        public BelriZoWebOperationContext Transform(IEnumerable<AdditionalAuditingValue> newContext)
        {
            // The auditing-data transform has the same requirement for its own interface.
            return new BelriZoWebOperationContext(
                ((ITransformableContext<IBelriZoOperationContext, IEnumerable<AdditionalAuditingValue>>)BelriZoContext).Transform(newContext),
                MvcContext);
        }

        /// <summary>
        /// The BelriZo context is disposed first, then the shared MVC context.
        /// </summary>
        public void Dispose()
        {
            ((IDisposable)BelriZoContext).Dispose();
            ((IDisposable)MvcContext).Dispose();
        }
    }
}
