/*
 * Signals that a task is already locked for execution; QuartzProcessorJob catches it and only logs
 * the message.
 */
using System;

namespace Pleasant.Processing
{
    public class ProcessingExecutionLockedException : Exception
    {
        public ProcessingExecutionLockedException(Guid id, String name)
            : base(String.Format("Task '{0}' <{1}> is already locked for execution.", name, id)) { }
    }
}
