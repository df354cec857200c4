/*
 * Single injectable service that reports whether locking is supported and whether a task is
 * running, and builds the execution context for a task id.
 */
using System;
using Pleasant.Processing.Model;
using Pleasant.DependencyInjection;

namespace Pleasant.Processing
{
    [Injectable(Cardinality = InjectableCardinality.ExactlyOne)]
    public interface IProcessingExecutionManager
    {
        bool SupportsLocking { get; }

        bool IsExecuting(Guid taskId);

        IAutomatedTaskExecutionContext CreateExecutionContext(Guid taskId);
    }
}
