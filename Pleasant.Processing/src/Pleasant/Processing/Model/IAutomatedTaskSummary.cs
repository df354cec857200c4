/*
 * Read-only summary of an automated task for listings: its identity, enabled and valid flags,
 * trigger mode, whether it is running, status and action names.
 */
using System;
using System.Collections.Generic;

namespace Pleasant.Processing.Model
{
    public interface IAutomatedTaskSummary
    {
        Guid Id { get; }

        string Name { get; }

        bool Enabled { get; }

        bool Valid { get; }

        AutomatedTaskTriggerMode TriggerMode { get; }

        bool IsExecuting { get; }

        /// <summary>
        /// Both run dates are nullable, so callers must handle a missing value.
        /// </summary>
        DateTimeOffset? LastExecutionDate { get; }
        DateTimeOffset? NextExecutionDate { get; }

        AutomatedTaskExecutionStatus Status { get; }

        IEnumerable<string> Actions { get; }
    }
}
