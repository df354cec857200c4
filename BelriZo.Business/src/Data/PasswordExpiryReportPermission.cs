/*
 * Defines the password expiry report permission, identified by the const Id and grouped with the
 * other reports under category code "05".
 */
using Pleasant.Authorization;
using BelriZo.Localization;

namespace BelriZo.Business.Data
{
    public class PasswordExpiryReportPermission : Permission
    {
        public const string Id = "3BC6302A-CAAB-475A-A080-9F4FDB8D5009";

        public override string Identifier => Id;

        public override string Name => BelriZo_Website_Resources.PasswordExpiryReport;

        public override string Description => BelriZo_Website_Resources.PasswordExpiryReportPermissionDescription;

        public override System.Collections.Generic.IEnumerable<string> Category => new[] { "05", "01" };
    }
}
