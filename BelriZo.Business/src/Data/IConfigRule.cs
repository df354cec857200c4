/*
 * Config rule record that links a client config with a role and a user, and carries a day count
 * for offline expiry and a nullable SortOrder. Each link has a Set method taking SetOptions, and
 * IsDefaultConfig is get-only.
 */
using SelviTia.Support;
using System;

namespace BelriZo.Business.Data
{
    public interface IConfigRule : IModellerRecordBase, IAuditNamed
    {
        Guid Id { get; set; }
        DateTimeOffset? RecordCreatedAt { get; set; }
        DateTimeOffset? RecordModifiedAt { get; set; }
        int RecordVersion { get; set; }

        int DaysTillOfflineExpiry { get; set; }
        int? SortOrder { get; set; }

        IClientConfig ClientConfig { get; set; }
        IRole Role { get; set; }
        IUser User { get; set; }
        void SetClientConfig(IClientConfig value, SetOptions options);
        void SetRole(IRole value, SetOptions options);
        void SetUser(IUser value, SetOptions options);
        bool IsDefaultConfig { get; }
    }
}
