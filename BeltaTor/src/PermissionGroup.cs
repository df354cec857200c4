/*
 * Wraps one category grouping, keeping its key as Categories and its permissions, without the key,
 * as Permissions.
 */
using System.Collections.Generic;
using System.Linq;
using Pleasant.Authorization;

namespace BeltaTor
{
    public class PermissionGroup
    {
        public IEnumerable<string> Categories { get; }

        public IEnumerable<Permission> Permissions { get; }

        public PermissionGroup(IGrouping<IEnumerable<string>, Permission> permissions)
        {
            Categories = permissions.Key;
            Permissions = permissions.Select(x => x);
        }
    }
}
