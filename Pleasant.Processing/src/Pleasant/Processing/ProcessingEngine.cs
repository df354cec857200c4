/*
 * Runs every stored task bound to a given trigger type. It reads tasks from a newly created
 * repository and keeps only enabled, error-free, triggered tasks whose Trigger equals the type. It
 * then registers each one on the scheduler and runs it with the supplied data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pleasant.Logging;
using Pleasant.Processing.Model;

namespace Pleasant.Processing
{
    public class ProcessingEngine : Tasks.IProcessingEngine
    {
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        private IProcessingScheduler Scheduler { get; }
        private IProcessingRepositoryFactory RepositoryFactory { get; }

        public ProcessingEngine(IProcessingScheduler scheduler, IProcessingRepositoryFactory repositoryFactory)
        {
            Scheduler = scheduler ?? throw new ArgumentNullException(nameof(scheduler));
            RepositoryFactory = repositoryFactory ?? throw new ArgumentNullException(nameof(repositoryFactory));
        }

        public void FireTrigger(Type triggerType, IEnumerableDataSourceFactory data)
        {
            if (triggerType == null)
                throw new ArgumentNullException("triggerType");

            // The scheduler must be initialized first, for example by
            // ProcessingInitializer.Initialize.
            if (!Scheduler.Initialized)
                throw new InvalidOperationException("Processing scheduler is not initialized.");

            IList<IAutomatedTaskDetail> tasks;
            // The task list is materialized inside the using block, so the loop below works after
            // the repository has been disposed.
            using (var repo = RepositoryFactory.Create())
            {
                tasks = repo.Tasks()
                    .Where(x => x.TriggerMode == AutomatedTaskTriggerMode.Triggered && ((IAutomatedTask)x).Trigger == triggerType)
                    .Where(x => x.Enabled && !x.ValidationErrors.Any())
                    .ToList();
            }

            Log.DebugFormat("Firing trigger: {0} [{1}]", triggerType.Name, data == null ? "no data" : "data provided");

            foreach (var task in tasks)
            {
                // For each task, Register comes before Run, so Run always receives an Id the
                // scheduler was just given.
                Scheduler.Register(task);
                Scheduler.Run(task.Id, data);
                Log.DebugFormat("Firing processor chain: {0} ({1}) [{2}]", task.Name, task.Actions.Count(), task.Id);
            }
        }
    }
}
