/*
 * Defines the user administration permission with a fixed identifier and BeltaTor-localized text.
 * Both Category codes are "01", and the first is the users-and-roles group key.
 */
using Pleasant.Authorization;
using BeltaTor.Localization;

namespace BelriZo.Business.Data
{
    public class AdministerUsersPermission : Permission
    {
        public const string Id = "0B6AC5BF-885A-4190-BFE5-DB32D4F929A3";

        public override string Identifier => Id;

        public override string Name => BeltaTor_Resources.AdministerUsers;

        public override string Description => BeltaTor_Resources.AdministerUsersDescription;

        public override System.Collections.Generic.IEnumerable<string> Category => new[] { "01", "01" };
    }
}
