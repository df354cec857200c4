/*
 * Single injectable factory whose Create hands out a Tasks.IProcessingRepository.
 */
using Pleasant.DependencyInjection;

namespace Pleasant.Processing
{
    [Injectable(Cardinality = InjectableCardinality.ExactlyOne)]
    public interface IProcessingRepositoryFactory
    {
        Tasks.IProcessingRepository Create();
    }
}
