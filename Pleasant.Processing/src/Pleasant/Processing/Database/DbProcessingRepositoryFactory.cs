/*
 * Builds processing repositories backed by the database. The scheduler, execution manager and
 * validator are held as delegates and invoked on each Create call. The resolver factory and
 * session factory are held directly, and each repository gets a new resolver scope and a new
 * session from them. The constructor rejects any null dependency, so Create can rely on all five.
 */
namespace Pleasant.Processing.Database
{
	using System;

	public class DbProcessingRepositoryFactory : IProcessingRepositoryFactory
	{
		public DbProcessingRepositoryFactory(
			Func<IProcessingScheduler> processingScheduler,
			Func<IProcessingExecutionManager> executionManager,
			Func<IAutomatedTaskValidator> validator,
			IProcessingResolverFactory resolverFactory,
			IProcessingModelSessionFactory sessionFactory)
		{
			this.Scheduler = processingScheduler ?? throw new ArgumentNullException(nameof(processingScheduler));
			this.ExecutionManager = executionManager ?? throw new ArgumentNullException(nameof(executionManager));
			this.Validator = validator ?? throw new ArgumentNullException(nameof(validator));
			this.ResolverFactory = resolverFactory ?? throw new ArgumentNullException(nameof(resolverFactory));
			this.SessionFactory = sessionFactory ?? throw new ArgumentNullException(nameof(sessionFactory));
		}

		private Func<IProcessingScheduler> Scheduler { get; }

		private Func<IAutomatedTaskValidator> Validator { get; }

		private Func<IProcessingExecutionManager> ExecutionManager { get; }

		private IProcessingResolverFactory ResolverFactory { get; }

		private IProcessingModelSessionFactory SessionFactory { get; }

		/// <summary>
		/// Each call opens a new resolver scope and session and passes them to the repository; this
		/// factory keeps no reference to either.
		/// </summary>
		public Tasks.IProcessingRepository Create()
		{
			return new DbProcessingRepository(
				this.Scheduler.Invoke(),
				this.ExecutionManager.Invoke(),
				this.Validator.Invoke(),
				this.ResolverFactory.BeginScope(),
				this.SessionFactory.CreateSession());
		}
	}
}
