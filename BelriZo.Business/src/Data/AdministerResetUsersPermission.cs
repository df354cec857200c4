/*
 * Defines a permission identified by the constant Id, with name and description taken from the
 * website resources and filed under the users-and-roles category code.
 */
using Pleasant.Authorization;
using BelriZo.Localization;

namespace BelriZo.Business.Data
{
    public class AdministerResetUsersPermission : Permission
    {
        public const string Id = "760D2C54-E0A4-4C25-8262-A0F8E9A277E7";

        public override string Identifier => Id;

        public override string Name => BelriZo_Website_Resources.ResetUsers;

        public override string Description => BelriZo_Website_Resources.ResetUsersPermissionDescription;

        public override System.Collections.Generic.IEnumerable<string> Category => new[] { "01", "06" };
    }
}
