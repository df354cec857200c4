/*
 * Defines the private folders permission, keyed by the const Id and filed under code "01", which
 * PermissionCategories maps to users and roles.
 */
using Pleasant.Authorization;
using BelriZo.Localization;

namespace BelriZo.Business.Data
{
    public class PrivateFoldersPermission : Permission
    {
        public const string Id = "8752E3AA-EA49-4110-AFED-CDA7B505D20E";

        public override string Identifier => Id;

        public override string Name => BelriZo_Website_Resources.PrivateFolders;

        public override string Description => BelriZo_Website_Resources.PrivateFoldersPermissionDescription;

        public override System.Collections.Generic.IEnumerable<string> Category => new[] { "01", "03" };
    }
}
