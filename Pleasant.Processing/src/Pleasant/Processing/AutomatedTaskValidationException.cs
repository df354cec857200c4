/*
 * Exception that carries the task whose configuration failed validation, so callers can read it
 * through Task.
 */
using System;
using Pleasant.Processing.Model;

namespace Pleasant.Processing
{
    public class AutomatedTaskValidationException : Exception
    {
        public IAutomatedTaskDetail Task { get; }

        public AutomatedTaskValidationException(IAutomatedTaskDetail task)
            : base("Task configuration is not valid.")
        {
            this.Task = task;
        }
    }
}
