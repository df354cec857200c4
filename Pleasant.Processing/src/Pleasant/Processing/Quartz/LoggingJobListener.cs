/*
 * Quartz job listener that logs the vetoed, starting and finished stages of processor jobs, using
 * the task name and id read from the execution context. For jobs of any other type, such as the
 * repository monitor, each method returns a completed task without logging or calling the base
 * class.
 */
using System;
using Pleasant.Logging;
using System.Threading;
using System.Threading.Tasks;
using Quartz;
using Quartz.Listener;

namespace Pleasant.Processing.Quartz
{
    public class LoggingJobListener : JobListenerSupport
    {
        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Quartz tracks listeners by name, so the full type name keeps this listener distinct.
        /// </summary>
        public override string Name => this.GetType().FullName;

        public override Task JobExecutionVetoed(IJobExecutionContext context, CancellationToken cancellationToken = default)
        {
            if (!(context.JobInstance is QuartzProcessorJob))
                return Task.CompletedTask;

            Logger.InfoFormat("Task '{0}' [{1}] execution was vetoed.", context.TaskName(), context.TaskId());
            return base.JobExecutionVetoed(context, cancellationToken);
        }

        public override Task JobToBeExecuted(IJobExecutionContext context, CancellationToken cancellationToken = default)
        {
            if (!(context.JobInstance is QuartzProcessorJob))
                return Task.CompletedTask;

            Logger.InfoFormat("Task '{0}' [{1}] execution is starting.", context.TaskName(), context.TaskId());
            return base.JobToBeExecuted(context, cancellationToken);
        }

        public override Task JobWasExecuted(IJobExecutionContext context, JobExecutionException jobException, CancellationToken cancellationToken = default)
        {
            if (!(context.JobInstance is QuartzProcessorJob))
                return Task.CompletedTask;

            if (jobException != null)
            {
                // The logged exception is the inner one, which QuartzProcessorJob wraps in
                // JobExecutionException; the wrapper's message goes into the log text.
                var ex = jobException.InnerException;
                String message = jobException.Message;
                Logger.ErrorFormat("Task '{0}' [{1}] raised exception: {2}", ex, context.TaskName(), context.TaskId(), message);
            }
            else
                Logger.InfoFormat("Task '{0}' [{1}] execution is complete.", context.TaskName(), context.TaskId());
            return base.JobWasExecuted(context, jobException, cancellationToken);
        }
    }
}
