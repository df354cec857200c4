/*
 * Single registered service that decides whether a given role grants a given permission, answering
 * with a bool.
 */
using Pleasant.Authorization;
using Pleasant.DependencyInjection;
using Pleasant.Extensions;
using BeltaTor.Context;
using BeltaTor.Model;
using System.Security.Principal;

namespace BeltaTor
{
    [Injectable(InjectableCardinality.OnlyOne)]
    public interface IRoleLocator
    {
        bool GrantsPermission(IRole role, Permission permission);
    }
}
