using Pleasant.DependencyInjection;
using Pleasant.Processing.Triggers;
using System;
using System.Collections.Generic;

namespace Pleasant.Processing
{
  [Injectable(InjectableCardinality.ZeroOrMulitple)]
  public interface IProcessingRepository
  {
    IEnumerable<T> List<T>() where T : class, ITriggerInstance;
    T Single<T>(Guid id) where T : class, ITriggerInstance;

    /// <summary>
    /// New instances come from the repository so that the concrete persistent type is chosen here.
    /// </summary>
    T NewTrigger<T>() where T : class, ITriggerInstance;
    T NewProcessor<T>( ) where T : class, IProcessorInstance;

    void Save( ITriggerInstance trigger );
    void Delete( ITriggerInstance trigger );

    /// <summary>
    /// If this repo is to be used concurrently, false will indicate that it is ok to 
    /// serialize (lock) calls to save.
    /// </summary>
    bool SupportsConcurrentTransactions { get; }
  }
}
