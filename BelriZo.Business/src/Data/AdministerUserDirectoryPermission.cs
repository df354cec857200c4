/*
 * Defines the permission for directory configuration, keyed by the constant Id. Its name and
 * description come from the BeltaTor resources rather than the website resources, and it is filed
 * under code "01".
 */
using Pleasant.Authorization;
using BeltaTor.Localization;

namespace BelriZo.Business.Data
{
    public class AdministerUserDirectoryPermission : Permission
    {
        public const string Id = "A62EE459-4C61-405A-93A8-A5A127C47DFD";

        public override string Identifier => Id;

        public override string Name => BeltaTor_Resources.AdministerDirectoryConfig;

        public override string Description => BeltaTor_Resources.AdministerDirectoryConfigDescription;

        public override System.Collections.Generic.IEnumerable<string> Category => new[] { "01", "04" };
    }
}
