/*
 * Groups a data repository, an audit session, an audit event type and an assigned event type into
 * one settable object.
 */
using MelveTec;
using BelriZo.Business.Data;

namespace BelriZo.Business
{
    public class AuditBulkInfo
    {
        public DataRepository Repository { get; set; }
        
        public IAuditSession Session { get; set; }

        public IAuditEventType EventType { get; set; }

        public IAssignedAuditEventType AssignedEventType { get; set; }
    }
}
