/*
 * Extends the operation context with identity configuration that validators read.
 */
using Pleasant.DependencyInjection;

namespace BeltaTor.Context
{
    [Injectable(InjectableCardinality.ZeroOrMore)]
    public interface IIdentityOperationContext : IOperationContext
    {
        IIdentityConfiguration Config { get; }
    }
}
