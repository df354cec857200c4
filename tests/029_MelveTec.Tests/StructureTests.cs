using Xunit;

namespace MelveTec.Tests
{
    public class StructureTests : ContainerTests
    {
        [Theory]
        [InlineData("PostgreSQL")]
        [InlineData("SQLite")]
        public void A_database_is_created_from_the_model_and_an_update_runs_once_when_upgraded(string type)
        {
            var connection = TestDatabases.Create(type);
            LimitTrackingStructureWithUpdate.NamedRemainingsAdded = 0;
            using (var database = Database.Create(connection))
            {
                database.ApplyStructure(new LimitTrackingStructure(1));
                Assert.True(database.TableExists(new MetaTableName("LimitTracker")));
                Assert.True(database.TableExists(new MetaTableName("LimitTrackerToLimitRemaining")));
                Assert.Contains("Consumed", database.GetColumnNames(new MetaTableName("LimitRemaining")));
            }
            using (var database = Database.Create(connection))
            {
                database.ApplyStructure(new LimitTrackingStructureWithUpdate(2));
                database.ApplyStructure(new LimitTrackingStructureWithUpdate(3));
                Assert.Equal(3, database.GetDataMeaningLatestVersion());
                Assert.Equal(1, LimitTrackingStructureWithUpdate.NamedRemainingsAdded);
                using (var command = database.CreateCommand("select count(*) from " + database.QuoteTable(new MetaTableName("LimitRemaining"))))
                {
                    Assert.Equal(1L, System.Convert.ToInt64(command.ExecuteScalar()));
                }
            }
        }

        [Fact]
        public void A_new_database_records_its_updates_as_applied_without_running_them()
        {
            LimitTrackingStructureWithUpdate.NamedRemainingsAdded = 0;
            using (var database = Database.Create(TestDatabases.Create("SQLite")))
            {
                database.ApplyStructure(new LimitTrackingStructureWithUpdate(1));
                database.ApplyStructure(new LimitTrackingStructureWithUpdate(2));
                Assert.Equal(0, LimitTrackingStructureWithUpdate.NamedRemainingsAdded);
            }
        }
    }
}
