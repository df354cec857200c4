using MelveTec.Typed;
using Pleasant.DependencyInjection;

namespace Pleasant.Processing.Database
{
    /// <summary>Stateless read-only access to the processing model.</summary>
    [Injectable(InjectableCardinality.ZeroOrMany)]
    public interface IProcessingModelStatelessReader : IReader, IProcessingModelReaderBase
    {
    }

    /// <summary>Stateless read-write access to the processing model.</summary>
    [Injectable(InjectableCardinality.ZeroOrMany)]
    public interface IProcessingModelStatelessWriter : IProcessingModelStatelessReader, IProcessingModelWriterBase
    {
    }
}
