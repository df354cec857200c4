/*
 * Defines the email settings permission. It shares first category code "02" with the other
 * settings permissions and draws its text from the website resources.
 */
using Pleasant.Authorization;
using BelriZo.Localization;

namespace BelriZo.Business.Data
{
    public class EmailSettingsPermission : Permission
    {
        public const string Id = "0CF8EDBA-23D1-48B1-A50D-A37024EC818A";

        public override string Identifier => Id;

        public override string Name => BelriZo_Website_Resources.SettingsEmail;

        public override string Description => BelriZo_Website_Resources.SettingsEmailPermissionDescription;

        public override System.Collections.Generic.IEnumerable<string> Category => new[] { "02", "02" };
    }
}
