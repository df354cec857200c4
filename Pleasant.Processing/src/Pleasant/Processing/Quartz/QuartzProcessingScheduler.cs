/*
 * Runs automated tasks on a Quartz scheduler. Initialize builds and starts the scheduler from
 * configuration, adds the global listeners and, when allowed, schedules a repository monitor that
 * calls Activate and Deactivate. Activate gives each task a durable job keyed by its id, plus a
 * cron trigger under the same key when the task is enabled and not in Triggered mode.
 * RegisteredTasks caches what was last applied for each task. Run fires a registered task's job at
 * once with its own data, and Shutdown clears all scheduling data and the cache so Initialize can
 * be called again.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Pleasant.Logging;
using Pleasant.Processing.Model;
using Pleasant.Extensions;
using Quartz;
using Quartz.Impl;
using Quartz.Impl.Matchers;

namespace Pleasant.Processing.Quartz
{
    public class QuartzProcessingScheduler : IProcessingScheduler
    {
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Null before Initialize and after Shutdown; Activate and Deactivate dereference it
        /// without a check.
        /// </summary>
        private IScheduler Scheduler { get; set; }
        private IProcessingRepositoryFactory RepositoryFactory { get; }
        private IProcessingExecutionManager ExecutionManager { get; }
        private QuartzProcessingSchedulerConfiguration Configuration { get; }

        /// <summary>
        /// Keyed by task id; holds the name, trigger mode with cron expression, and enabled flag last applied, so
        /// Activate can skip tasks whose schedule is unchanged.
        /// </summary>
        private IDictionary<Guid, Tuple<string, string, bool>> RegisteredTasks { get; } = new Dictionary<Guid, Tuple<string, string, bool>>();

        public QuartzProcessingScheduler(IProcessingRepositoryFactory repositoryFactory, IProcessingExecutionManager executionManager, QuartzProcessingSchedulerConfiguration configuration)
        {
            RepositoryFactory = repositoryFactory ?? throw new ArgumentNullException(nameof(repositoryFactory));
            ExecutionManager = executionManager ?? throw new ArgumentNullException(nameof(executionManager));
            Configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        }

		/// <summary>
		/// Also false once the scheduler has stopped, so Register and Unregister then do nothing.
		/// </summary>
		public bool Initialized => Scheduler != null && Scheduler.IsStarted;

		public void Initialize()
		{
			// A second Initialize without a Shutdown in between throws; Shutdown resets Scheduler
			// to null, which allows a restart.
			if (Scheduler != null)
				throw new InvalidOperationException("Processing Engine already started!");

			Log.Debug("Processing Engine starting up.");

			NameValueCollection quartzConfig = Configuration.QuartzSchedulerProperties;
			// This writes into the configuration's own collection; with a single thread, jobs run
			// one at a time when the manager cannot lock.
			if (!ExecutionManager.SupportsLocking)
			{
				quartzConfig["quartz.threadPool.threadCount"] = "1";
			}
			var factory = new StdSchedulerFactory(quartzConfig);
			Scheduler = factory.GetScheduler().GetAwaiter().GetResult();
			Scheduler.Start().GetAwaiter().GetResult();

			// Listeners are attached after Start and apply to all jobs and triggers.
			Configuration.JobListeners.ForEach(AddGlobalListener);
			Configuration.TriggerListeners.ForEach(AddGlobalListener);

			// The monitor runs only with a non-blank, valid cron string and locking support;
			// otherwise only Register and Unregister change schedules.
			if (!string.IsNullOrWhiteSpace(Configuration.DbMonitorCronString) && 
				CronExpression.IsValidExpression(Configuration.DbMonitorCronString) && 
				ExecutionManager.SupportsLocking)
			{
				// The id callback copies the keys with ToList, so the monitor gets a snapshot
				// taken when it asks.
				QuartzProcessingRepositoryMonitor.Schedule(Scheduler, Configuration.DbMonitorCronString, RepositoryFactory,
					Activate,
					Deactivate,
					() => RegisteredTasks.Keys.ToList());
			} 
		}

		public void Shutdown(bool waitForTasks = true)
		{
			Log.Debug("Processing Engine shutting down.");
			// Clear deletes all jobs and triggers before shutdown, so none remain in the job store
			// for the next start.
			Scheduler?.Clear().GetAwaiter().GetResult();
			Scheduler?.Shutdown(waitForTasks).GetAwaiter().GetResult();

			// Emptying the cache makes a later Initialize and Register apply every task again
			// instead of skipping it as unchanged.
			RegisteredTasks.Clear();
			Scheduler = null;
		}

		/// <summary>
		/// A task with an empty id is rejected; before Initialize the call does nothing and the
		/// task is not recorded.
		/// </summary>
		public void Register(IAutomatedTask task)
		{
			if (task.Id == Guid.Empty)
				throw new InvalidOperationException("Task must be saved using IProcessingRepository.");

			if (Initialized)
				Activate(task);
		}

		public void Unregister(Guid taskId)
		{
			if (Initialized)
				Deactivate(taskId);
		}

		/// <summary>
		/// Ignores ids not in RegisteredTasks; the job exists for any activated task, including
		/// disabled and Triggered ones, so they can still be run here.
		/// </summary>
		public void Run(Guid taskId, IEnumerableDataSourceFactory data)
		{
			if (!RegisteredTasks.ContainsKey(taskId))
				return;
			var taskInfo = RegisteredTasks[taskId];

			var jobKey = GetJobKey(taskId);
			Scheduler?.TriggerJob(jobKey, 
                                    taskId.CreateJobDataMap(taskInfo.Item1, data)
                                        .AddExecutionManager(ExecutionManager)).GetAwaiter().GetResult();
		}

		/// <summary>
		/// Null when there is no scheduler or no trigger, which is the case for disabled and
		/// Triggered tasks; Quartz's UTC time is converted to local time.
		/// </summary>
		public DateTimeOffset? NextScheduledExecution(Guid taskId)
		{
			var offset = Scheduler?.GetTrigger(GetTriggerKey(taskId)).GetAwaiter().GetResult()
				?.GetNextFireTimeUtc();
			return offset.HasValue ? TimeZoneInfo.ConvertTime(offset.Value, TimeZoneInfo.Local) : (DateTimeOffset?)null;
		}

		private void Activate(IAutomatedTask task)
        {
            // The cron text is joined after the trigger mode text with "|"; a Triggered task with
            // a null cron gives "Triggered|".
            var taskInfo = new Tuple<string, string, bool>(task.Name, task.TriggerMode + "|" + task.CronExpression, task.Enabled);
            // Comparison is by value over name, trigger mode with cron, and enabled, so a repeated monitor pass with
            // no changes does nothing.
            if (RegisteredTasks.GetOrDefault(task.Id)?.Equals(taskInfo) == true)
                return;

            // The cache is updated before the Quartz calls, so if one of them throws, a later
            // identical pass treats the task as already applied.
            RegisteredTasks[task.Id] = taskInfo;

			JobKey jobKey = GetJobKey(task.Id);
			IJobDetail job = Scheduler.GetJobDetail(jobKey).GetAwaiter().GetResult();

			// Created only when missing; StoreDurably keeps the job without triggers, and
			// RequestRecovery has Quartz re-run it if the scheduler stops abruptly mid-run.
			if (job == null)
			{
				Log.DebugFormat("Registering Quartz Job for automation task: {0} ({1} processors)", task.Name, task.Actions.Count());
				job = JobBuilder.Create<QuartzProcessorJob>()
					.WithIdentity(jobKey)
					.WithDescription(task.Name)
					.RequestRecovery(true)
					.StoreDurably(true)
					.Build();

				Scheduler.AddJob(job, replace: true).GetAwaiter().GetResult();
			}

			TriggerKey triggerKey = GetTriggerKey(task.Id);
			// A null key only arises for an empty id, which Register already rejects.
			if (triggerKey == null) return;
			// The trigger is removed but the job is kept, so Run still works for this task.
			if (!task.Enabled || task.TriggerMode == AutomatedTaskTriggerMode.Triggered)
			{
				Scheduler.UnscheduleJob(triggerKey).GetAwaiter().GetResult();
				Log.DebugFormat("Quartz Job not scheduled: {0} ({1})", task.Name,
					task.Enabled ? task.TriggerMode.ToString() : "Disabled");
				return;
			}
				

			// CronSchedule throws for an invalid cron expression; fire-and-proceed runs a missed
			// firing once and then resumes the schedule.
			global::Quartz.ITrigger trigger = TriggerBuilder.Create()
				.WithIdentity(triggerKey)
				.ForJob(job)
				.WithSchedule(CronScheduleBuilder.CronSchedule(task.CronExpression)
					.WithMisfireHandlingInstructionFireAndProceed())
				.StartNow()
				.UsingJobData(QuartzExtensions.CreateJobDataMap(task.Id, task.Name, null)
					.AddExecutionManager(ExecutionManager))
				.Build();

			// replace: true overwrites an existing trigger with the same key, so edits to the cron
			// expression take effect.
			Scheduler.ScheduleJob(job, trigger.ToEnumerable().ToList(), replace: true).GetAwaiter().GetResult();

			Log.DebugFormat("Updating Quartz Schedule for trigger: {0} ({1}) [{2}]", task.Name, task.CronExpression, NextScheduledExecution(task.Id));
		}

		private void Deactivate(Guid triggerId)
		{
			// The job is deleted even for an id not in the cache; the cache entry is then removed
			// and logged only if one exists.
			Scheduler.DeleteJob(GetJobKey(triggerId)).GetAwaiter().GetResult();
			if (!RegisteredTasks.ContainsKey(triggerId)) return;
			var taskInfo = RegisteredTasks[triggerId];
			RegisteredTasks.Remove(triggerId);
			Log.DebugFormat("Task unregistered: {0}", taskInfo.Item1);
		}

		private void AddGlobalListener(ITriggerListener listener)
		{
			Scheduler.ListenerManager.AddTriggerListener(listener, EverythingMatcher<TriggerKey>.AllTriggers());
		}

		private void AddGlobalListener(IJobListener listener)
		{
			Scheduler.ListenerManager.AddJobListener(listener, EverythingMatcher<JobKey>.AllJobs());
		}

		/// <summary>
		/// Job and trigger share the id string as their name, in Quartz's default group; an empty
		/// id gives null.
		/// </summary>
		private static JobKey GetJobKey(Guid id)
		{
			if (id == Guid.Empty)
				return null;
			return new JobKey(id.ToString());
		}

		private static TriggerKey GetTriggerKey(Guid id)
		{
			if (id == Guid.Empty)
				return null;
			return new TriggerKey(id.ToString());
		}
    }
}
