/*
 * Builds internal operation contexts by name. The second overload also takes an acting user id.
 */
using System;
using Pleasant.DependencyInjection;

namespace BelriZo.Business
{
    [Injectable]
    public interface IInternalOperationContextProvider
    {
        IBelriZoOperationContext Build(string name);
        IBelriZoIdentityOperationContext Build(string name, Guid actingUserId);
    }
}
