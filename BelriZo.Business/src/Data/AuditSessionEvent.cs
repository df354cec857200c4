/*
 * Registers the session audit event as a concrete ActiveRecord entity under its discriminator
 * value.
 */
using Castle.ActiveRecord;

namespace BelriZo.Business.Data {
    [ActiveRecord(Lazy = true, DiscriminatorValue = "AuditSessionEvent")]
    public class AuditSessionEvent : AuditSessionEventBase {
    }
}
