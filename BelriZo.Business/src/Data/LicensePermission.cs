/*
 * Defines the license status permission, keyed by the const Id and grouped under code "09", the
 * License category in PermissionCategories.
 */
using Pleasant.Authorization;
using BelriZo.Localization;

namespace BelriZo.Business.Data
{
    public class LicensePermission : Permission
    {
        public const string Id = "42B47F47-02D3-47B5-B833-DF4CE1F87461";

        public override string Identifier => Id;

        public override string Name => BelriZo_Website_Resources.LicenseStatus;

        public override string Description => BelriZo_Website_Resources.LicensePermissionDescription;

        public override System.Collections.Generic.IEnumerable<string> Category => new[] { "09", "01" };
    }
}
