/*
 * Starts and stops the processing scheduler. Initialize does nothing if the scheduler is already
 * up. Otherwise, with one repository open, it runs the StartupConfiguration hook, initializes the
 * scheduler and registers every task that has no validation errors. Shutdown likewise does nothing
 * unless the scheduler is initialized.
 */
using System.Linq;
using Pleasant.Extensions;

namespace Pleasant.Processing
{
    public class ProcessingInitializer : IProcessingInitializer
    {
        private IProcessingRepositoryFactory RepositoryFactory { get; }
        private IProcessingScheduler Scheduler { get; }

        public ProcessingInitializer(IProcessingRepositoryFactory repositoryFactory, IProcessingScheduler scheduler)
        {
            RepositoryFactory = repositoryFactory;
            Scheduler = scheduler;
        }

        public void Initialize()
        {
            if (Scheduler.Initialized)
                return;

            using (var repo = RepositoryFactory.Create())
            {
                StartupConfiguration(repo);
                Scheduler.Initialize();

                repo.Tasks()
                    .Where(x => !x.ValidationErrors.Any())
                    .ForEach(Scheduler.Register);
            }
        }

        public void Shutdown()
        {
            if (!Scheduler.Initialized)
                return;

            Scheduler.Shutdown(ShutdownShouldWaitForTasks);
        }

        /// <summary>
        /// Override this to prepare the repository; it runs while the repository is open and before
        /// the scheduler starts.
        /// </summary>
        protected virtual void StartupConfiguration(Tasks.IProcessingRepository repository) { }

        /// <summary>
        /// Passed to Scheduler.Shutdown; false unless a subclass overrides it.
        /// </summary>
        protected virtual bool ShutdownShouldWaitForTasks { get { return false; } }
    }
}
