using System;
using System.Data;
using System.Linq;
using MelveTec;
using Pleasant.DependencyInjection;
using Pleasant.Processing.Migration;
using Pleasant.Processing.Model;
using Pleasant.Processing.Quartz;
using Xunit;

namespace Pleasant.Processing.Tests
{
    /// <summary>Automated tasks: their validation, the move from trigger instances, and a run.</summary>
    public class TaskTests
    {
        /// <summary>
        /// An enabled task started by WordsTrigger, with its actions in the order given.
        /// </summary>
        private static AutomatedTask WordsTask(string name, params AutomatedTaskAction[] actions)
        {
            var task = new AutomatedTask { Name = name, Enabled = true, TriggerMode = AutomatedTaskTriggerMode.Triggered, TriggerType = typeof(WordsTrigger) };
            foreach (var action in actions)
                task.Actions.Add(action);
            return task;
        }

        [Fact]
        public void A_step_must_take_the_data_of_the_step_before_and_a_schedule_must_parse()
        {
            var validator = new AutomatedTaskValidator();
            // The validator resolves only this test's trigger and processors; any other type gives
            // null.
            Func<Type, ITrigger> triggers = t => t == typeof(WordsTrigger) ? new WordsTrigger() : null;
            Func<Type, IProcessor> processors = t => t == typeof(UpperCaseProcessor) ? new UpperCaseProcessor() : t == typeof(CollectProcessor) ? (IProcessor)new CollectProcessor() : null;
            var upper = new AutomatedTaskAction { ProcessorType = typeof(UpperCaseProcessor) };
            var collect = new AutomatedTaskAction { ProcessorType = typeof(CollectProcessor), Parameters = new Suffix() };

            Assert.Empty(validator.Validate(WordsTask("words", upper, collect), triggers, processors));
            // Collect yields nothing and upper-case needs strings, so upper-case cannot follow it.
            // Steps are counted from 1.
            Assert.Equal(new[] { "Upper case (step 3 of 3) cannot follow Collect." },
                validator.Validate(WordsTask("words", upper, collect, upper), triggers, processors).Select(x => x.ErrorMessage));
            // Collect takes a Suffix, so a step without parameters is an error.
            Assert.Equal(new[] { "Collect (step 1 of 1) is missing parameters." },
                validator.Validate(WordsTask("words", new AutomatedTaskAction { ProcessorType = typeof(CollectProcessor) }), triggers, processors).Select(x => x.ErrorMessage));

            // A blank name, a cron that does not parse, and a first step that cannot take a
            // schedule's input give one error each, in the order Name, CronExpression, Actions.
            var scheduled = WordsTask(" ", upper);
            scheduled.TriggerMode = AutomatedTaskTriggerMode.Scheduled;
            scheduled.CronExpression = "every night";
            var errors = validator.Validate(scheduled, triggers, processors).ToList();
            Assert.Equal(new[] { "Name", "CronExpression", "Actions" }, errors.Select(x => x.MemberNames.Single()));
            Assert.Equal("Upper case (step 1 of 1) cannot follow the scheduled trigger.", errors.Last().ErrorMessage);
        }

        [Fact]
        public void Trigger_instances_move_to_tasks_that_run_on_the_scheduler_with_their_history()
        {
            // Uses the shared TaskDatabase, because the repository reads that database after the
            // migration.
            var connection = ProcessingTestModule.TaskDatabase;
            using (ProcessingTestModule.Engine(connection, ProcessingModelHelper.GetModelInfo()))
            {
                var engine = Service.Get<IProcessingEngine>();
                engine.Start();
                try
                {
                    var chain = EngineTests.WordsChain("moved", "?");
                    engine.Register(chain);
                    var nightly = SelviTia.Support.EntityFactory.Create<IScheduledTrigger>();
                    nightly.Name = "nightly";
                    nightly.CronExpression = "0 30 4 * * ?";
                    // Collect accepts null input, so it is a valid first step after the schedule.
                    nightly.Processors.Add(SelviTia.Support.EntityFactory.Create<IProcessorInstance>());
                    nightly.Processors[0].ActualProcessorType = typeof(CollectProcessor);
                    nightly.Processors[0].ParameterObject = new Suffix { Text = "." };
                    engine.Register(nightly);
                    // Fires once so that the "moved" chain has a completed run to carry over.
                    engine.FireTrigger<WordsTrigger>(new SimpleEnumerableDataSourceFactory<string>("a"));
                    ProcessingTestModule.WaitFor(() => engine.Single<IManualTrigger>(chain.Id).LastCompletedDate != null);
                }
                finally
                {
                    engine.Shutdown(true);
                }
            }

            using (var db = MelveTec.Database.Create(connection))
            {
                // The migration turns trigger instances into tasks and drops the old
                // TriggerInstance table.
                new Version6Migrator().Execute(Service.Get<IProcessingResolverFactory>(), db);
                Assert.False(db.TableExists(new MetaTableName(null, "TriggerInstance")));
            }

            // Opens the same database again with the new model at structure version 2.
            using (ProcessingTestModule.Engine(connection, Database.ProcessingModelHelper.GetModelInfo(), 2))
            {
                Guid movedId;
                using (var repository = Service.Get<IProcessingRepositoryFactory>().Create())
                {
                    var tasks = repository.Tasks().ToList();
                    var moved = tasks.Single(x => x.Name == "moved");
                    Assert.Empty(moved.ValidationErrors);
                    Assert.Equal(typeof(WordsTrigger), ((IAutomatedTask)moved).Trigger);
                    Assert.Equal("?", ((Suffix)moved.Actions.Last().Parameters).Text);
                    var scheduled = tasks.Single(x => x.Name == "nightly");
                    Assert.Equal(AutomatedTaskTriggerMode.Scheduled, scheduled.TriggerMode);
                    Assert.Equal("0 30 4 * * ?", scheduled.CronExpression);
                    movedId = moved.Id;
                    // The run fired before the migration is now in the moved task's log.
                    Assert.False(repository.RecentLogs(movedId).Single().HasError);

                    // Names clash without regard to case: "Moved" collides with "moved".
                    var clash = Assert.Throws<AutomatedTaskValidationException>(() => repository.Save(WordsTask("Moved", new AutomatedTaskAction { ProcessorType = typeof(UpperCaseProcessor) })));
                    Assert.Equal("Another task with the same name already exists.", clash.Task.ValidationErrors.Single().ErrorMessage);
                }

                var processing = Service.Get<IProcessingInitializer>();
                // Starts the scheduler for the stored tasks; it is shut down in finally.
                processing.Initialize();
                try
                {
                    Assert.NotNull(Service.Get<IProcessingScheduler>().NextScheduledExecution(GetId("nightly")));
                    // The new engine reaches the moved task through its trigger type.
                    Service.Get<Tasks.IProcessingEngine>().FireTrigger(typeof(WordsTrigger), new SimpleEnumerableDataSourceFactory<string>("b"));
                    // Waits for a second log entry and for the newest one to complete.
                    ProcessingTestModule.WaitFor(() => RecentLogs(movedId).Count() == 2 && RecentLogs(movedId).First().CompleteDate != null);
                    // "b" is upper-cased and given the moved task's "?" suffix.
                    Assert.Contains("B?", CollectProcessor.Collected);
                }
                finally
                {
                    processing.Shutdown();
                }
            }
        }

        [Fact]
        public void A_trigger_without_steps_moves_to_a_task_with_its_run_not_completed()
        {
            // A database of its own, so the only row in the log table is this test's run.
            var connection = ProcessingTestModule.NewDatabase();
            using (ProcessingTestModule.Engine(connection, ProcessingModelHelper.GetModelInfo()))
            {
                var engine = Service.Get<IProcessingEngine>();
                engine.Start();
                var empty = SelviTia.Support.EntityFactory.Create<IManualTrigger>();
                try
                {
                    empty.Name = "empty";
                    empty.ActualTriggerType = typeof(WordsTrigger);
                    engine.Register(empty);
                    engine.FireTrigger<WordsTrigger>(new SimpleEnumerableDataSourceFactory<string>("a"));
                    // Waits only for a history entry, since a run with no steps never gets a
                    // completion date.
                    ProcessingTestModule.WaitFor(() => engine.Single<IManualTrigger>(empty.Id).GetExecutionHistory().Any());
                }
                finally
                {
                    engine.Shutdown(true);
                }
                // Read after shutdown: the run still has no completion date.
                Assert.Null(engine.Single<IManualTrigger>(empty.Id).GetExecutionHistory().Single().CompleteDate);
            }

            using (var db = MelveTec.Database.Create(connection))
            {
                new Version6Migrator().Execute(Service.Get<IProcessingResolverFactory>(), db);
                var table = new MetaTableName(null, "TaskExecutionLog");
                using (EnhancedCommand cmd = db.CreateCommand())
                {
                    cmd.CommandText = string.Format("SELECT {0} FROM {1}", db.QuoteColumns(new[] { "CompleteDate" }), db.QuoteTable(table));
                    // The migration carries the missing completion date over as DBNull.
                    Assert.Equal(DBNull.Value, cmd.ExecuteDataTable().Rows.Cast<DataRow>().Single()[0]);
                }
            }
        }

        [Fact]
        public void A_scheduled_task_turned_to_triggered_with_the_same_schedule_is_no_longer_scheduled()
        {
            // The stubs throw if used, so this checks that registering and reading the next
            // execution need no repository or execution context.
            var scheduler = new QuartzProcessingScheduler(new NoRepository(), new NoLocking(), new QuartzProcessingSchedulerConfiguration());
            scheduler.Initialize();
            try
            {
                var task = WordsTask("nightly", new AutomatedTaskAction { ProcessorType = typeof(UpperCaseProcessor) });
                task.Id = Guid.NewGuid();
                task.TriggerMode = AutomatedTaskTriggerMode.Scheduled;
                task.CronExpression = "0 30 4 * * ?";
                scheduler.Register(task);
                Assert.NotNull(scheduler.NextScheduledExecution(task.Id));

                task.TriggerMode = AutomatedTaskTriggerMode.Triggered;
                // Registered again as triggered, the task loses its schedule even though
                // CronExpression is unchanged.
                scheduler.Register(task);
                Assert.Null(scheduler.NextScheduledExecution(task.Id));
            }
            finally
            {
                scheduler.Shutdown();
            }
        }

        private class NoRepository : IProcessingRepositoryFactory
        {
            public Tasks.IProcessingRepository Create() => throw new NotSupportedException();
        }

        private class NoLocking : IProcessingExecutionManager
        {
            /// <summary>
            /// Reports no locking and no task executing.
            /// </summary>
            public bool SupportsLocking => false;
            public bool IsExecuting(Guid taskId) => false;
            public IAutomatedTaskExecutionContext CreateExecutionContext(Guid taskId) => throw new NotSupportedException();
        }

        /// <summary>
        /// Opens and disposes its own repository, so each poll of WaitFor reads through a new one.
        /// </summary>
        private static Model.IExecutionLog[] RecentLogs(Guid taskId)
        {
            using (var repository = Service.Get<IProcessingRepositoryFactory>().Create())
                return repository.RecentLogs(taskId).ToArray();
        }

        private static Guid GetId(string name)
        {
            using (var repository = Service.Get<IProcessingRepositoryFactory>().Create())
                return repository.Tasks().Single(x => x.Name == name).Id;
        }
    }
}
