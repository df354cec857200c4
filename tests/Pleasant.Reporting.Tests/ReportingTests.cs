using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MelveTec;
using Pleasant.Autofac;
using Pleasant.DependencyInjection;
using SelviTia.Support;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pleasant.Reporting.Tests
{
    /// <summary>A database with the AutoNumber table.</summary>
    public class AutoNumberStructure : DatabaseStructure
    {
        public override long Version { get { return 1; } }
        public override long MinCompatibleVersion { get { return 1; } }
        public override IEnumerable<Type> GetTypes() { return AutoNumberModelHelper.GetTypes(); }
    }

    public class AutoNumberGeneratorTests
    {
        /// <summary>
        /// The environment variable overrides the local default server.
        /// </summary>
        private static readonly string PostgreSQL = Environment.GetEnvironmentVariable("MELVETEC_TEST_POSTGRESQL")
            ?? "Server=localhost;Port=5432;Database=melvetec;User ID=melvetec;Password=melvetec";

        static AutoNumberGeneratorTests()
        {
            // Loads the Database assembly before the container is built below.
            typeof(Database).Assembly.GetTypes();
            // A static constructor runs once, so every test of the class shares one container.
            PleasantAutofac.Initialize(new NullModuleLevel(), new DefaultModuleLevel(), new ApplicationModuleLevel());
        }

        /// <summary>
        /// Each call makes a new database, a temp SQLite file or a new PostgreSQL database, so
        /// every sequence starts empty.
        /// </summary>
        private static DatabaseEngine NewDatabase(string type)
        {
            string connectionString;
            if (type == DatabaseSQLite.DatabaseTypeName)
            {
                connectionString = DatabaseSQLite.BuildConnectionString(Path.Combine(Path.GetTempPath(), "autonumber-" + Guid.NewGuid().ToString("N") + ".db"));
            }
            else
            {
                var name = "autonumber_" + Guid.NewGuid().ToString("N");
                // Pooling is off so that disposing the admin connection closes it instead of
                // keeping it in a pool.
                using (var admin = Database.Create(type, PostgreSQL + ";Pooling=false"))
                {
                    admin.CreateDatabase(name);
                }
                connectionString = Database.SetConnectionStringVariable(PostgreSQL, "Database", name);
            }
            // The generator is called without an engine, so this one is made the default.
            var engine = new DatabaseEngine(c => c.ConnectTo(type, connectionString).WithStructure(new AutoNumberStructure())
                .WithModel(new ModelInformation(AutoNumberModelHelper.GetTypes(), new Type[0], AutoNumberModelHelper.GetConcreteTypeMap(), new RelationInfo[0])).AsDefaultEngine());
            engine.Initialize();
            return engine;
        }

        [Theory]
        [InlineData("SQLite")]
        [InlineData("PostgreSQL")]
        public void Numbers_follow_on_without_gaps_per_sequence_and_SetNext_moves_the_next(string type)
        {
            using (NewDatabase(type))
            {
                // Peek shows the next number without taking it: 1 when fresh, 4 after three Next
                // calls.
                Assert.Equal(1, AutoNumberGenerator.Peek("invoice"));
                Assert.Equal(new[] { 1, 2, 3 }, new[] { AutoNumberGenerator.Next("invoice"), AutoNumberGenerator.Next("invoice"), AutoNumberGenerator.Next("invoice") });
                Assert.Equal(4, AutoNumberGenerator.Peek("invoice"));
                // Sequences are kept per name, so "ticket" starts at 1 while "invoice" is at 4.
                Assert.Equal(1, AutoNumberGenerator.Next("ticket"));

                // SetNext works on a used sequence and, below, on a name never used.
                AutoNumberGenerator.SetNext("invoice", 100);
                Assert.Equal(100, AutoNumberGenerator.Next("invoice"));
                AutoNumberGenerator.SetNext("account", 7);
                Assert.Equal(7, AutoNumberGenerator.Next("account"));
                // Setting "invoice" and "account" leaves "ticket" where it was.
                Assert.Equal(2, AutoNumberGenerator.Peek("ticket"));
            }
        }

        [Fact]
        public void Callers_at_once_get_each_number_once_and_none_is_skipped()
        {
            using (NewDatabase("PostgreSQL"))
            {
                // The first Next takes 1, so the 20 parallel callers must share 2 to 21.
                AutoNumberGenerator.Next("order");
                var taken = new System.Collections.Concurrent.ConcurrentBag<int>();
                Parallel.For(0, 20, new ParallelOptions { MaxDegreeOfParallelism = 4 }, i =>
                {
                    // The generator leaves retries to its caller when the database refuses a
                    // transaction that overlaps another.
                    for (int attempt = 0; ; attempt++)
                    {
                        // After 50 failed attempts the filter no longer matches and the exception
                        // fails the test.
                        try
                        {
                            taken.Add(AutoNumberGenerator.Next("order"));
                            return;
                        }
                        catch (Exception) when (attempt < 50)
                        {
                        }
                    }
                });
                // Each of 2 to 21 is taken exactly once: no duplicate and no gap.
                Assert.Equal(Enumerable.Range(2, 20), taken.OrderBy(n => n));
                Assert.Equal(22, AutoNumberGenerator.Peek("order"));
            }
        }
    }

    public class TemplateManagerTests
    {
        public class Item
        {
            public string Name { get; set; }
        }

        [Fact]
        public void A_template_merges_references_loops_and_conditions()
        {
            // $velocityCount counts from 1, $!missing renders nothing for an unset reference, and
            // $unknown stays as written.
            var manager = TemplateManager.Create("Dear $customer.Name,#foreach($item in $items) $velocityCount. $item.Name#end.#if($vip) Thanks!#elseif($total == 0) Nothing?#else Bye.#end $!missing$unknown");
            manager.RegData("customer", new Item { Name = "Ann" });
            manager.RegData("items", new List<Item> { new Item { Name = "pen" }, new Item { Name = "ink" } });
            // With vip false and total 0 the #elseif branch renders "Nothing?".
            manager.RegData("vip", false);
            manager.RegData("total", 0);
            Assert.Equal("Dear Ann, 1. pen 2. ink. Nothing? $unknown", manager.MergeTemplate());
            // Registering the same name again replaces its value; total 3 falls to the #else
            // branch.
            manager.RegData("total", 3);
            Assert.Equal("Dear Ann, 1. pen 2. ink. Bye. $unknown", manager.MergeTemplate());
        }

        [Fact]
        public void The_choice_directive_renders_one_of_its_parts_at_random()
        {
            var manager = TemplateManager.Create("Hello #randomchoice()#choice()$name#choice()friend#end!");
            manager.RegData("name", "Ann");
            // Over 60 merges both parts are expected to appear, and nothing else.
            var merged = Enumerable.Range(0, 60).Select(i => manager.MergeTemplate()).Distinct().OrderBy(s => s);
            Assert.Equal(new[] { "Hello Ann!", "Hello friend!" }, merged);
            // A missing #end is reported as a FormatException when merging, not at Create.
            Assert.Throws<FormatException>(() => TemplateManager.Create("#randomchoice()#choice()a").MergeTemplate());
        }
    }
}
