/*
 * Stores, loads, validates and deletes automated task configurations, and keeps the scheduler in
 * step with what is committed. Each public method opens its own reader or writer from the session
 * and disposes it before returning, so results are turned into lists inside that scope. Every
 * method that validates first builds dictionaries of the resolver's triggers and processors, keyed
 * by runtime type, and passes them to ValidateInternal. Save validates before writing and
 * registers with the scheduler only after the commit. Delete unregisters from the scheduler before
 * removing the row.
 */
using NHibernate.Linq;
using Pleasant.Extensions;
using Pleasant.Processing.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pleasant.Processing.Database
{
    public class DbProcessingRepository : Tasks.IProcessingRepository
    {
        /// <summary>
        /// Every dependency is required and a null one throws ArgumentNullException, so no member
        /// needs to check for null later.
        /// </summary>
        public DbProcessingRepository(IProcessingScheduler scheduler, IProcessingExecutionManager executionManager, IAutomatedTaskValidator validator,
            IProcessingResolver resolver, IProcessingModelSession session)
        {
            Scheduler = scheduler ?? throw new ArgumentNullException(nameof(scheduler));
            ExecutionManager = executionManager ?? throw new ArgumentNullException(nameof(executionManager));
            Validator = validator ?? throw new ArgumentNullException(nameof(validator));
            Resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
            Session = session ?? throw new ArgumentNullException(nameof(session));
        }

        private IProcessingScheduler Scheduler { get; }
        private IProcessingExecutionManager ExecutionManager { get; }
        private IAutomatedTaskValidator Validator { get; }
        private IProcessingResolver Resolver { get; }
        private IProcessingModelSession Session { get; }

        /// <summary>
        /// Only the resolver and session are disposed here; the scheduler, execution manager and
        /// validator are not.
        /// </summary>
        public void Dispose()
        {
            Resolver.Dispose();
            Session.Dispose();
        }

        public IEnumerable<ITriggerDetail> Triggers()
        {
            // Triggers are sorted by name and copied to a list, so the result is already evaluated
            // when it is returned.
            return Resolver.AllTriggers().OrderBy(x => x.Name).Select(TriggerDetail.FromTrigger).ToList();
        }

        public IEnumerable<IAutomatedTaskSummary> Summaries()
        {
            using (IProcessingModelReader reader = Session.CreateReader())
            {
                // Keyed by runtime type, so ToDictionary throws ArgumentException if the resolver
                // returns two triggers or two processors of the same type.
                Dictionary<Type, ITrigger> triggers = Resolver.AllTriggers().ToDictionary(x => x.GetType(), x => x);
                Dictionary<Type, IProcessor> processors = Resolver.AllProcessors().ToDictionary(x => x.GetType(), x => x);
                List<ITaskConfiguration> configurations = reader.TaskConfigurations
                    .FetchMany(c => c.Actions)
                    .ToList();
                // The result of this query is thrown away. It runs so that the configurations
                // already loaded in this session get their ExecutionLogs filled in, which
                // BuildSummary reads later. Loading the logs in a second query means Actions and
                // ExecutionLogs are never joined together in one query.
                reader.TaskConfigurations
                    .FetchMany(c => c.ExecutionLogs)
                    .ToList();

                // The name check uses the configurations already in memory through AsQueryable, so
                // validating each task adds no database query.
                return configurations.Select(c =>
                {
                    IAutomatedTaskDetail task = ValidateInternal(DbModelHelpers.BuildConfig(c), configurations.AsQueryable(), triggers, processors);
                    return BuildSummary(c, task);
                })
                .ToList();
            }
        }

        public IEnumerable<IAutomatedTaskDetail> Tasks()
        {
            using (IProcessingModelReader reader = Session.CreateReader())
            {
                Dictionary<Type, ITrigger> triggers = Resolver.AllTriggers().ToDictionary(x => x.GetType(), x => x);
                Dictionary<Type, IProcessor> processors = Resolver.AllProcessors().ToDictionary(x => x.GetType(), x => x);
                // Works like Summaries but skips loading the execution logs, since it builds no
                // summaries.
                List<ITaskConfiguration> configurations = reader.TaskConfigurations.FetchMany(c => c.Actions).ToList();
                return configurations.Select(DbModelHelpers.BuildConfig)
                    .Select(c => ValidateInternal(c, configurations.AsQueryable(), triggers, processors))
                    .ToList();
            }
        }

        public IAutomatedTaskDetail Get(Guid taskId)
        {
            using (IProcessingModelReader reader = Session.CreateReader())
            {
                ITaskConfiguration config = reader.SingleOrDefaultTaskConfiguration(taskId);
                if (config == null)
                {
                    // An unknown id returns null here, while Delete throws for the same case.
                    return null;
                }
                IAutomatedTask iTask = DbModelHelpers.BuildConfig(config);
                Dictionary<Type, ITrigger> triggers = Resolver.AllTriggers().ToDictionary(x => x.GetType(), x => x);
                Dictionary<Type, IProcessor> processors = Resolver.AllProcessors().ToDictionary(x => x.GetType(), x => x);
                // The name check runs against the database query, so it sees every stored task,
                // not only the one that was loaded.
                return ValidateInternal(iTask, reader.TaskConfigurations, triggers, processors);
            }
        }

        public IEnumerable<Model.IExecutionLog> RecentLogs(Guid taskId)
        {
            using (IProcessingModelReader reader = Session.CreateReader())
            {
                // Returns every log for the task, newest first, copied to a list before the reader
                // is disposed.
                return reader.TaskExecutionLogs.Where(x => x.Task.Id == taskId)
                .OrderByDescending(x => x.StartDate).Select(DbExecutionLog.FromModel).ToList();
            }
        }

        /// <summary>
        /// Only checks the task; nothing is written, so calling it has no side effects on the
        /// store.
        /// </summary>
        public IAutomatedTaskDetail Validate(IAutomatedTask config)
        {
            using (IProcessingModelReader reader = Session.CreateReader())
            {
                Dictionary<Type, ITrigger> triggers = Resolver.AllTriggers().ToDictionary(x => x.GetType(), x => x);
                Dictionary<Type, IProcessor> processors = Resolver.AllProcessors().ToDictionary(x => x.GetType(), x => x);
                return ValidateInternal(config, reader.TaskConfigurations, triggers, processors);
            }
        }

        public void Save(IAutomatedTask task)
        {
            using (IProcessingModelWriter writer = Session.CreateWriter())
            {
                Dictionary<Type, ITrigger> triggers = Resolver.AllTriggers().ToDictionary(x => x.GetType(), x => x);
                Dictionary<Type, IProcessor> processors = Resolver.AllProcessors().ToDictionary(x => x.GetType(), x => x);
                // Validating through the writer's query means the duplicate-name check runs in the
                // same transaction as the save that follows.
                AutomatedTaskDetail validation = ValidateInternal(task, writer.TaskConfigurations, triggers, processors);
                if (validation.ValidationErrors.Any())
                {
                    throw new AutomatedTaskValidationException(validation);
                }
                bool existingButNotFound = false;
                ITaskConfiguration config = null;
                // Guid.Empty means a new task. A non-empty id that matches no row sets
                // existingButNotFound, and the new row is later inserted with the caller's id.
                if (task.Id != Guid.Empty)
                {
                    config = writer.SingleOrDefaultTaskConfiguration(task.Id);
                    existingButNotFound = (config == null);
                }
                config = config ?? writer.NewTaskConfiguration();
                SaveConfig(writer, config, task);
                // Only a newly created configuration has an empty Id here. For example, if task.Id
                // is X and no row has X, Create(config, X) inserts it with id X, while an empty
                // task.Id goes through Save. Each new task also gets one execution lock row;
                // existing tasks skip this step.
                if (config.Id == Guid.Empty)
                {
                    if (existingButNotFound) // Inserting an existing Id
                    {
                        writer.Create(config, task.Id);
                    }
                    else
                    {
                        writer.Save(config);
                    }
                    ITaskExecutionLock locker = writer.NewTaskExecutionLock();
                    locker.Task = config;
                    writer.Save(locker);
                }
                // The commit happens first, so a failed commit never registers the task. The
                // scheduler gets the stored id, which may be newly assigned.
                writer.FlushAndCommit();
                validation.Id = config.Id;
                Scheduler.Register(validation);
            }
        }

        public void Delete(Guid taskId)
        {
            using (IProcessingModelWriter writer = Session.CreateWriter())
            {
                ITaskConfiguration config = writer.SingleOrDefaultTaskConfiguration(taskId);
                if (config == null)
                {
                    throw new InvalidOperationException("Task not found.");
                }
                // A missing task or one that is currently executing throws before anything is
                // changed, and the scheduler is not touched in either case.
                if (ExecutionManager.IsExecuting(taskId))
                {
                    throw new InvalidOperationException("Cannot delete a task while it is being executed.");
                }
                Scheduler.Unregister(taskId);
                writer.Delete(config);
                writer.FlushAndCommit();
            }
        }

        private IAutomatedTaskSummary BuildSummary(ITaskConfiguration model, IAutomatedTaskDetail task)
        {
            bool isExecuting = ExecutionManager.IsExecuting(model.Id);
            // Relies on ExecutionLogs having been loaded by Summaries. lastExecution is null when
            // the task has never run.
            Model.IExecutionLog lastExecution = model.ExecutionLogs
                .OrderByDescending(x => x.StartDate)
                .Select(DbExecutionLog.FromModel)
                .FirstOrDefault();
            return AutomatedTaskSummary.Build(task, isExecuting, Scheduler.NextScheduledExecution(task.Id), lastExecution);
        }

        private static void SaveConfig(IProcessingModelWriter writer, ITaskConfiguration config, IAutomatedTask task)
        {
            // Name and cron expression are trimmed, and null values stay null. The trigger is
            // stored only as a type name, and that name is null when there is no trigger.
            config.Name = task.Name?.Trim();
            config.Enabled = task.Enabled;
            config.TriggerMode = task.TriggerMode;
            config.CronExpression = task.CronExpression?.Trim();
            config.TriggerTypeName = task.Trigger?.SimpleAssemblyQualifiedName();

            // The actions are cleared and rebuilt from the task on every save, in the task's
            // order, so earlier action rows are replaced rather than updated.
            config.Actions.Clear();
            config.Actions.AddRange(task.Actions.Select(x => SaveConfig(writer, x)));
        }

        private static ITaskActionConfiguration SaveConfig(IProcessingModelWriter writer, IAutomatedTaskAction taskAction)
        {
            ITaskActionConfiguration action = writer.NewTaskActionConfiguration();
            action.ProcessorTypeName = taskAction.Processor.SimpleAssemblyQualifiedName();
            // The parameter type name is stored next to its JSON so the two can be read back
            // together. Both are null when Parameters is null.
            action.ProcessorParameterTypeName = taskAction.Parameters?.GetType().SimpleAssemblyQualifiedName();
            action.ParametersSerialized = taskAction.Parameters == null ? null : Newtonsoft.Json.JsonConvert.SerializeObject(taskAction.Parameters);
            return action;
        }

        private AutomatedTaskDetail ValidateInternal(IAutomatedTask config, IQueryable<ITaskConfiguration> taskQuery
            , IDictionary<Type, ITrigger> triggers, IDictionary<Type, IProcessor> processors)
        {
            // These local functions turn a null type into a null result, and a type with no entry
            // into whatever GetOrDefault returns.
            ITrigger getTrigger(Type t) => t == null ? null : triggers.GetOrDefault(t);
            IProcessor getProcessor(Type t) => t == null ? null : processors.GetOrDefault(t);

            List<System.ComponentModel.DataAnnotations.ValidationResult> validationErrors = Validator.Validate(config, getTrigger, getProcessor).ToList();
            if (config.Name != null)
            {
                // The name check ignores case and skips the task's own Id. For example, saving
                // "Backup " when another task is named "backup" adds an error on Name, but
                // re-saving the same task does not.
                if (taskQuery.Any(c => c.Id != config.Id && c.Name.ToLowerInvariant() == config.Name.Trim().ToLowerInvariant()))
                {
                    validationErrors.Add(new System.ComponentModel.DataAnnotations.ValidationResult("Another task with the same name already exists.", nameof(IAutomatedTask.Name).ToEnumerable()));
                }
            }

            // Every known processor is offered as a candidate when working out the next actions.
            IEnumerable<IAutomatedTaskActionDetail> nextActions = Validator.NextActions(config, getTrigger, () => processors.Values);

            return AutomatedTaskDetail.BuildTask(config, getTrigger, getProcessor, nextActions, validationErrors);
        }
    }

}
