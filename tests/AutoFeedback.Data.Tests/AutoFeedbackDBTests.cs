using System;
using System.IO;
using System.Linq;
using MelveTec;
using Pleasant.Autofac;
using Pleasant.DependencyInjection;
using Xunit;

namespace AutoFeedback.Data.Tests
{
    public class AutoFeedbackDBTests
    {
        /// <summary>
        /// The PostgreSQL cases need this server, and its account must be allowed to create
        /// databases. The environment variable overrides the local default.
        /// </summary>
        private static readonly string PostgreSQL = Environment.GetEnvironmentVariable("MELVETEC_TEST_POSTGRESQL")
            ?? "Server=localhost;Port=5432;Database=melvetec;User ID=melvetec;Password=melvetec";

        static AutoFeedbackDBTests()
        {
            typeof(Database).Assembly.GetTypes();
            PleasantAutofac.Initialize(new NullModuleLevel(), new DefaultModuleLevel(), new ApplicationModuleLevel());
        }

        /// <summary>The service's connection, "AutoFeedbackService", pointed at a new empty database.</summary>
        private static void PointServiceAtNewDatabase(string type)
        {
            string connectionString;
            if (type == DatabaseSQLite.DatabaseTypeName)
            {
                // A new file each run, so one run never sees another's rows.
                connectionString = DatabaseSQLite.BuildConnectionString(Path.Combine(Path.GetTempPath(), "autofeedback-" + Guid.NewGuid().ToString("N") + ".db"));
            }
            else
            {
                var name = "autofeedback_" + Guid.NewGuid().ToString("N");
                // Pooling is off, so disposing really closes the server session instead of keeping
                // it open in the pool.
                using (var admin = Database.Create(type, PostgreSQL + ";Pooling=false"))
                {
                    admin.CreateDatabase(name);
                }
                connectionString = Database.SetConnectionStringVariable(PostgreSQL, "Database", name) + ";Pooling=false";
            }
            // These settings are static and outlive a test. Clearing them leaves only this test's
            // database under the service name.
            Database.InternalConnectionStringSettings.Clear();
            Database.AddInternalConnectionStringSettings("AutoFeedbackService", type, connectionString);
        }

        [Theory]
        [InlineData("SQLite")]
        [InlineData("PostgreSQL")]
        public void Initialize_builds_the_database_and_FindOrCreate_finds_what_it_created(string type)
        {
            PointServiceAtNewDatabase(type);
            AutoFeedbackDB.Initialize();
            try
            {
                Guid appId, errorId;
                using (var repo = new DataRepository(typeof(IAppInfo)))
                {
                    var app = AppInfo.FindOrCreate(repo, "BerryExtract", "1.0");
                    var error = Error.FindOrCreate(repo, app, "boom");
                    FeatureUsage.FindOrCreate(repo, app, "Print");
                    Assert.NotEqual(Guid.Empty, app.Id);
                    Assert.Same(app, error.AppInfo);
                    // One Feedback each for the error "boom" and the feature usage "Print".
                    Assert.Equal(2, app.Feedbacks.Count);
                    appId = app.Id;
                    errorId = error.Id;
                }
                using (var repo = new DataRepository(typeof(IAppInfo)))
                {
                    var app = AppInfo.FindOrCreate(repo, "BerryExtract", "1.0");
                    Assert.Equal(appId, app.Id);
                    Assert.Equal(errorId, Error.FindOrCreate(repo, app, "boom").Id);
                    Assert.NotEqual(errorId, Error.FindOrCreate(repo, app, "other").Id);
                    Assert.NotEqual(appId, AppInfo.FindOrCreate(repo, "BerryExtract", "1.1").Id);
                    // "boom", "Print" and "other": the 1.1 app is a separate AppInfo and adds
                    // nothing to this one.
                    Assert.Equal(3, app.Feedbacks.Count);
                }
            }
            finally
            {
                // This runs in finally, so a failed assertion still shuts down before the next
                // test initializes again.
                AutoFeedbackDB.Shutdown();
            }
        }

        [Theory]
        [InlineData("SQLite")]
        [InlineData("PostgreSQL")]
        public void Deleting_one_feedback_keeps_its_app_and_the_apps_other_feedback(string type)
        {
            PointServiceAtNewDatabase(type);
            AutoFeedbackDB.Initialize();
            try
            {
                using (var repo = new DataRepository(typeof(IAppInfo)))
                {
                    var app = AppInfo.FindOrCreate(repo, "BerryExtract", "1.0");
                    FeatureUsage.FindOrCreate(repo, app, "Print");
                    repo.DeleteAndFlush(Error.FindOrCreate(repo, app, "boom"));
                }
                using (var repo = new DataRepository(typeof(IAppInfo)))
                {
                    var app = AppInfo.FindOrCreate(repo, "BerryExtract", "1.0");
                    // Deleting the error must remove only that feedback, not the app or "Print".
                    Assert.Equal(new[] { "Print" }, app.Feedbacks.Select(f => ((IFeatureUsage)f).Name));
                }
            }
            finally
            {
                AutoFeedbackDB.Shutdown();
            }
        }
    }
}
