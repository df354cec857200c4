/*
 * Declares a disposable factory that merges the identity, virtual file system, processing and
 * templating factory contracts. It creates BelriZo sessions, and it can also open readers and
 * writers directly without a session. It also offers stateless reader and writer variants, each
 * optionally at a given isolation level.
 */
using System;
using System.Data;

using BeltaTor.Model;
using Pleasant.DependencyInjection;
using Pleasant.Processing.Database;
using Pleasant.Templating;
using Pleasant.VirtualFileSystem;

namespace BelriZo.Business.Data
{
  /// <summary>
  /// Marked Singleton, while the sessions it creates are marked Transient.
  /// </summary>
  [Injectable(InjectableCardinality.Singleton)]
  public interface IBelriZoModelSessionFactory : IDisposable, IIdentityModelSessionFactory, IVirtualFileSystemModelSessionFactory, IProcessingModelSessionFactory, ITemplatingModelSessionFactory
  {
    IBelriZoModelSession CreateSession();

    IBelriZoModelReader CreateReader();

    IBelriZoModelReader CreateReader(IsolationLevel isolationLevel);

    IBelriZoModelWriter CreateWriter();

    IBelriZoModelWriter CreateWriter(IsolationLevel isolationLevel);

    /// <summary>
    /// Stateless readers and writers are offered only by this factory, not by the session
    /// interface.
    /// </summary>
    IBelriZoModelStatelessReader CreateStatelessReader();

    IBelriZoModelStatelessReader CreateStatelessReader(IsolationLevel isolationLevel);

    IBelriZoModelStatelessWriter CreateStatelessWriter();

    IBelriZoModelStatelessWriter CreateStatelessWriter(IsolationLevel isolationLevel);
  }
}
