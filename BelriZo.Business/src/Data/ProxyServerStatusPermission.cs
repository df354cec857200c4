/*
 * Defines the proxy server status permission under category "07", the ProxyServer title. Its name
 * and description come from the Sso resource entries.
 */
using Pleasant.Authorization;
using BelriZo.Localization;

namespace BelriZo.Business.Data
{
    public class ProxyServerStatusPermission : Permission
    {
        public const string Id = "ABBA1E7E-0078-4494-9B6A-3FB7592DCD94";

        public override string Identifier => Id;

        public override string Name => BelriZo_Website_Resources.SsoServerStatus;

        public override string Description => BelriZo_Website_Resources.SsoServerStatusPermissionDescription;

        public override System.Collections.Generic.IEnumerable<string> Category => new[] { "07", "01" };
    }
}
