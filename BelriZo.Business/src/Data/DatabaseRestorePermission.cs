/*
 * Defines the database restore permission, grouped with backup under category "08". Category
 * returns a fresh array on every read, so no caller can alter another caller's codes.
 */
using Pleasant.Authorization;
using BelriZo.Localization;

namespace BelriZo.Business.Data
{
    public class DatabaseRestorePermission : Permission
    {
        public const string Id = "E37F7CBC-411D-44F5-AE83-7D992BA6DB4E";

        public override string Identifier => Id;

        public override string Name => BelriZo_Website_Resources.RestoreDatabase;

        public override string Description => BelriZo_Website_Resources.DatabaseRestorePermissionDescription;

        public override System.Collections.Generic.IEnumerable<string> Category => new[] { "08", "07" };
    }
}
