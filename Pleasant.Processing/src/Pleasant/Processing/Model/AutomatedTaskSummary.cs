/*
 * Builds a flat snapshot of one task for listings by combining its detail with the execution
 * state, next run time and last log that the caller supplies. Its setters are private, so Build is
 * the only way to fill it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Pleasant.Processing.Model
{
    public class AutomatedTaskSummary : IAutomatedTaskSummary
    {
        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public Guid Id { get; private set; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; private set; }

        public bool Enabled { get; private set; }

        /// <summary>
        /// Valid when the task has no validation errors.
        /// </summary>
        public bool Valid { get; private set; }

        /// <summary>
        /// Gets the trigger mode.
        /// </summary>
        /// <value>
        /// The trigger mode.
        /// </value>
        public AutomatedTaskTriggerMode TriggerMode { get; private set; }

        public bool IsExecuting { get; private set; }

        public DateTimeOffset? LastExecutionDate { get; private set; }

        public DateTimeOffset? NextExecutionDate { get; private set; }

        public AutomatedTaskExecutionStatus Status { get; private set; }

        public IEnumerable<string> Actions { get; private set; }

        public static AutomatedTaskSummary Build(IAutomatedTaskDetail task, bool isExecuting, DateTimeOffset? nextExecutionDate, IExecutionLog lastLog)
        {
            // Action names keep the task's order; for a triggered task the trigger name goes
            // first, so trigger T with actions A and B gives T, A, B, and a missing trigger shows
            // as "???".
            var actions = task.Actions.Select(x => x.Name).ToList();
            if (task.TriggerMode == AutomatedTaskTriggerMode.Triggered)
                actions.Insert(0, task.Trigger?.Name ?? "???");

            // Status is checked in order: no log means NotRun, an error wins even when
            // CompleteDate is set, a completion date then means Success, and anything else is
            // Incomplete.
            return new AutomatedTaskSummary
            {
                Id = task.Id,
                Name = task.Name,
                Enabled = task.Enabled,
                Valid = !task.ValidationErrors.Any(),
                TriggerMode = task.TriggerMode,
                IsExecuting = isExecuting,
                LastExecutionDate = lastLog?.StartDate,
                NextExecutionDate = nextExecutionDate,
                Status = lastLog == null ? AutomatedTaskExecutionStatus.NotRun
                    : lastLog.HasError ? AutomatedTaskExecutionStatus.Error
                    : lastLog.CompleteDate != null ? AutomatedTaskExecutionStatus.Success
                    : AutomatedTaskExecutionStatus.Incomplete,
                Actions = actions,
            };
        }
    }
}
