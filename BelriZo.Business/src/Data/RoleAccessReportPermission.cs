/*
 * Defines the role access report permission, identified by the const Id and grouped under reports
 * code "05". Category returns a fresh array on each read.
 */
using Pleasant.Authorization;
using BelriZo.Localization;

namespace BelriZo.Business.Data
{
    public class RoleAccessReportPermission : Permission
    {
        public const string Id = "6CBFD958-5887-45B1-B0A3-AA691FE5A5A7";

        public override string Identifier => Id;

        public override string Name => BelriZo_Website_Resources.RoleAccessReport;

        public override string Description => BelriZo_Website_Resources.RoleAccessReportPermissionDescription;

        public override System.Collections.Generic.IEnumerable<string> Category => new[] { "05", "08" };
    }
}
