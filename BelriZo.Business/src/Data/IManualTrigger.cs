/*
 * Manual trigger record combining ITriggerInstance with the Pleasant.Processing manual trigger. It
 * adds an enabled flag, a name, a trigger type string, execution history held as a string, and the
 * last completion date.
 */
using SelviTia.Support;
using SelviTia.Support.Wpf;
using System;

namespace BelriZo.Business.Data
{
    public interface IManualTrigger : ITriggerInstance, Pleasant.Processing.IManualTrigger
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
    }
}
