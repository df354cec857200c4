/*
 * Engine contract that is started and shut down, holds registered trigger instances for listing
 * and lookup by id, reports each trigger's next and last fire times, and fires triggers on demand.
 */
using Pleasant.DependencyInjection;
using System;
using System.Collections.Generic;
using Pleasant.Processing.Triggers;

namespace Pleasant.Processing
{
  [Injectable(InjectableCardinality.ZeroOrMulitple)]
  public interface IProcessingEngine
  {
    bool Running { get; }
    void Start( );
    /// <summary>
    /// The flag chooses whether shutdown waits for running processors to finish.
    /// </summary>
    void Shutdown( bool waitForProcessors );
    void Register( ITriggerInstance trigger );
    void Unregister( ITriggerInstance trigger );

    IEnumerable<T> List<T>( ) where T : class, ITriggerInstance;
    T Single<T>( Guid id ) where T : class, ITriggerInstance;

    DateTimeOffset? GetNextFireTime( Guid triggerId );
    DateTimeOffset? GetLastFireTime( Guid triggerId );

    /// <summary>
    /// This form takes the trigger type at run time; the generic overloads fix it at compile time,
    /// and one of them takes no data source.
    /// </summary>
    void FireTrigger( Type triggerType, IEnumerableDataSourceFactory data );
    void FireTrigger<TTrigger>( IEnumerableDataSourceFactory data ) where TTrigger : ITrigger;
    void FireTrigger<TTrigger>( ) where TTrigger : Triggers.Trigger; //not ITrigger so that we don't allow one with a return type
  }
}
