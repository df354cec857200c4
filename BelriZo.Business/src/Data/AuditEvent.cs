/*
 * Maps AuditEvent as a lazily loaded ActiveRecord entity with no members beyond AuditEventBase.
 */
using Castle.ActiveRecord;
using NHibernate;
using NHibernate.Envers;
using NHibernate.Type;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Rows whose EventClass string column holds AuditEvent load as this class.
    /// </summary>
    [ActiveRecord(DiscriminatorColumn = "EventClass", DiscriminatorType = "String", DiscriminatorValue = "AuditEvent", Lazy = true)]
    public class AuditEvent: AuditEventBase
    {
   }
}
