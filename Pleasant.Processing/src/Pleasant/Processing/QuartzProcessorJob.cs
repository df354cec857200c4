/*
 * Quartz job that runs one trigger's processor chain. It loads the trigger by chain id from the
 * repository stored in the job context and skips it if disabled. Otherwise it creates and saves an
 * ExecutionLog, then passes the data source factory through the processors in order, each output
 * feeding the next step. After each step the log entry is marked and the trigger saved. On failure
 * the current step is marked as failed and the exception leaves wrapped in JobExecutionException.
 * DisallowConcurrentExecution keeps Quartz from running two of this job's instances at once.
 */
using System;
using System.Linq;
using Pleasant.Extensions;
using Pleasant.Logging;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Quartz;

namespace Pleasant.Processing
{
    [DisallowConcurrentExecution]
    internal class QuartzProcessorJob : IJob
    {
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        public Task Execute(IJobExecutionContext context)
        {
            try
            {
                IProcessingRepository repo = context.Repository();
                Guid triggerId = context.ChainId();
                IEnumerableDataSourceFactory data = context.TriggerData();

                ExecuteInternal(repo, triggerId, data);
            }
            catch (Exception e)
            {
                // The wrapper hands the original exception to Quartz listeners such as
                // LoggingJobListener as the inner exception.
                throw new JobExecutionException(e);
            }
            return Task.CompletedTask;
        }

        private void ExecuteInternal(IProcessingRepository repo, Guid triggerId, IEnumerableDataSourceFactory data)
        {
            ITriggerInstance trigger = repo.Single<ITriggerInstance>(triggerId);

            if (!trigger.Enabled)
            {
                Log.DebugFormat("Execution of Trigger {0} ({1}) skipped [disabled]", trigger.Name, trigger.Id);
                return;
            }

            ExecutionLog history = new ExecutionLog(trigger);
            trigger.AddExecutionLog(history);
            // Saved before any processor runs, so a run that starts but never finishes still
            // leaves a stored log.
            repo.Save(trigger);

            IProcessorInstance currentExecutionProcessor = null;
            try
            {
                // Every processor and parameter object is resolved before the first step runs. A
                // failure here leaves currentExecutionProcessor null, so no entry is marked.
                var processorTuples = trigger.Processors.Select(p => new
                        {
                            Instance = p,
                            Processor = p.Instance,
                            Parameters = p.ParameterObject
                        }
                    ).ToList();

                foreach (var processorTuple in processorTuples)
                {
                    currentExecutionProcessor = processorTuple.Instance;

                    Log.DebugFormat("Beginning Execution of Processor {0}",
                                    processorTuple.Processor.GetType().FullName);
                    // The first processor gets the trigger's data, and each later one gets the
                    // factory returned by the step before it.
                    data = processorTuple.Processor.Execute(processorTuple.Parameters, data);

                    history.MarkComplete(processorTuple.Instance);
                    trigger.UpdateLastExecutionLog(history);
                    repo.Save(trigger);
                }

                Log.DebugFormat("Trigger {0} Execution of Complete", trigger.Name);
                // Every step succeeded at this point, so CompleteDate is the last entry's end
                // time. With no processors it is null.
                trigger.LastCompletedDate = history.CompleteDate;
            }
            catch (Exception e)
            {
                if (currentExecutionProcessor != null)
                {
                    history.MarkError(currentExecutionProcessor, e);
                }

                throw;
            }
            finally
            {
                // Runs on both success and failure. A failed save is only logged, so it does not
                // replace the exception that is being rethrown.
                try
                {
                    trigger.UpdateLastExecutionLog(history);
                    repo.Save(trigger);
                }
                catch (Exception e)
                {
                    Log.Error("Unable to save execution history: " + Environment.NewLine +
                              JsonConvert.SerializeObject(history), e);
                }
            }
        }
    }
}
