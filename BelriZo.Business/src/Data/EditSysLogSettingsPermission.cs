/*
 * Defines the permission to edit syslog settings, identified by the const Id and grouped under
 * code "04", the Logging category in PermissionCategories.
 */
using Pleasant.Authorization;
using BelriZo.Localization;

namespace BelriZo.Business.Data
{
    public class EditSysLogSettingsPermission : Permission
    {
        public const string Id = "FB4869FE-DC2D-447C-8DFC-4ADDE6F85D86";

        public override string Identifier => Id;

        public override string Name => BelriZo_Website_Resources.SysLogSettings;

        public override string Description => BelriZo_Website_Resources.SysLogSettingsPermissionDescription;

        public override System.Collections.Generic.IEnumerable<string> Category => new[] { "04", "03" };
    }
}
