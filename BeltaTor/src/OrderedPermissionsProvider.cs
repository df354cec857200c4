/*
 * Flattens every injected permission list, sorts the permissions by each category level and then
 * by name, and groups them by category. AllPermissions builds this query on its first read and
 * keeps it for later reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pleasant.Authorization;

namespace BeltaTor
{
    public class OrderedPermissionsProvider : IOrderedPermissionsProvider
    {
        public IEnumerable<PermissionGroup> AllPermissions
        {
            get { return CachedPermissions ?? (CachedPermissions = GetPermissions()); }
        }

        private IEnumerable<PermissionGroup> CachedPermissions { get; set; }

        private IEnumerable<IPermissionList> PermissionLists { get; }

        public OrderedPermissionsProvider(IEnumerable<IPermissionList> permissionLists)
        {
            PermissionLists = permissionLists;
        }

        private IEnumerable<PermissionGroup> GetPermissions()
        {
            IEnumerable<Permission> allPermissions = PermissionLists.SelectMany(x => x);

            var maxDepth = allPermissions.Max(x => x.Category.Count());

            // A missing level gives null, which sorts first, so category [A] comes before category
            // [A, B].
            var ordered = allPermissions.OrderBy(x => x.Category.ElementAtOrDefault(0));
            for (int depth = 1; depth < maxDepth; depth++)
            {
                // This copies the loop counter because the lambda runs later; capturing depth
                // itself would make every key read the final value.
                int depth1 = depth;
                ordered = ordered.ThenBy(x => x.Category.ElementAtOrDefault(depth1));
            }
            ordered = ordered.ThenBy(x => x.Name);

            return ordered.GroupBy(x => x.Category).Select(x => new PermissionGroup(x));
        }
    }
}
