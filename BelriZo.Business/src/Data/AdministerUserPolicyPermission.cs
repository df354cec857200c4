/*
 * Defines the user policy administration permission. Identifier returns the const Id, so other
 * code can use the same string without an instance, and Category places it under code "01".
 */
using Pleasant.Authorization;
using BeltaTor.Localization;

namespace BelriZo.Business.Data
{
    public class AdministerUserPolicyPermission : Permission
    {
        public const string Id = "AFA4A4EE-8BD3-4D1B-B6BE-E2FA6F148529";

        public override string Identifier => Id;

        public override string Name => BeltaTor_Resources.AdministerUserPolicy;

        public override string Description => BeltaTor_Resources.AdministerUserPolicyDescription;

        public override System.Collections.Generic.IEnumerable<string> Category => new[] { "01", "02" };
    }
}
