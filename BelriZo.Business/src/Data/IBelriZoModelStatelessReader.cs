using MelveTec.Typed;
using Pleasant.DependencyInjection;
using BeltaTor.Model;
using Pleasant.Processing.Database;
using Pleasant.Templating;
using Pleasant.VirtualFileSystem;

namespace BelriZo.Business.Data
{
	/// <summary>Provides stateless read-only access to IBelriZoModel methods, and so to the models it joins.</summary>
	[Injectable(InjectableCardinality.ZeroOrMany)]
	public interface IBelriZoModelStatelessReader : IReader, IBelriZoModelReaderBase, IIdentityModelStatelessReader, IVirtualFileSystemModelStatelessReader, IProcessingModelStatelessReader, ITemplatingModelStatelessReader
	{
	}

	/// <summary>Provides stateless read-write access to IBelriZoModel methods, and so to the models it joins.</summary>
	[Injectable(InjectableCardinality.ZeroOrMany)]
	public interface IBelriZoModelStatelessWriter : IBelriZoModelStatelessReader, IBelriZoModelWriterBase, IIdentityModelStatelessWriter, IVirtualFileSystemModelStatelessWriter, IProcessingModelStatelessWriter, ITemplatingModelStatelessWriter
	{
	}
}
