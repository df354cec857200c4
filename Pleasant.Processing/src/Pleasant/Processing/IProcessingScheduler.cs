using System;
using System.Linq;
using NHibernate.Criterion;
using Pleasant.DependencyInjection;
using Pleasant.Processing.Database;
using Pleasant.Processing.Model;
using Pleasant.Processing.Quartz;
using Quartz;

namespace Pleasant.Processing
{
    /// <summary>
    /// Drives task execution from registered settings. Exactly one implementation must be
    /// registered.
    /// </summary>
    [Injectable(Cardinality = InjectableCardinality.ExactlyOne)]
    public interface IProcessingScheduler
    {
        bool Initialized { get; }

        /// <summary>
        /// Begins execution automatically starting, stopping and restarting tasks as
        /// changes to their configuration through <see cref="Register" /> and
        /// <see cref="Unregister" /> are processed.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Stops execution.
        /// Tasks already in process will either complete or be stopped immediately.
        /// </summary>
        /// <param name="waitForTasks">
        /// If set to <c>true</c>, the Scheduler will attempt to wait until all tasks
        /// that are currently in operation have completed execution (all work is done and all resources have been released) before
        /// returning control. If <c>false</c>, the tasks will be stopped running ASAP.
        /// </param>
        void Shutdown(bool waitForTasks);

        /// <summary>
        /// Mark the specified automated task to be scheduled and executed.
        /// </summary>
        /// <param name="task">The task being marked to execute.</param>
        void Register(IAutomatedTask task);

        /// <summary>
        /// Removes a task from execution.
        /// </summary>
        /// <param name="taskId">The task configuration identifier that should no longer be executed.</param>
        void Unregister(Guid taskId);

        /// <summary>
        /// Instantly execute a task that was registered and supplies data to the task.
        /// </summary>
        /// <param name="taskId">The task type identifier that should execute.</param>
        /// <param name="data">The data sent to the configured processors.</param>
        void Run(Guid taskId, IEnumerableDataSourceFactory data);

        /// <summary>
        /// Null when the task has no upcoming scheduled run.
        /// </summary>
        DateTimeOffset? NextScheduledExecution(Guid taskId);
    }
}
