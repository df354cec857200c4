/*
 * Defines the user access report permission under reports category "05". Identifier returns the
 * const Id, so the string can be referenced at compile time.
 */
using Pleasant.Authorization;
using BelriZo.Localization;

namespace BelriZo.Business.Data
{
    public class UserAccessReportPermission : Permission
    {
        public const string Id = "8161B35B-1AF7-44FF-B9B4-EC7A7E51FC4E";

        public override string Identifier => Id;

        public override string Name => BelriZo_Website_Resources.UserAccessReport;

        public override string Description => BelriZo_Website_Resources.UserAccessReportPermissionDescription;

        public override System.Collections.Generic.IEnumerable<string> Category => new[] { "05", "07" };
    }
}
