using System;
using System.Linq;
using BelriZo.Business;
using BelriZo.Business.Data;
using MelveTec;
using Pleasant.Autofac;
using Pleasant.DependencyInjection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelriZo.Business.Tests
{
    /// <summary>
    /// The program's container with the business layer's modules, and a new PostgreSQL database
    /// (MELVETEC_TEST_POSTGRESQL names a role that may create one) built from the BelriZo model and
    /// structure, seeded by DatabaseInitializer.
    /// </summary>
    public static class BusinessSetup
    {
        public static readonly string PostgreSQL = Environment.GetEnvironmentVariable("MELVETEC_TEST_POSTGRESQL")
            ?? "Server=localhost;Port=5432;Database=melvetec;User ID=melvetec;Password=melvetec";

        static BusinessSetup()
        {
            // The business layer's assemblies are loaded so that the container finds their modules.
            foreach (var name in typeof(BelriZoBusinessLayer).Assembly.GetReferencedAssemblies().Where(n => !n.Name.StartsWith("System")))
            {
                System.Reflection.Assembly.Load(name);
            }
            PleasantAutofac.Initialize(new NullModuleLevel(), new DefaultModuleLevel(), new BusinessModuleLevel(), new ApplicationModuleLevel());
        }

        public static ConnectionInfo NewDatabase()
        {
            var name = "belrizo_" + Guid.NewGuid().ToString("N");
            using (var admin = Database.Create("PostgreSQL", PostgreSQL + ";Pooling=false"))
            {
                admin.CreateDatabase(name);
            }
            return new ConnectionInfo("PostgreSQL", Database.SetConnectionStringVariable(PostgreSQL, "Database", name) + ";Pooling=false");
        }

        /// <summary>An engine on a new database with the current structure, seeded as an unregistered server.</summary>
        public static DatabaseEngine NewSeededEngine()
        {
            var structure = new BelriZoDatabaseStructure();
            var engine = new DatabaseEngine(c => c.ConnectTo(NewDatabase()).WithModelAndStructure(structure).AsDefaultEngine());
            engine.Initialize();
            DatabaseInitializer.Initialize(true, true, false);
            return engine;
        }
    }
}
