/*
 * Declares a disposable data session that combines the identity, virtual file system, processing
 * and templating session contracts and opens BelriZo readers and writers, optionally at a chosen
 * transaction isolation level.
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
  /// Marked Transient, unlike the factory that creates it, which is marked Singleton.
  /// </summary>
  [Injectable(InjectableCardinality.Transient)]
  public interface IBelriZoModelSession : IDisposable, IIdentityModelSession, IVirtualFileSystemModelSession, IProcessingModelSession, ITemplatingModelSession
  {
    IBelriZoModelReader CreateReader();

    IBelriZoModelReader CreateReader(IsolationLevel isolationLevel);

    IBelriZoModelWriter CreateWriter();

    IBelriZoModelWriter CreateWriter(IsolationLevel isolationLevel);
  }
}
