/*
 * Concrete ActiveRecord mapping for user audit events; all behaviour is inherited.
 */
using Castle.ActiveRecord;

namespace BelriZo.Business.Data
{
    [ActiveRecord (DiscriminatorValue = "AuditUserEvent", Lazy = true)]
    public class AuditUserEvent : AuditUserEventBase
    {
    }
}
