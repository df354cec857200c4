/*
 * Defines the email subscription permission, filed under code "09", which PermissionCategories
 * maps to the License title, with its text taken from the website resources.
 */
using Pleasant.Authorization;
using BelriZo.Localization;

namespace BelriZo.Business.Data
{
    public class EmailSubscriptionPermission : Permission
    {
        public const string Id = "3783E4F7-E63C-42FA-8CC3-CBE86C7A0C86";

        public override string Identifier => Id;

        public override string Name => BelriZo_Website_Resources.EmailSubscription;

        public override string Description => BelriZo_Website_Resources.EmailSubscriptionPermissionDescription;

        public override System.Collections.Generic.IEnumerable<string> Category => new[] { "09", "02" };
    }
}
