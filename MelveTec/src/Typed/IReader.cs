using Pleasant.DependencyInjection;

namespace MelveTec.Typed
{
	/// <summary>
	/// A reader of a typed session: the side-effect free half that every model reader extends.
	/// </summary>
	[Injectable(InjectableCardinality.ZeroOrMany)]
	public interface IReader : IReaderBase
	{
	}
}
