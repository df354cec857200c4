/*
 * Runs stored tasks, using database row locks to keep the same task from running in parallel. Each
 * task owns lock rows. A run holds a no-wait upgrade lock on one of them through an open reader
 * session, and that session is the lock handle passed into the execution context.
 * CreateExecutionContext takes the lock, trims old execution logs, adds a new log, resolves a
 * processor for each action, and returns a context whose log callback writes to the new log row.
 * When the database type is SQLite or cannot be found, locking is turned off.
 */
namespace Pleasant.Processing.Database
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Model;
	using NHibernate;
	using MelveTec;
	using Pleasant.Extensions;
	using Pleasant.Logging;

	public class DbProcessingExecutionManager : IProcessingExecutionManager
	{
		private static readonly ILog Log = LogManager.GetCurrentClassLogger();

		public DbProcessingExecutionManager(
			IProcessingModelSessionFactory sessionFactory,
			IProcessingResolverFactory resolverFactory,
			IDatabaseEngineRegistry engineRegistry)
		{
			this.SessionFactory = sessionFactory ?? throw new ArgumentNullException(nameof(sessionFactory));
			this.ResolverFactory = resolverFactory ?? throw new ArgumentNullException(nameof(resolverFactory));

			// Any null along this chain leaves dbType null, which turns locking off.
			var dbType = engineRegistry?.GetEngineFor<ITaskConfiguration>()?.CreateDatabase()?.DatabaseType;
			if (dbType == null)
			{
				Log.Warn("Unable to detect DB type. Locking support is disabled.");
			}

			this.SupportsLocking = (dbType != null) && (dbType != "SQLite");
		}

		public bool SupportsLocking { get; }

		private IProcessingModelSessionFactory SessionFactory { get; }

		private IProcessingResolverFactory ResolverFactory { get; }

		/// <summary>
		/// Tries to lock every lock row of the task without waiting. Any exception is taken to mean
		/// another holder exists, so the task is reported as executing. Without locking support it
		/// always returns false.
		/// </summary>
		public bool IsExecuting(Guid taskId)
		{
			if (!this.SupportsLocking)
			{
				return false;
			}

			try
			{
				using (var session = this.SessionFactory.CreateReader())
				{
					var query = session.HqlQuery("FROM TaskExecutionLock l WHERE l.Id IN (SELECT x.Id FROM TaskExecutionLock x WHERE l.Task.Id = ?)", HqlMode.Binary, taskId);

					// Verify that all locks associated with this execution are unlocked.
					query.SetLockMode("l", LockMode.UpgradeNoWait);
					var locks = query.List<ITaskExecutionLock>();

					Log.DebugFormat("All locks free: {0} | {1}", taskId, locks.Select(x => x.Id.ToString()).StringJoin(", "));
				}

				return false;
			}
			catch
			{
				// Any failure is read this way, not only a lock conflict.
				Log.DebugFormat("Task {0} is executing", taskId);
			}

			return true;
		}

		public IAutomatedTaskExecutionContext CreateExecutionContext(Guid taskId)
		{
			// Both handles are declared outside the try so the catch can release them if a later
			// step fails. On success, ownership passes to the returned context through
			// CompositeLock.
			IDisposable lockHandle = null;
			IProcessingResolver resolver = null;

			try
			{
				using (var session = this.SessionFactory.CreateWriter())
				{
					var dbConfig = session.SingleOrDefaultTaskConfiguration(taskId);
					if (dbConfig == null)
					{
						throw new InvalidOperationException($"Task not found: {taskId}");
					}

					// Acquire a lock row
					lockHandle = this.AcquireLock(taskId, dbConfig.Name, dbConfig.TriggerMode);

					// Clean up old logs and save current log.
					var lockCount = session.TaskExecutionLocks.Count(x => x.Task == dbConfig);
					// Keeps at least as many logs as there are lock rows, and never fewer than
					// five. For example, 3 lock rows keep the 4 newest old logs plus the new one;
					// 8 lock rows keep 7 plus the new one.
					var queryCount = Math.Max(5, lockCount);
					var oldLogs = dbConfig.ExecutionLogs.OrderByDescending(x => x.StartDate).Take(queryCount - 1).ToList();
					// Rebuilding the collection from the kept list removes every older log from
					// it.
					dbConfig.ExecutionLogs.Clear();
					dbConfig.ExecutionLogs.AddRange(oldLogs);

					var executionLog = session.NewTaskExecutionLog();
					executionLog.StartDate = DateTimeOffset.Now;
					// Inserted at the front so the newest log comes first, ahead of the kept logs
					// in descending start order.
					dbConfig.ExecutionLogs.Insert(0, executionLog);
					// Committed here, so the new log row stays saved even if the configuration
					// check below throws.
					session.FlushAndCommit();

					// Setup extension resolver.
					resolver = this.ResolverFactory.BeginScope();

					// Build task actions.
					var actions = dbConfig.Actions
						.Select(DbModelHelpers.BuildConfig)
						.Select(x => new AutomatedTaskExecutionAction(resolver.GetProcessor(x.ProcessorType), x.Parameters))
						.ToList();

					// An action is rejected when its processor cannot be resolved or when the
					// runtime type of its parameters differs from the processor's ParameterType. A
					// processor with no parameter type passes only when the parameters are null.
					if (actions.Any(x => (x.Processor == null) || (x.Processor.ParameterType != x.Parameters?.GetType())))
					{
						throw new InvalidOperationException($"Task '{dbConfig.Name}' <{taskId}> is not correctly configured.");
					}

					// CompositeLock bundles the lock handle, which is null when locking is off,
					// with the resolver scope so both are disposed together.
					return new AutomatedTaskExecutionContext(
						new CompositeLock(lockHandle, resolver),
						dbConfig.Name,
						dbConfig.Enabled,
						actions,
						log => DbModelHelpers.UpdateLog(this.SessionFactory, executionLog.Id, log));
				}
			}
			catch
			{
				// The resolver is released before the lock, and the exception is rethrown
				// unchanged.
				resolver?.Dispose();
				lockHandle?.Dispose();
				throw;
			}
		}

		/// <summary>
		/// Returns an open reader session that holds a row lock, or null when locking is
		/// unsupported. Existing rows are tried oldest first. A Triggered task throws
		/// ProcessingExecutionLockedException after the first busy row. Other modes try every row
		/// and then create new rows until one can be locked.
		/// </summary>
		private IDisposable AcquireLock(Guid taskId, string name, AutomatedTaskTriggerMode triggerMode)
		{
			if (!this.SupportsLocking)
			{
				return null;
			}

			Log.DebugFormat("Acquiring lock for: {0}", taskId);

			// Get all lock rows, ordered by when they were created, ascending.
			IList<Guid> rows;
			using (var reader = this.SessionFactory.CreateReader())
			{
				rows = reader.TaskExecutionLocks
					.Where(x => x.Task.Id == taskId)
					.OrderBy(x => x.RecordCreatedAt)
					.Select(x => x.Id)
					.ToList();

				// A task with no lock rows is treated as an error; no row is created for it here.
				if (!rows.Any())
				{
					throw new InvalidOperationException($"Task '{name}' <{taskId}> does not have any lock rows saved.");
				}
			}

			foreach (var id in rows)
			{
				var result = this.AttemptToLockRow(id);
				if (result != null)
				{
					Log.DebugFormat("Lock Acquired On: {0} | {1}", taskId, id);
					return result;
				}

				if (triggerMode == AutomatedTaskTriggerMode.Triggered)
				{
					throw new ProcessingExecutionLockedException(taskId, name);
				}
			}

			// Get a new lock row
			Guid rowId;
			IDisposable lockHandle;
			// A new row can still fail to lock, so each pass adds another lock row. Each added row
			// also raises the number of logs that CreateExecutionContext keeps.
			do
			{
				Log.DebugFormat("Generating new lock row for: {0}", taskId);

				using (var session = this.SessionFactory.CreateWriter())
				{
					var lockRow = session.NewTaskExecutionLock();
					lockRow.Task = session.TaskConfigurationProxy(taskId);
					session.Save(lockRow);
					session.FlushAndCommit();

					rowId = lockRow.Id;
				}

				lockHandle = this.AttemptToLockRow(rowId);
			}
			while (lockHandle == null);

			Log.DebugFormat("Lock Acquired On: {0} | {1}", taskId, rowId);

			return lockHandle;
		}

		/// <summary>
		/// Locks one row without waiting in a new reader session and returns that session as the
		/// handle, so the lock lasts until the caller disposes it. Any exception disposes the
		/// session and gives null.
		/// </summary>
		private IDisposable AttemptToLockRow(Guid lockRowId)
		{
			IProcessingModelReader reader = null;
			try
			{
				reader = this.SessionFactory.CreateReader();
				var query = reader.HqlQuery("FROM TaskExecutionLock l WHERE l.Id = ?", HqlMode.Binary, lockRowId);
				query.SetLockMode("l", LockMode.UpgradeNoWait);
				query.UniqueResult<ITaskExecutionLock>();
				return reader;
			}
			catch
			{
				reader?.Dispose();
			}

			return null;
		}

		/// <summary>
		/// Disposes each given item in array order and skips nulls. Locking on the array keeps
		/// concurrent Dispose calls from running at the same time.
		/// </summary>
		private class CompositeLock : IDisposable
		{
			public CompositeLock(params IDisposable[] disposables)
			{
				this.Disposables = disposables;
			}

			private IEnumerable<IDisposable> Disposables { get; }

			public void Dispose()
			{
				lock (this.Disposables)
				{
					foreach (var disposable in this.Disposables)
					{
						disposable?.Dispose();
					}
				}
			}
		}
	}
}
