using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
using BelriZo.Business.Data;
using Pleasant.Context;

namespace BelriZo.Business
{
    /// <summary>
    /// The audit details of one operation. While it lives, the ambient context holds the data context it
    /// stands for, so the business layer's auditing and revision history name its acting user; disposing it
    /// puts back the data context that was there before.
    /// </summary>
    public class BelriZoOperationContext : IBelriZoOperationContext
    {
        /// <summary>
        /// The data context is stored and restored under this one key.
        /// </summary>
        private const string AmbientKey = "BelriZoDataContext";

        private readonly IAmbientContext _ambientContext;
        private readonly object _previous;

        /// <summary>
        /// A null identity gives a null acting user, so the session user name is null unless
        /// supplied.
        /// </summary>
        public BelriZoOperationContext(IAmbientContext ambientContext, IIdentity identity, AuditSessionType sessionType, string ipAddress)
            : this(ambientContext, identity == null ? null : new ClaimsPrincipal(identity), sessionType, ipAddress)
        {
        }

        public BelriZoOperationContext(IAmbientContext ambientContext, IPrincipal actingUser, AuditSessionType sessionType, string ipAddress,
            string sessionUserName = null, string sessionId = null, IEnumerable<AdditionalAuditingValue> additionalAuditingData = null)
        {
            _ambientContext = ambientContext;
            ActingUser = actingUser;
            SessionType = sessionType;
            IpAddress = ipAddress;
            // An explicit session user name wins; otherwise it comes from the principal.
            SessionUserName = sessionUserName ?? actingUser?.Identity?.Name;
            // A fresh session id is made only when none is given; Transform passes the id on, so
            // derived contexts share one session.
            SessionId = sessionId ?? Guid.NewGuid().ToString();
            AdditionalAuditingData = additionalAuditingData ?? Enumerable.Empty<AdditionalAuditingValue>();

            // The previous value is kept before overwriting; when the key is absent it is null,
            // and Dispose writes null back rather than removing the key.
            _ambientContext.TryGetValue(AmbientKey, out _previous);
            // Every construction, including through Transform, replaces the ambient data context.
            _ambientContext[AmbientKey] = this.ToDataContext();
        }

        public IPrincipal ActingUser { get; }
        public string IpAddress { get; }
        public string SessionId { get; }
        public string SessionUserName { get; }
        public AuditSessionType SessionType { get; }
        public IEnumerable<AdditionalAuditingValue> AdditionalAuditingData { get; }

        public IBelriZoOperationContext Transform(IEnumerable<AdditionalAuditingValue> newContext)
        {
            // The new values are appended to the existing ones. Disposing the result puts back
            // this context's data context.
            return new BelriZoOperationContext(_ambientContext, ActingUser, SessionType, IpAddress, SessionUserName, SessionId, AdditionalAuditingData.Concat(newContext).ToList());
        }

        public IBelriZoOperationContext Transform(IIdentity newContext)
        {
            // The session user name is cleared so it is taken from the new identity, while the
            // session id is kept.
            return new BelriZoOperationContext(_ambientContext, new ClaimsPrincipal(newContext), SessionType, IpAddress, null, SessionId, AdditionalAuditingData);
        }

        public void Dispose()
        {
            // This restores its own saved value whichever context is current, so nested contexts
            // must be disposed innermost first.
            _ambientContext[AmbientKey] = _previous;
        }
    }
}
