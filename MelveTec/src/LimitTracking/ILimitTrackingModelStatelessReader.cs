using MelveTec.Typed;
using Pleasant.DependencyInjection;

namespace MelveTec.LimitTracking {

	/// <summary>Provides stateless read-only access to ILimitTrackingModel methods.</summary>
	[Injectable(InjectableCardinality.ZeroOrMany)]
	public interface ILimitTrackingModelStatelessReader : IReader, ILimitTrackingModelReaderBase {
	}

	/// <summary>Provides stateless read-write access to ILimitTrackingModel methods.</summary>
	[Injectable(InjectableCardinality.ZeroOrMany)]
	public interface ILimitTrackingModelStatelessWriter : ILimitTrackingModelStatelessReader, ILimitTrackingModelWriterBase {
	}
}
