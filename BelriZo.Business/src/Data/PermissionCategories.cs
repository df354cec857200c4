/*
 * Maps the category codes that permissions list in Category to localized titles from the website
 * resources.
 */
using System.Collections.Generic;
using BelriZo.Localization;

namespace BelriZo.Business.Data
{
    public static class PermissionCategories
    {
        public static IReadOnlyDictionary<string, string> Build()
        {
            // A new dictionary is built on each call, so titles are read from the resources when
            // Build runs. The nine codes run from "01" to "09".
            return new Dictionary<string, string>
            {
                { "01", BelriZo_Website_Resources.UsersAndRoles },
                { "02", BelriZo_Website_Resources.Settings },
                { "03", BelriZo_Website_Resources.AccessLevels },
                { "04", BelriZo_Website_Resources.Logging },
                { "05", BelriZo_Website_Resources.Reports },
                { "06", BelriZo_Website_Resources.ClientDownload },
                { "07", BelriZo_Website_Resources.ProxyServer },
                { "08", BelriZo_Website_Resources.Advanced },
                { "09", BelriZo_Website_Resources.License }
            };
        }
    }
}
