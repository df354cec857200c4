using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MelveTec;
using MelveTec.Typed;
using Pleasant.Autofac;
using Pleasant.DependencyInjection;
using Pleasant.Processing.Database;
using SelviTia.Support;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pleasant.Processing.Tests
{
    /// <summary>
    /// The program's container with the processing module, the test's processors and trigger, and
    /// the automated-task model on a new PostgreSQL database (MELVETEC_TEST_POSTGRESQL, a role
    /// that may create databases).
    /// </summary>
    public class ProcessingTestModule : ITypeMappingModule
    {
        /// <summary>
        /// Connection string from MELVETEC_TEST_POSTGRESQL, or else a local server.
        /// </summary>
        public static readonly string Server = Environment.GetEnvironmentVariable("MELVETEC_TEST_POSTGRESQL")
            ?? "Server=localhost;Port=5432;Database=melvetec;User ID=melvetec;Password=melvetec";

        public static readonly ConnectionInfo TaskDatabase;

        static ProcessingTestModule()
        {
            // The "N" format gives 32 lowercase hex digits without hyphens, so each run gets a
            // database name of its own.
            string name = "processing_" + Guid.NewGuid().ToString("N");
            TaskDatabase = Connection(name);
            // Referencing the Quartz engine's type loads its assembly before
            // PleasantAutofac.Initialize runs.
            typeof(QuartzProcessingEngine).Assembly.GetTypes();
            PleasantAutofac.Initialize(new NullModuleLevel(), new DefaultModuleLevel(), new ApplicationModuleLevel());
            Create(name);
        }

        /// <summary>
        /// Each call creates a new empty database, apart from TaskDatabase.
        /// </summary>
        public static ConnectionInfo NewDatabase()
        {
            string name = "processing_" + Guid.NewGuid().ToString("N");
            Create(name);
            return Connection(name);
        }

        private static ConnectionInfo Connection(string name)
        {
            // Pooling is off so that each connection closes on dispose rather than staying open in
            // a pool.
            return new ConnectionInfo("PostgreSQL", MelveTec.Database.SetConnectionStringVariable(Server, "Database", name) + ";Pooling=false");
        }

        private static void Create(string name)
        {
            // Connects to the database named in Server, since the new database does not exist yet.
            using (var admin = MelveTec.Database.Create("PostgreSQL", Server + ";Pooling=false"))
            {
                admin.CreateDatabase(name);
            }
        }

        public TypeMappingModuleLevel Level => new ApplicationModuleLevel();

        public void Build(TypeMappingCollection typeMappings)
        {
            // The processing model always uses TaskDatabase, whatever connection is passed to
            // Engine.
            typeMappings.RegisterProcessingModel(b => b.ConnectTo(TaskDatabase));
            typeMappings.RegisterProcessor<UpperCaseProcessor>();
            typeMappings.RegisterProcessor<CollectProcessor>();
            typeMappings.RegisterTrigger<WordsTrigger>();
        }

        public void BuildDebug(TypeMappingCollection typeMappings)
        {
        }

        /// <summary>An engine holding the model, registered for its entity types.</summary>
        public static DatabaseEngine Engine(ConnectionInfo connection, ModelInformation model, long version = 1)
        {
            // version is the structure version; 1 is the lowest accepted, and the migrated model
            // is opened as 2.
            var engine = new DatabaseEngine(c => c.ConnectTo(connection).WithModelAndStructure(new Structure(model, version)).RegisterEngine(true));
            engine.Initialize();
            return engine;
        }

        private class Structure : ModelDatabaseStructure
        {
            private readonly ModelInformation _model;
            private readonly long _version;
            public Structure(ModelInformation model, long version) { _model = model; _version = version; }
            public override long Version => _version;
            public override long MinCompatibleVersion => 1;
            public override ModelInformation GetModelInformation() => _model;
        }

        /// <summary>
        /// Polls every 100 ms for up to 300 tries (about 30 s), then asserts once more so a timeout
        /// fails the test.
        /// </summary>
        public static void WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 300 && !done(); i++)
                Thread.Sleep(100);
            Assert.True(done());
        }
    }

    public class WordsTrigger : Triggers.Trigger<string>
    {
        public override string Name => "Words";
        public override string Description => "Words to handle";
    }

    public class UpperCaseProcessor : Processor
    {
        public override string Name => "Upper case";
        public override string Description => "Upper-cases each word";
        public override bool Accepts(Type type) => AcceptsAny(type, typeof(string));
        public override Type YieldsFor(Type input) => typeof(string);

        public override IEnumerableDataSourceFactory Execute(IEnumerableDataSourceFactory dataSourceFactory)
        {
            using (var source = dataSourceFactory.Create())
            {
                // The source is read twice: once to check for "fail", then again to map. One
                // "fail" makes the whole step throw before it yields anything.
                if (source.GetData().Cast<string>().Contains("fail"))
                    throw new InvalidOperationException("no failing words");
                return new SimpleEnumerableDataSourceFactory<string>(source.GetData().Cast<string>().Select(x => x.ToUpperInvariant()));
            }
        }
    }

    public class Suffix
    {
        public string Text { get; set; }
    }

    public class CollectProcessor : Processor<Suffix>
    {
        /// <summary>
        /// Static and shared by all tests and runs; tests tell their words apart by suffix.
        /// </summary>
        public static readonly ConcurrentQueue<string> Collected = new ConcurrentQueue<string>();

        public override string Name => "Collect";
        public override string Description => "Keeps each word with the suffix";
        /// <summary>
        /// Accepting null input lets it be the first step after a scheduled trigger.
        /// </summary>
        public override bool Accepts(Type type) => AcceptsNull(type) || AcceptsAny(type, typeof(string));
        public override Type YieldsFor(Type input) => null;

        public override IEnumerableDataSourceFactory Execute(Suffix parameters, IEnumerableDataSourceFactory dataSourceFactory)
        {
            // With no input there is nothing to collect.
            if (dataSourceFactory == null)
                return null;
            using (var source = dataSourceFactory.Create())
            {
                foreach (string word in source.GetData())
                    Collected.Enqueue(word + parameters.Text);
            }
            return null;
        }
    }
}
