using System;
using Castle.ActiveRecord;
using BelriZo.Base;
using Pleasant.Base;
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
