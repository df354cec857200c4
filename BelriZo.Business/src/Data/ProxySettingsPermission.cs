/*
 * Defines the proxy settings permission, also under category "07". Its text comes from the
 * SettingsSSO entries of the website resources.
 */
using Pleasant.Authorization;
using BelriZo.Localization;

namespace BelriZo.Business.Data
{
    public class ProxySettingsPermission : Permission
    {
        public const string Id = "753771BC-9964-4AB9-96FC-0A1FBF175E9B";

        public override string Identifier => Id;

        public override string Name => BelriZo_Website_Resources.SettingsSSO;

        public override string Description => BelriZo_Website_Resources.SettingsSSOPermissionDescription;

        public override System.Collections.Generic.IEnumerable<string> Category => new[] { "07", "03" };
    }
}
