/*
 * Describes a kind of audit event by name, description, item type, category path, identifier,
 * message builder and documentation, and creates events from a repository, session, assigned type
 * and audited objects.
 */
using System;

namespace BelriZo.Business.Data
{
    public interface IAuditEventType : IEquatable<IAuditEventType>
    {
        string Name { get; }
        string Description { get; }
        ItemType ItemType { get; }
        string[] Category { get; }
        Guid Identifier { get; }
        Func<AuditArguments, string> GetMessage { get; }
        string Documentation { get; }
        bool Unused { get; }

        IAuditEvent NewEvent(
            MelveTec.DataRepository repo,
            IAuditSession session,
            IAssignedAuditEventType assignedEventType,
            AuditObjects auditObjects);
    }
}
