/*
 * Trigger record driven by a cron expression string; its other members restate those of
 * ITriggerInstance and the record base.
 */
using SelviTia.Support;
using System;
using Pleasant.Watchers;


namespace Pleasant.Processing
{
  public interface IScheduledTrigger : ITriggerInstance
  {
    bool Enabled { get; set; }
    string ExecutionHistoryData { get; set; }
    DateTimeOffset? LastCompletedDate { get; set; }
    string Name { get; set; }
    Guid Id { get; set; }
    DateTimeOffset? RecordCreatedAt { get; set; }
    DateTimeOffset? RecordModifiedAt { get; set; }
    int RecordVersion { get; set; }
    string CronExpression { get; set; }
  }
}
