using System;
using Pleasant.Templating;
using SelviTia.Support.Wpf;
using SelviTia.Support;
using Pleasant.Processing;
using Pxm = Pleasant.Processing;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Defines a BelriZo ScheduledTrigger interface.
    /// </summary>
    public interface IScheduledTrigger
    : ITriggerInstance, Pxm.IScheduledTrigger, IModellerRecordBase
    {
        /// <summary>
        /// Gets or sets the unique identifier of the trigger.
        /// </summary>
        new Guid Id { get; set; }
        /// <summary>
        /// Gets or sets the record created at datetime.
        /// </summary>
        DateTimeOffset? RecordCreatedAt { get; set; }
        /// <summary>
        /// Gets or sets the record modified at datetime.
        /// </summary>
        DateTimeOffset? RecordModifiedAt { get; set; }
        /// <summary>
        /// Gets or sets the version of the record.
        /// </summary>
        int RecordVersion { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the trigger is enabled.
        /// </summary>
        new bool Enabled { get; set; }
        /// <summary>
        /// Gets or sets the cron expression to schedule the trigger under.
        /// </summary>
        string CronExpression { get; set; }
        /// <summary>
        /// Gets or sets the execution history of the trigger.
        /// </summary>
        string ExecutionHistoryData { get; set; }
        /// <summary>
        /// Gets or sets the last time the trigger completed.
        /// </summary>
        DateTimeOffset? LastCompletedDate { get; set; }
        /// <summary>
        /// Gets or sets the name of the trigger.
        /// </summary>
        string Name { get; set; }
    }
}
