using MelveTec.Typed;
using Pleasant.DependencyInjection;

namespace MelveTec.AutoNumbering {

	/// <summary>Provides transaction level read-only access to IAutoNumberModel methods.</summary>
	[Injectable(InjectableCardinality.ZeroOrMany)]
	public interface IAutoNumberModelReader : IReader, IAutoNumberModelReaderBase {

		/// <summary>Returns a proxy object for the row with the given id, which may or may not exist.</summary>
		IAutoNumber AutoNumberProxy(string id);
	}

	/// <summary>Provides stateless read-only access to IAutoNumberModel methods.</summary>
	[Injectable(InjectableCardinality.ZeroOrMany)]
	public interface IAutoNumberModelStatelessReader : IReader, IAutoNumberModelReaderBase {
	}

	/// <summary>Provides stateless read-write access to IAutoNumberModel methods.</summary>
	[Injectable(InjectableCardinality.ZeroOrMany)]
	public interface IAutoNumberModelStatelessWriter : IAutoNumberModelStatelessReader, IAutoNumberModelWriterBase {
	}
}
