/*
 * Builds the identity configuration that the managers read.
 */
using Pleasant.DependencyInjection;

namespace BeltaTor
{
    [Injectable(InjectableCardinality.Single)]
    public interface IIdentityConfigurationSource
    {
        IIdentityConfiguration Build();
    }
}
