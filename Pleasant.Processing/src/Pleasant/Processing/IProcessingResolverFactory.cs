/*
 * Single injectable entry point that opens a disposable IProcessingResolver scope, which the
 * caller then disposes.
 */
using Pleasant.DependencyInjection;

namespace Pleasant.Processing
{
    [Injectable(Cardinality = InjectableCardinality.ExactlyOne)]
    public interface IProcessingResolverFactory
    {
        IProcessingResolver BeginScope();
    }
}
