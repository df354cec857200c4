/*
 * Defines the database backup permission, keyed by its const Id and grouped under code "08", which
 * PermissionCategories maps to the Advanced title.
 */
using Pleasant.Authorization;
using BelriZo.Localization;

namespace BelriZo.Business.Data
{
    public class DatabaseBackupPermission : Permission
    {
        public const string Id = "36D1321B-FB8D-4D19-B090-AB359FD5A65D";

        public override string Identifier => Id;

        public override string Name => BelriZo_Website_Resources.DatabaseBackups;

        public override string Description => BelriZo_Website_Resources.DatabaseBackupPermissionDescription;

        public override System.Collections.Generic.IEnumerable<string> Category => new[] { "08", "06" };
    }
}
