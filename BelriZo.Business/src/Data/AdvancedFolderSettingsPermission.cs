/*
 * Defines the permission for advanced folder settings, identified by the const Id. Category code
 * "02" files it under the Settings title that PermissionCategories.Build supplies.
 */
using Pleasant.Authorization;
using BelriZo.Localization;

namespace BelriZo.Business.Data
{
    public class AdvancedFolderSettingsPermission : Permission
    {
        public const string Id = "0CCCBF35-A1E9-4F84-8055-32BFF825623C";

        public override string Identifier => Id;

        public override string Name => BelriZo_Website_Resources.SettingsAdvancedFolders;

        public override string Description => BelriZo_Website_Resources.SettingsAdvancedFoldersPermissionDescription;

        public override System.Collections.Generic.IEnumerable<string> Category => new[] { "02", "04" };
    }
}
