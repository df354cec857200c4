/*
 * Defines the appearance settings permission under settings category "02". Name and Description
 * are read from the website resources on each access, not cached.
 */
using Pleasant.Authorization;
using BelriZo.Localization;

namespace BelriZo.Business.Data
{
    public class AppearanceSettingsPermission : Permission
    {
        public const string Id = "566014E7-02BF-4195-879F-C3125B90FF18";

        public override string Identifier => Id;

        public override string Name => BelriZo_Website_Resources.SettingsAppearance;

        public override string Description => BelriZo_Website_Resources.SettingsAppearancePermissionDescription;

        public override System.Collections.Generic.IEnumerable<string> Category => new[] { "02", "03" };
    }
}
