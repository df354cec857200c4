using System;
using Pleasant.Logging;
using Quartz;
using Quartz.Listener;

namespace Pleasant.Processing.Quartz
{
    public class LoggingJobListener : JobListenerSupport
    {
        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        public override string Name => this.GetType().FullName;

        public override void JobExecutionVetoed(IJobExecutionContext context)
        {
            // Each handler ignores jobs other than task jobs, such as the repository monitor.
            if (!(context.JobInstance is QuartzProcessorJob))
                return;

            Logger.InfoFormat("Task '{0}' [{1}] execution was vetoed.", context.TaskName(), context.TaskId());
            base.JobExecutionVetoed(context);
        }

        public override void JobToBeExecuted(IJobExecutionContext context)
        {
            if (!(context.JobInstance is QuartzProcessorJob))
                return;

            Logger.InfoFormat("Task '{0}' [{1}] execution is starting.", context.TaskName(), context.TaskId());
            base.JobToBeExecuted(context);
        }

        public override void JobWasExecuted(IJobExecutionContext context, JobExecutionException jobException)
        {
            if (!(context.JobInstance is QuartzProcessorJob))
                return;

            if (jobException != null)
            {
                // The inner exception is passed as the exception argument, so the logged stack
                // trace is the task's own failure rather than the wrapper's.
                var ex = jobException.InnerException;
                String message = jobException.Message;
                Logger.ErrorFormat("Task '{0}' [{1}] raised exception: {2}", ex, context.TaskName(), context.TaskId(), message);
            }
            else
                Logger.InfoFormat("Task '{0}' [{1}] execution is complete.", context.TaskName(), context.TaskId());
            base.JobWasExecuted(context, jobException);
        }
    }
}
