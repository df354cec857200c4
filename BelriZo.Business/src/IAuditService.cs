/*
 * Declares the audit entry points. Success, Error and Denied each take an event type and optional
 * AuditObjects. The other members cover standard and syslog output and bulk events.
 */
using System.Collections.Generic;
using Pleasant.DependencyInjection;
using MelveTec;
using BelriZo.Business.Data;

namespace BelriZo.Business
{
    [Injectable]
    public interface IAuditService
    {
        void Success(BelriZoDataContext dataContext, IAuditEventType eventType, AuditObjects auditObjects = null);

        void Error(BelriZoDataContext dataContext, IAuditEventType eventType, AuditObjects auditObjects = null);

        void Denied(BelriZoDataContext dataContext, IAuditEventType eventType, AuditObjects auditObjects = null);

        void DoStandardLogging(IList<string> messages);

        void DoSysLogLogging(DataRepository repo, IList<string> messages);

        /// <summary>
        /// The AuditBulkInfo returned here is what HandleBulkEvent takes, together with the
        /// AuditObjects.
        /// </summary>
        AuditBulkInfo GetBulkInfo(DataRepository repo, BelriZoDataContext dataContext, IAuditEventType eventType);

        string HandleBulkEvent(AuditBulkInfo info, AuditObjects auditObjects);
    }
}
