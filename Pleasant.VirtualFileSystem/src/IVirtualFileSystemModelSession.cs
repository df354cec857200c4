/*
 * Disposable session contract that creates readers and writers, each with a parameterless overload
 * and one taking a System.Data IsolationLevel; because it is IDisposable, the caller owns its
 * lifetime.
 */
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using MelveTec.Typed;
using NHibernate;
using NHibernate.Linq;
using MelveTec;
using Pleasant.DependencyInjection;
using Pleasant.VirtualFileSystem;

namespace Pleasant.VirtualFileSystem {
	[Injectable(InjectableCardinality.Unlimited)]
	public interface IVirtualFileSystemModelSession : IDisposable {
		IVirtualFileSystemModelReader CreateReader();
		IVirtualFileSystemModelReader CreateReader(IsolationLevel isolationLevel);
		IVirtualFileSystemModelWriter CreateWriter();
		IVirtualFileSystemModelWriter CreateWriter(IsolationLevel isolationLevel);
	}
}
