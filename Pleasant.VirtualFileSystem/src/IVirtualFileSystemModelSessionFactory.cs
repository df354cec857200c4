/*
 * Disposable factory contract marked with Default injection cardinality, where the other
 * interfaces shown use Unlimited. It can open a session or create readers and writers directly.
 * Each creator except CreateSession also has an IsolationLevel overload.
 */
using System;
using System.Data;
using MelveTec.Typed;
using Pleasant.DependencyInjection;
namespace Pleasant.VirtualFileSystem {
	[Injectable(InjectableCardinality.Default)]
	public interface IVirtualFileSystemModelSessionFactory : IDisposable {
		IVirtualFileSystemModelSession CreateSession();
		IVirtualFileSystemModelReader CreateReader();
		IVirtualFileSystemModelReader CreateReader(IsolationLevel isolationLevel);
		IVirtualFileSystemModelWriter CreateWriter();
		IVirtualFileSystemModelWriter CreateWriter(IsolationLevel isolationLevel);
		/// <summary>
		/// The stateless reader and writer are separate interface types from
		/// IVirtualFileSystemModelReader and IVirtualFileSystemModelWriter.
		/// </summary>
		IVirtualFileSystemModelStatelessReader CreateStatelessReader();
		IVirtualFileSystemModelStatelessReader CreateStatelessReader(IsolationLevel isolationLevel);
		IVirtualFileSystemModelStatelessWriter CreateStatelessWriter();
		IVirtualFileSystemModelStatelessWriter CreateStatelessWriter(IsolationLevel isolationLevel);
	}
}
