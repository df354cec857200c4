/*
 * Single registered provider exposing all permissions as a sequence of PermissionGroup values.
 */
using Pleasant.DependencyInjection;
using System.Collections.Generic;

namespace BeltaTor
{
    [Injectable(InjectableCardinality.OnlyOne)]
    public interface IOrderedPermissionsProvider
    {
        IEnumerable<PermissionGroup> AllPermissions { get; }
    }
}
