/*
 * Extends the operation context with session details for auditing: IP address, session id and user
 * name, session type, and extra auditing values. It is transformable with auditing values or an
 * identity, and is disposable.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using BelriZo.Business.Data;
using BeltaTor.Context;

namespace BelriZo.Business
{
    public interface IBelriZoOperationContext: 
        IOperationContext, 
        ITransformableContext<IBelriZoOperationContext, IEnumerable<AdditionalAuditingValue>>, 
        ITransformableContext<IBelriZoOperationContext, IIdentity>,
        IDisposable
    {
        string IpAddress { get; }
        string SessionId { get; }
        string SessionUserName { get; }
        AuditSessionType SessionType { get; }
        IEnumerable<AdditionalAuditingValue> AdditionalAuditingData { get; }
    }
}
