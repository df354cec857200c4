/*
 * Read-only record of one action within an execution log, with Display attributes that supply
 * user-facing labels.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pleasant.Processing.Model
{
    public interface IExecutionLogEntry
    {
        [Display(Name = "Processor Type")]
        string ProcessorType { get; }

        /// <summary>
        /// Labelled "Action" for display rather than "Name".
        /// </summary>
        [Display(Name = "Action")]
        string Name { get;  }

        /// <summary>
        /// Parameters are exposed only as an already serialized string.
        /// </summary>
        [Display(Name = "Parameters")]
        string SerializedParameters { get; }

        /// <summary>
        /// Nullable end time.
        /// </summary>
        [Display(Name = "Action Completed")]
        DateTimeOffset? EndDate { get; }

        [Display(Name = "Has Error")]
        bool HasError { get; }

        [Display(Name = "Error Detail")]
        string ErrorDetail { get; }
    }
}
