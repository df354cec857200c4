using MelveTec.Typed;
using Pleasant.DependencyInjection;

namespace BeltaTor.Model {

	/// <summary>Provides stateless read-only access to IIdentityModel methods.</summary>
	[Injectable(InjectableCardinality.ZeroOrMany)]
	public interface IIdentityModelStatelessReader : IReader, IIdentityModelReaderBase {
	}

	/// <summary>Provides stateless read-write access to IIdentityModel methods.</summary>
	[Injectable(InjectableCardinality.ZeroOrMany)]
	public interface IIdentityModelStatelessWriter : IIdentityModelStatelessReader, IIdentityModelWriterBase {
	}
}
