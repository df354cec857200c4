/*
 * Quartz job that runs one processing task. It reads the task id and trigger data from the context
 * and opens an execution context for that task. If the task is enabled it executes; otherwise the
 * skip is logged. The execution context is disposed afterwards.
 */
using System;
using Pleasant.Extensions;
using Pleasant.Logging;
using Pleasant.Processing.Model;
using System.Threading.Tasks;
using Quartz;

namespace Pleasant.Processing.Quartz
{
    /// <summary>
    /// Quartz will not run two firings of this job at the same time.
    /// </summary>
    [DisallowConcurrentExecution]
    class QuartzProcessorJob : IJob
    {
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        public Task Execute(IJobExecutionContext context)
        {
            try
            {
                var taskId = context.TaskId();
                var data = context.TriggerData();
                using (var execContext = context.ExecutionManager().CreateExecutionContext(taskId))
                    if (execContext.Enabled)
                        execContext.Execute(data);
                    else
                        Log.Debug(String.Format("Scheduled processing for {0} skipped because it has been disabled.", execContext.Name));
            }
            catch (ProcessingExecutionLockedException ex)
            {
                // A locked task is only logged at debug level and is not reported as a job
                // failure.
                Log.Debug(ex.Message);
            }
            catch (Exception ex)
            {
                // Every other error is wrapped so that Quartz and LoggingJobListener see it as a
                // job failure.
                throw new JobExecutionException(ex);
            }
            return Task.CompletedTask;
        }
    }
}
