using System;
using System.IO;
using MelveTec.LimitTracking;
using Pleasant.Autofac;
using Pleasant.DependencyInjection;
using SelviTia.Support;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MelveTec.Tests
{
    /// <summary>
    /// The container of the program's modules, and empty databases to work on: PostgreSQL at
    /// MELVETEC_TEST_POSTGRESQL (a role that may create databases), SQLite in temp files.
    /// </summary>
    public static class TestDatabases
    {
        public static readonly string PostgreSQL = Environment.GetEnvironmentVariable("MELVETEC_TEST_POSTGRESQL")
            ?? "Server=localhost;Port=5432;Database=melvetec;User ID=melvetec;Password=melvetec";

        static TestDatabases()
        {
            typeof(Database).Assembly.GetTypes();
            PleasantAutofac.Initialize(new NullModuleLevel(), new DefaultModuleLevel(), new ApplicationModuleLevel());
        }

        /// <summary>A new empty database of the type.</summary>
        public static ConnectionInfo Create(string type)
        {
            if (type == DatabaseSQLite.DatabaseTypeName)
            {
                return new ConnectionInfo(type, DatabaseSQLite.BuildConnectionString(Path.Combine(Path.GetTempPath(), "melvetec-" + Guid.NewGuid().ToString("N") + ".db")));
            }
            var name = "melvetec_" + Guid.NewGuid().ToString("N");
            using (var admin = Database.Create(type, PostgreSQL + ";Pooling=false"))
            {
                admin.CreateDatabase(name);
            }
            return new ConnectionInfo(type, Database.SetConnectionStringVariable(PostgreSQL, "Database", name) + ";Pooling=false");
        }
    }

    /// <summary>Tests run with the program's container in place.</summary>
    public abstract class ContainerTests
    {
        protected ContainerTests()
        {
            TestDatabases.PostgreSQL.GetHashCode();
        }
    }

    /// <summary>The limit tracking model with its structure at a version.</summary>
    public class LimitTrackingStructure : ModelDatabaseStructure
    {
        private readonly long _version;

        public LimitTrackingStructure(long version)
        {
            _version = version;
        }

        public override long Version { get { return _version; } }
        public override long MinCompatibleVersion { get { return 1; } }
        public override ModelInformation GetModelInformation() { return LimitTrackingModelHelper.GetModelInfo(); }
    }

    /// <summary>A later structure that adds a row once the tables are upgraded.</summary>
    public class LimitTrackingStructureWithUpdate : LimitTrackingStructure
    {
        public LimitTrackingStructureWithUpdate(long version) : base(version)
        {
        }

        public static int NamedRemainingsAdded;

        [Update(UpdateGroup.AfterUpgrade, 1)]
        public void AddNamedRemaining(Database database)
        {
            NamedRemainingsAdded++;
            using (var command = database.CreateCommand())
            {
                command.CommandText = "insert into " + database.QuoteTable(new MetaTableName("LimitRemaining")) + " (" +
                    database.QuoteColumns(new[] { "Id", "Key", "Consumed" }) + ") values (" + command.Parameter(Guid.NewGuid()) + ", " + command.Parameter("named") + ", " + command.Parameter(0) + ")";
                command.ExecuteNonQuery();
            }
        }
    }
}
