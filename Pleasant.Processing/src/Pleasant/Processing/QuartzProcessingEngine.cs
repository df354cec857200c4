/*
 * Runs processor chains on a Quartz scheduler. Each saved ITriggerInstance becomes a durable,
 * recoverable QuartzProcessorJob keyed by its Id, and scheduled triggers also get a cron Quartz
 * trigger under the same Id. Manual triggers are fired on demand by matching their stored
 * TriggerType string. Register and Unregister write to the repository first and touch Quartz only
 * while running, and Start reloads every saved trigger into a new scheduler. Members that use
 * Scheduler need Start first; Shutdown clears it so Start can run again.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using CommonServiceLocator;
using Obtics.Collections;
using Pleasant.Extensions;
using Pleasant.Logging;
using Pleasant.Processing.Triggers;
using Pleasant.Watchers;
using Quartz;
using Quartz.Impl;
using Quartz.Impl.Matchers;
using SelviTia.Support;

namespace Pleasant.Processing
{
    public class QuartzProcessingEngine : IProcessingEngine
    {
        #region Fields

        /// <summary>
        /// These listeners are attached in Start to all jobs and all triggers, through the
        /// EverythingMatcher overloads.
        /// </summary>
        private readonly IEnumerable<IJobListener>     _jobListeners;
        private readonly IEnumerable<ITriggerListener> _triggerListeners;

        #endregion
        #region Props

        /// <summary>
        /// Scheduler is null until Start and again after Shutdown; Running and the double-start
        /// check rely on that.
        /// </summary>
        protected IScheduler              Scheduler  { get; private set; }
        protected IProcessingRepository   Repository { get; private set; }

        #endregion

        #region Ctor

        public QuartzProcessingEngine(IEnumerable<IJobListener> jobListeners
                                    , IEnumerable<ITriggerListener> triggerListeners
                                    , IProcessingRepository repository)
        {
            if (jobListeners == null)
            {
                throw new ArgumentNullException("jobListeners");
            }

            if (triggerListeners == null)
            {
                throw new ArgumentNullException("triggerListeners");
            }

            if (repository == null)
            {
                throw new ArgumentNullException("repository");
            }

            _jobListeners     = jobListeners;
            _triggerListeners = triggerListeners;
            Repository        = repository;
        }

        #endregion
        #region Lifecycle

        public bool Running
        {
            // This is false both before Start and after Shutdown, since Shutdown sets Scheduler to
            // null.
            get { return Scheduler != null && Scheduler.IsStarted; }
        }

        public virtual void Start()
        {
            // Each engine has only one scheduler, so a second Start without a Shutdown in between
            // throws.
            if (Scheduler != null)
            {
                throw new Exception("Processing Engine already started!");
            }

            Log.Debug("Processing Engine starting up.");

            var factory = new StdSchedulerFactory(QuartzProperties);
            // GetAwaiter().GetResult() blocks on Quartz's asynchronous API throughout, which keeps
            // this engine's methods synchronous.
            Scheduler   = factory.GetScheduler().GetAwaiter().GetResult();

            Scheduler.Start().GetAwaiter().GetResult();

            // Saved triggers are activated on the started scheduler, and listeners are attached
            // only after all of them are activated.
            Repository.List<ITriggerInstance>().ForEach(Activate);

            _jobListeners    .ForEach(AddGlobalListener);
            _triggerListeners.ForEach(AddGlobalListener);
        }

        protected virtual NameValueCollection QuartzProperties
        {
            get
            {
                var properties = new NameValueCollection();

                // If the repository cannot handle concurrent transactions, Quartz gets a single
                // worker thread so jobs run one at a time; otherwise Quartz's default thread count
                // applies.
                if (!Repository.SupportsConcurrentTransactions)
                {
                    properties.Add("quartz.threadPool.threadCount", "1");
                }

                return properties;
            }
        }

        public virtual void Shutdown(bool waitForProcessors = true)
        {
            Log.Debug("Processing Engine shutting down.");

            if (Scheduler == null)
            {
                return;
            }

            // With waitForProcessors true the call blocks until running jobs finish; with false it
            // returns without waiting.
            Scheduler.Shutdown(waitForProcessors).GetAwaiter().GetResult();
            Scheduler = null;
        }

        #endregion
        #region Register

        public void Register(ITriggerInstance trigger)
        {
            // The trigger is saved whether or not the engine is running, so one registered while
            // stopped is picked up by the next Start.
            Repository.Save(trigger);

            if (Running)
            {
                Activate(trigger);
            }
        }

        protected virtual void Activate(ITriggerInstance trigger)
        {
            // Process (on a per-job basis)
            var jobKey    = GetJobKey(trigger);
            // An existing job is kept as it is and only its cron trigger is rebuilt below, so
            // re-activating an updated trigger refreshes its schedule.
            var jobDetail = Scheduler.GetJobDetail(jobKey).GetAwaiter().GetResult();

            if (jobDetail == null)
            {
                Log.DebugFormat("Registering Quartz Job for processor chain: {0} ({1} processors)", trigger.Name, trigger.Processors.Count);

                // The job is stored durably so it stays with no Quartz triggers, as manual ones
                // never have any. It also requests recovery so Quartz re-executes it if the
                // scheduler stops while it is running.
                jobDetail = JobBuilder.Create<QuartzProcessorJob>()
                                      .WithIdentity(jobKey)
                                      .WithDescription(trigger.Name)
                                      .RequestRecovery(true)
                                      .StoreDurably(true)
                                      .Build();

                Scheduler.AddJob(jobDetail, true).GetAwaiter().GetResult();
            }
            else
            {
                Log.DebugFormat("Updating Quartz Job for processor chain: {0} ({1} processors)", trigger.Name, trigger.Processors.Count);
            }

            // if it's a scheduled trigger, setup the cron schedule on quartz
            var triggerKey = GetTriggerKey(trigger);

            // The key is null for manual triggers, which are not IScheduledTrigger, and for an
            // empty Id; such triggers get only the job.
            if (triggerKey == null)
            {
                return;
            }

            // The old cron trigger is removed first, so disabling a trigger or changing its cron
            // expression takes effect when it is re-activated.
            Scheduler.UnscheduleJob(triggerKey).GetAwaiter().GetResult();

            if (!trigger.Enabled)
            {
                return;
            }


            // The cast holds because GetTriggerKey returned a key only for an IScheduledTrigger.
            var scheduledTrigger = (IScheduledTrigger)trigger;

            // Fire-and-proceed misfire handling runs a missed firing once as soon as possible and
            // then continues the cron schedule. The job data carries null trigger data together
            // with the repository.
            var quartzSchedule = TriggerBuilder.Create()
                                               .WithIdentity(triggerKey)
                                               .ForJob(jobDetail)
                                               .WithSchedule(CronScheduleBuilder.CronSchedule(scheduledTrigger.CronExpression)
                                                                                .WithMisfireHandlingInstructionFireAndProceed())
                                               .StartNow()
                                               .UsingJobData(trigger.CreateJobDataMap(null, Repository))
                                               .Build();


            Scheduler.ScheduleJob(quartzSchedule).GetAwaiter().GetResult();
            Log.DebugFormat("Updating Quartz Schedule for trigger: {0} ({1}) [{2}]", trigger.Name, scheduledTrigger.CronExpression, GetNextFireTime(scheduledTrigger.Id));
        }

        #endregion
        #region Unregister

        public void Unregister(ITriggerInstance trigger)
        {
            // The caller's object is left disabled once it has been deleted from the repository.
            trigger.Enabled = false;
            Repository.Delete(trigger);

            if (Running)
            {
                Deactivate(trigger);
            }
        }

        protected virtual void Deactivate(ITriggerInstance trigger)
        {
            // Deleting the job in Quartz also removes its cron trigger, so no separate unschedule
            // is needed.
            Scheduler.DeleteJob(GetJobKey(trigger)).GetAwaiter().GetResult();
            Log.DebugFormat("Processing chain unregistered: {0}", trigger.Name);
        }

        #endregion
        #region Access

        public IEnumerable<T> List<T>() where T : class, ITriggerInstance
        {
            return Repository.List<T>();
        }

        public T Single<T>(Guid id) where T : class, ITriggerInstance
        {
            return Repository.Single<T>(id);
        }

        #endregion

        public DateTimeOffset? GetNextFireTime(Guid triggerId)
        {
            // A trigger without a cron schedule, such as a manual one, has no Quartz trigger, so
            // the method returns null.
            var trigger = Scheduler.GetTrigger(GetTriggerKey(triggerId)).GetAwaiter().GetResult();

            if (trigger == null)
            {
                return null;
            }

            var nextFireTime = trigger.GetNextFireTimeUtc();

            if (!nextFireTime.HasValue)
            {
                return null;
            }

            // Quartz reports the time in UTC; this converts it to the machine's local time zone
            // while keeping the same instant.
            return TimeZoneInfo.ConvertTime(nextFireTime.Value, TimeZoneInfo.Local);
        }

        public DateTimeOffset? GetLastFireTime(Guid triggerId)
        {
            var trigger = Scheduler.GetTrigger(GetTriggerKey(triggerId)).GetAwaiter().GetResult();

            if (trigger == null)
            {
                return null;
            }

            var previousFireTime = trigger.GetPreviousFireTimeUtc();

            if (!previousFireTime.HasValue)
            {
                return null;
            }

            return TimeZoneInfo.ConvertTime(previousFireTime.Value, TimeZoneInfo.Local);
        }

        protected void AddGlobalListener(ITriggerListener listener)
        {
            // The listener is attached to every trigger in the scheduler, not only to those this
            // engine created.
            Scheduler.ListenerManager.AddTriggerListener(listener, EverythingMatcher<TriggerKey>.AllTriggers());
        }

        protected void AddGlobalListener(IJobListener listener)
        {
            Scheduler.ListenerManager.AddJobListener(listener, EverythingMatcher<JobKey>.AllJobs());
        }

        #region Trigger Helpers

        public void FireTrigger(Type triggerType, IEnumerableDataSourceFactory data)
        {
            if (triggerType == null)
            {
                throw new ArgumentNullException("triggerType");
            }

            EnsureSchedulerRunning();
            Log.DebugFormat("Firing trigger: {0} [{1}]", triggerType.Name, data == null ? "no data" : "data provided");

            // Every manual trigger whose stored type name equals the type's simple
            // assembly-qualified name is fired; if none match, nothing happens.
            var triggers = Repository.List<IManualTrigger>().Where(x => x.TriggerType == triggerType.SimpleAssemblyQualifiedName());

            foreach (var trigger in triggers)
            {
                Log.DebugFormat("Firing processor chain: {0} ({1}) [{2}]", trigger.Name, trigger.Processors.Count, trigger.Id);
                var jobKey = GetJobKey(trigger);
                // TriggerJob runs the durable job at once and passes this call's data and the
                // repository in the job data map.
                Scheduler.TriggerJob(jobKey, trigger.CreateJobDataMap(data, Repository)).GetAwaiter().GetResult();
            }
        }

        public void FireTrigger<TTrigger>(IEnumerableDataSourceFactory data) where TTrigger : ITrigger
        {
            FireTrigger(typeof(TTrigger), data);
        }

        /// <summary>
        /// This overload is constrained to Triggers.Trigger and fires with no data.
        /// </summary>
        public void FireTrigger<TTrigger>() where TTrigger : Triggers.Trigger
        {
            FireTrigger(typeof(TTrigger), null);
        }

        #endregion
        #region Helpers

        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        [SuppressMessage("ReSharper", "UseNullPropagation")]
        private static JobKey GetJobKey(ITriggerInstance trigger)
        {
            // Job keys are the trigger's Guid as a string, the same name GetTriggerKey uses, so a
            // chain's job and cron trigger share one name in Quartz.
            if (trigger != null && trigger.Id != Guid.Empty)
            {
                return JobKey.Create(trigger.Id.ToString());
            }

            return null;
        }

        [SuppressMessage("ReSharper", "UseNullPropagation")]
        private static TriggerKey GetTriggerKey(ITriggerInstance trigger)
        {
            var scheduled = trigger as IScheduledTrigger;

            if (scheduled != null)
            {
                return GetTriggerKey(trigger.Id);
            }

            return null;
        }

        [SuppressMessage("ReSharper", "UseNullPropagation")]
        private static TriggerKey GetTriggerKey(Guid id)
        {
            if (id == Guid.Empty)
            {
                return null;
            }

            return new TriggerKey(id.ToString());
        }
        
        private void EnsureSchedulerRunning()
        {
            // This throws both before the first Start and after Shutdown.
            if (!Running)
            {
                throw new Exception("Scheduler has been shut down");
            }
        }

        #endregion
    }
}
