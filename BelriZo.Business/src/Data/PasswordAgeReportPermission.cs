/*
 * Defines the password age report permission under code "05", the Reports category. Name and
 * Description are localized strings from the website resources.
 */
using Pleasant.Authorization;
using BelriZo.Localization;

namespace BelriZo.Business.Data
{
    public class PasswordAgeReportPermission : Permission
    {
        public const string Id = "5D71955B-B3C6-4005-87C7-7F508AF93CBD";

        public override string Identifier => Id;

        public override string Name => BelriZo_Website_Resources.PasswordAgeReport;

        public override string Description => BelriZo_Website_Resources.PasswordExpiryReportPermissionDescription;

        public override System.Collections.Generic.IEnumerable<string> Category => new[] { "05", "03" };
    }
}
