/*
 * Stored trigger contract: a named record that can be enabled, owns an observable list of
 * processor instances, and keeps its execution history as serialized data that it exposes through
 * methods to read, add and update logs.
 */
using SelviTia.Support;
using Pleasant.Processing.Triggers;
using SelviTia.Support.Wpf;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection.Emit;


namespace Pleasant.Processing
{
  /// <summary>
  /// The kind reported by the obsolete Format property; ScheduledTriggerBase reports Scheduled.
  /// </summary>
  public enum TriggerFormat
  {
    Manual,
    Scheduled
  }

  public interface ITriggerInstance : IModellerRecordBase
  {
    Guid Id { get; set; }
    DateTimeOffset? RecordCreatedAt { get; set; }
    DateTimeOffset? RecordModifiedAt { get; set; }
    int RecordVersion { get; set; }

    bool Enabled { get; set; }
    string ExecutionHistoryData { get; set; }

    DateTimeOffset? LastCompletedDate { get; set; }

    string Name { get; set; }

    IObservableList<IProcessorInstance> Processors { get; }

    System.Type TriggerDataType { get; }

    Type YieldsFor( IProcessorInstance stopAt );

    [Obsolete("User TriggerInstanceType instead")] 
    TriggerFormat Format { get; }
    /// <summary>
    /// Replaces Format by giving the trigger's interface type; scheduled triggers return
    /// typeof(IScheduledTrigger).
    /// </summary>
    Type TriggerInstanceType { get; }

    IEnumerable<IExecutionLog> GetExecutionHistory();
    void AddExecutionLog( IExecutionLog log );
    void UpdateLastExecutionLog( IExecutionLog log );
  }
}
