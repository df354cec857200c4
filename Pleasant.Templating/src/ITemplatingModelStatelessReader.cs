using MelveTec.Typed;
using Pleasant.DependencyInjection;

namespace Pleasant.Templating
{
	/// <summary>Stateless read-only access to the templating model.</summary>
	[Injectable(InjectableCardinality.ZeroOrMany)]
	public interface ITemplatingModelStatelessReader : IReader, ITemplatingModelReaderBase
	{
	}

	/// <summary>Stateless read-write access to the templating model.</summary>
	[Injectable(InjectableCardinality.ZeroOrMany)]
	public interface ITemplatingModelStatelessWriter : ITemplatingModelStatelessReader, ITemplatingModelWriterBase
	{
	}
}
