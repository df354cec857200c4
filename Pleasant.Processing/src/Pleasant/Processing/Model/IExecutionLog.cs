/*
 * Read-only record of one task execution: start and completion times, running time, an error flag
 * and its per-action entries, with Display labels for presentation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pleasant.Processing.Model
{
    public interface IExecutionLog
    {
        [Display(Name = "Started")]
        DateTimeOffset StartDate { get; }

        [Display(Name = "Completed")]
        DateTimeOffset? CompleteDate { get; }

        [Display(Name = "Has Error")]
        bool HasError { get; }

        /// <summary>
        /// Nullable like CompleteDate; the interface does not tie the two together.
        /// </summary>
        [Display(Name = "Running Time")]
        TimeSpan? RunningTime { get; }

        IEnumerable<IExecutionLogEntry> Entries { get; }
    }
}
