/*
 * Audit session record holding who acted and from where: client IP address, session id, session
 * type and username, plus a linked user record that SetUser can also assign with SetOptions.
 */
using SelviTia.Support;
using System;

namespace BelriZo.Business.Data
{
    public interface IAuditSession : IModellerRecordBase
    {
        Guid Id { get; set; }
        DateTimeOffset? RecordCreatedAt { get; set; }
        DateTimeOffset? RecordModifiedAt { get; set; }
        int RecordVersion { get; set; }

        string IpAddress { get; set; }
        string SessionId { get; set; }

        AuditSessionType SessionType { get; set; }

        string Username { get; set; }

        IUser User { get; set; }
        void SetUser(IUser value, SetOptions options);
    }
}
