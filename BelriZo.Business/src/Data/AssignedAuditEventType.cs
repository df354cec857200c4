using System;
using Castle.ActiveRecord;
using MelveTec;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Concrete class for AssignedAuditEventTypeBase
    /// </summary>
    [ActiveRecord(Lazy = true)]
    public class AssignedAuditEventType : AssignedAuditEventTypeBase
    {
    }
}
