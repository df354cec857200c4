using BelriZo.Business.Data;

namespace BelriZo.Business
{
    /// <summary>
    /// The short forms the identity event handler audits with: the audit data and the user or role (and sub role)
    /// the event is about, passed straight to the service's AuditObjects form.
    /// </summary>
    public static class AuditServiceExtensions
    {
        public static void Success(this IAuditService audit, BelriZoDataContext dataContext, IAuditEventType eventType, AuditData auditData = null, IUser user = null, IRole role = null, IRole subRole = null)
        {
            audit.Success(dataContext, eventType, new AuditObjects(auditData: auditData, user: user, role: role, subRole: subRole));
        }

        public static void Success(this IAuditService audit, BelriZoDataContext dataContext, IAuditEventType eventType, AuditData auditData, IRole role)
        {
            audit.Success(dataContext, eventType, new AuditObjects(auditData: auditData, role: role));
        }

        public static void Denied(this IAuditService audit, BelriZoDataContext dataContext, IAuditEventType eventType, AuditData auditData = null, IUser user = null)
        {
            audit.Denied(dataContext, eventType, new AuditObjects(auditData: auditData, user: user));
        }
    }
}
