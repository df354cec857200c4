/*
 * Contract for a manually fired trigger record: it restates the trigger and record members and
 * adds the trigger type as both a string and a System.Type, plus a resolved ITrigger.
 */
using System;
using Pleasant.Processing.Triggers;

namespace Pleasant.Processing
{
  public interface IManualTrigger : ITriggerInstance
  {
    bool Enabled { get; set; }
    string ExecutionHistoryData { get; set; }
    DateTimeOffset? LastCompletedDate { get; set; }
    string Name { get; set; }
    Guid Id { get; set; }
    DateTimeOffset? RecordCreatedAt { get; set; }
    DateTimeOffset? RecordModifiedAt { get; set; }
    int RecordVersion { get; set; }
    string TriggerType { get; set; }
    ITrigger TriggerInstance { get; }
    System.Type ActualTriggerType { get; set; }
  }
}
