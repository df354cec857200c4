/*
 * Reports a maximum user limit and a count of remaining slots per identity context, both as
 * nullable integers.
 */
using Pleasant.DependencyInjection;
using BeltaTor.Context;

namespace BeltaTor
{
    [Injectable(InjectableCardinality.OnlyOne)]
    public interface IUserLimitProvider
    {
        int? MaxUserLimit(IIdentityOperationContext context);
        int? RemainingSlots(IIdentityOperationContext context);
    }
}
