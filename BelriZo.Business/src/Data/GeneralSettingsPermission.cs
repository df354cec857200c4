/*
 * Defines the general settings permission under settings code "02". Identifier returns the const
 * Id, so other code can refer to it without creating an instance.
 */
using Pleasant.Authorization;
using BelriZo.Localization;

namespace BelriZo.Business.Data
{
    public class GeneralSettingsPermission : Permission
    {
        public const string Id = "446881FA-D1A9-4D41-842C-80F411AE05A5";

        public override string Identifier => Id;

        public override string Name => BelriZo_Website_Resources.SettingsGeneral;

        public override string Description => BelriZo_Website_Resources.SettingsGeneralPermissionDescription;

        public override System.Collections.Generic.IEnumerable<string> Category => new[] { "02", "01" };
    }
}
