using MelveTec.Typed;
using Pleasant.DependencyInjection;

namespace Pleasant.VirtualFileSystem {
	/// <summary>Provides stateless read-only access to IVirtualFileSystemModel methods.</summary>
	[Injectable(InjectableCardinality.ZeroOrMany)]
	public interface IVirtualFileSystemModelStatelessReader : IReader, IVirtualFileSystemModelReaderBase {
	}

	/// <summary>Provides stateless read-write access to IVirtualFileSystemModel methods.</summary>
	[Injectable(InjectableCardinality.ZeroOrMany)]
	public interface IVirtualFileSystemModelStatelessWriter : IVirtualFileSystemModelStatelessReader, IVirtualFileSystemModelWriterBase {
	}
}
