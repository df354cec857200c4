/*
 * Quartz job that regularly brings the registered processing tasks in line with the repository.
 * Schedule stores the job durably and attaches a cron trigger. The trigger's job data carries the
 * repository factory, the activation and deactivation callbacks, and a function that returns the
 * ids of registered tasks. Each run takes that id set, activates every stored task without
 * validation errors and deactivates those with errors, removing each id it sees. Ids left over
 * belong to tasks no longer in the repository and are deactivated too.
 */
using System;
using System.Linq;
using Pleasant.Extensions;
using Pleasant.Logging;
using Pleasant.Processing.Model;
using System.Threading.Tasks;
using Quartz;

namespace Pleasant.Processing.Quartz
{
    /// <summary>
    /// DisallowConcurrentExecution keeps a slow run from overlapping the next cron firing.
    /// </summary>
    [DisallowConcurrentExecution]
    class QuartzProcessingRepositoryMonitor : IJob
    {
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        private const String RepositoryFactoryKey = "RepositoryFactory";
        private const String ActivationActionKey = "EngineActivationAction";
        private const String ActiveTriggersKey = "EngineActiveTriggers";
        private const String DeactivationActionKey = "EngineDeactivationAction";

        public Task Execute(IJobExecutionContext context)
        {
            try
            {
                Log.Debug("Executing DB monitor update.");

                var repositoryFactory = (IProcessingRepositoryFactory)context.MergedJobDataMap.Get(RepositoryFactoryKey);
                // The id collection is fetched fresh on each run and then changed in the loop
                // below.
                var keys = ((Func<System.Collections.Generic.ICollection<Guid>>)context.MergedJobDataMap.Get(ActiveTriggersKey))();
                var activate = (Action<IAutomatedTask>)context.MergedJobDataMap.Get(ActivationActionKey);
                var deactivate = (Action<Guid>)context.MergedJobDataMap.Get(DeactivationActionKey);

                using (var repo = repositoryFactory.Create())
                {
                    foreach (var task in repo.Tasks())
                    {
                        // Example: registered {A,B,C} against stored {A,B} leaves {C}, which the
                        // final loop deactivates.
                        keys.Remove(task.Id);
                        if (task.ValidationErrors.Any())
                            deactivate(task.Id);
                        else
                            activate(task);
                    }
                }

                // Deregister tasks that were deleted.
                foreach (var key in keys)
                    deactivate(key);
            }
            catch (Exception ex)
            {
                // Wrapping the error hands it to Quartz, which passes it on to listeners such as
                // LoggingJobListener.
                throw new JobExecutionException(ex);
            }
            return Task.CompletedTask;
        }

        public static void Schedule(IScheduler scheduler, String cronString, IProcessingRepositoryFactory repositoryFactory, Action<IAutomatedTask> activate, Action<Guid> deactivate, Func<System.Collections.Generic.ICollection<Guid>> getRegisteredKeys)
        {
            var jobKey = new JobKey("Pleasant.Processing.DbMonitor");
            var job = JobBuilder.Create<QuartzProcessingRepositoryMonitor>()
                .WithIdentity(jobKey)
                .RequestRecovery()
                .StoreDurably()
                .Build();
            // replace: true overwrites any existing job with this key, so adding the job again
            // does not fail.
            scheduler.AddJob(job, replace: true).GetAwaiter().GetResult();

            var jobData = new JobDataMap();
            jobData.Put(RepositoryFactoryKey, repositoryFactory);
            jobData.Put(ActivationActionKey, activate);
            jobData.Put(DeactivationActionKey, deactivate);
            jobData.Put(ActiveTriggersKey, getRegisteredKeys);

            var triggerKey = new TriggerKey("Pleasant.Processing.DbMonitor.Cron");
            var trigger = TriggerBuilder.Create()
                .WithIdentity(triggerKey)
                .ForJob(job)
                .WithSchedule(CronScheduleBuilder.CronSchedule(cronString).WithMisfireHandlingInstructionFireAndProceed())
                .StartNow()
                .UsingJobData(jobData)
                .Build();
            scheduler.ScheduleJob(trigger).GetAwaiter().GetResult();
        }
    }
}
