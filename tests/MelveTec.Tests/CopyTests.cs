using System.Linq;
using MelveTec.LimitTracking;
using Pleasant.DependencyInjection;
using Xunit;

namespace MelveTec.Tests
{
    public class CopyTests : ContainerTests
    {
        [Fact]
        public void A_PostgreSQL_database_is_copied_into_an_empty_SQLite_database()
        {
            var source = TestDatabases.Create("PostgreSQL");
            using (var engine = new DatabaseEngine(c => c.ConnectTo(source).WithModelAndStructure(new LimitTrackingStructure(1)).AsDefaultEngine()))
            {
                engine.Initialize();
                using (var scope = new DataScope(RepoSource.New()))
                {
                    var remaining = scope.Repository.New<ILimitRemaining>();
                    remaining.Key = "seats";
                    remaining.Consumed = 2;
                    var tracker = scope.Repository.New<ILimitTracker>();
                    tracker.Hash = "h1";
                    tracker.LimitRemainings.Add(remaining);
                    // The remaining is created before the tracker's flush, so the link between
                    // them is written with it.
                    scope.Repository.Create(remaining);
                    scope.Repository.CreateAndFlush(tracker);
                }
            }

            // A fresh SQLite database, empty until the copy.
            var destination = TestDatabases.Create("SQLite");
            using (var from = Database.Create(source))
            using (var to = Database.Create(destination))
            {
                new DataCopier().CopyDatabase(from, to);
            }

            using (var engine = new DatabaseEngine(c => c.ConnectTo(destination).WithModelAndStructure(new LimitTrackingStructure(1)).AsDefaultEngine()))
            {
                engine.Initialize();
                using (var scope = new DataScope(RepoSource.New()))
                {
                    var remaining = scope.Repository.Linq<ILimitRemaining>().Single();
                    Assert.Equal(2, remaining.Consumed);
                    // The link is read back from the remaining's side, so the copy must carry the
                    // join between the two tables.
                    Assert.Equal("h1", remaining.LimitTrackers.Single().Hash);
                }
            }
        }

        [Fact]
        public void The_connection_of_a_project_is_saved_and_read_back_from_its_file()
        {
            var connection = new ConnectionInfo("PostgreSQL", "Server=localhost;Database=x;User ID=u;Password=p;Port=5432");
            // The connection is saved under the project's name and read back by that name.
            DatabaseSetupConfig.SaveConnectionInfo("MelveTecTests", connection);
            var read = DatabaseSetupConfig.GetConnectionInfo("MelveTecTests");
            Assert.Equal(connection.DatabaseType, read.DatabaseType);
            Assert.Equal(connection.ConnectionString, read.ConnectionString);
            // A name never saved gives null, not an empty connection.
            Assert.Null(DatabaseSetupConfig.GetConnectionInfo("MelveTecTestsUnsaved"));
        }
    }
}
