using System;
using System.Linq;
using MelveTec;
using SelviTia.Support;
using Pleasant.DependencyInjection;
using Xunit;

namespace Pleasant.Processing.Tests
{
    /// <summary>Stored trigger instances and their processor chains on the Quartz engine.</summary>
    public class EngineTests
    {
        /// <summary>
        /// The steps run in the order they are added: upper-case first, then collect with the
        /// suffix.
        /// </summary>
        public static IManualTrigger WordsChain(string name, string suffix)
        {
            var trigger = EntityFactory.Create<IManualTrigger>();
            trigger.Name = name;
            trigger.ActualTriggerType = typeof(WordsTrigger);
            var upper = EntityFactory.Create<IProcessorInstance>();
            upper.ActualProcessorType = typeof(UpperCaseProcessor);
            var collect = EntityFactory.Create<IProcessorInstance>();
            collect.ActualProcessorType = typeof(CollectProcessor);
            // CollectProcessor is a Processor<Suffix>, so its step needs a Suffix as its parameter
            // object.
            collect.ParameterObject = new Suffix { Text = suffix };
            trigger.Processors.Add(upper);
            trigger.Processors.Add(collect);
            return trigger;
        }

        [Fact]
        public void A_fired_trigger_runs_its_chain_in_order_and_logs_each_run_with_its_error()
        {
            // A new database for each test keeps the execution histories apart; disposing the
            // engine ends the test's use of it.
            using (ProcessingTestModule.Engine(ProcessingTestModule.NewDatabase(), ProcessingModelHelper.GetModelInfo()))
            {
                var engine = Service.Get<IProcessingEngine>();
                engine.Start();
                try
                {
                    var trigger = WordsChain("words", "!");
                    engine.Register(trigger);

                    // The run is asynchronous, so the test polls until the trigger records a
                    // completion date.
                    engine.FireTrigger<WordsTrigger>(new SimpleEnumerableDataSourceFactory<string>(new[] { "a", "b" }));
                    ProcessingTestModule.WaitFor(() => engine.Single<IManualTrigger>(trigger.Id).LastCompletedDate != null);
                    // Collected is static and is shared by every test, so only the words with this
                    // test's suffix are checked.
                    Assert.Equal(new[] { "A!", "B!" }, CollectProcessor.Collected.Where(x => x.EndsWith("!")));
                    var run = engine.Single<IManualTrigger>(trigger.Id).GetExecutionHistory().Single();
                    Assert.False(run.HasError);
                    Assert.Equal(new[] { "Upper case", "Collect" }, run.Entries.Select(x => x.Name));

                    // A failing step marks its entry and stops the chain; the newer run comes first.
                    engine.FireTrigger<WordsTrigger>(new SimpleEnumerableDataSourceFactory<string>("fail"));
                    // Polls until a second run exists and the newer run is marked as failed.
                    ProcessingTestModule.WaitFor(() => engine.Single<IManualTrigger>(trigger.Id).GetExecutionHistory().Count() == 2
                        && engine.Single<IManualTrigger>(trigger.Id).GetExecutionHistory().First().HasError);
                    var failed = engine.Single<IManualTrigger>(trigger.Id).GetExecutionHistory().First();
                    Assert.Contains("no failing words", failed.Entries.First().ErrorDetail);
                    // The stopped chain leaves the last entry without an end date and the run
                    // without a completion date.
                    Assert.Null(failed.Entries.Last().EndDate);
                    Assert.Null(failed.CompleteDate);
                }
                finally
                {
                    // Runs in finally so a failed assertion still shuts the engine down before the
                    // database engine is disposed.
                    engine.Shutdown(true);
                }
            }
        }

        [Fact]
        public void A_scheduled_trigger_has_its_next_fire_time_while_enabled()
        {
            using (ProcessingTestModule.Engine(ProcessingTestModule.NewDatabase(), ProcessingModelHelper.GetModelInfo()))
            {
                var engine = Service.Get<IProcessingEngine>();
                engine.Start();
                try
                {
                    var trigger = EntityFactory.Create<IScheduledTrigger>();
                    trigger.Name = "nightly";
                    // A Quartz cron of seconds, minutes and hours first: 04:30:00 every day.
                    trigger.CronExpression = "0 30 4 * * ?";
                    engine.Register(trigger);

                    var next = engine.GetNextFireTime(trigger.Id).Value;
                    Assert.Equal(new TimeSpan(4, 30, 0), next.TimeOfDay);
                    // The next 04:30 is always less than a day away.
                    Assert.InRange(next - DateTimeOffset.Now, TimeSpan.Zero, TimeSpan.FromDays(1));
                    Assert.Null(engine.GetLastFireTime(trigger.Id));

                    // Registering the disabled trigger again removes its next fire time.
                    trigger.Enabled = false;
                    engine.Register(trigger);
                    Assert.Null(engine.GetNextFireTime(trigger.Id));
                }
                finally
                {
                    engine.Shutdown(true);
                }
            }
        }
    }
}
