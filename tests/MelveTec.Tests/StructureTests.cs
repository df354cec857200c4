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
            // The counter is static and shared across tests, so it is reset before each test that
            // counts.
            LimitTrackingStructureWithUpdate.NamedRemainingsAdded = 0;
            using (var database = Database.Create(connection))
            {
                // Version 1 on an empty database creates the tables, including the link table of
                // the tracker-to-limit relation.
                database.ApplyStructure(new LimitTrackingStructure(1));
                Assert.True(database.TableExists(new MetaTableName("LimitTracker")));
                Assert.True(database.TableExists(new MetaTableName("LimitTrackerToLimitRemaining")));
                Assert.Contains("Consumed", database.GetColumnNames(new MetaTableName("LimitRemaining")));
            }
            // A second Database on the same connection upgrades the existing tables instead of
            // creating new ones.
            using (var database = Database.Create(connection))
            {
                // The update runs on the upgrade to 2 and is not repeated on the upgrade to 3, so
                // the counter and the row count are both 1.
                database.ApplyStructure(new LimitTrackingStructureWithUpdate(2));
                database.ApplyStructure(new LimitTrackingStructureWithUpdate(3));
                Assert.Equal(3, database.GetDataMeaningLatestVersion());
                Assert.Equal(1, LimitTrackingStructureWithUpdate.NamedRemainingsAdded);
                using (var command = database.CreateCommand("select count(*) from " + database.QuoteTable(new MetaTableName("LimitRemaining"))))
                {
                    // The scalar's CLR type depends on the provider, so it is converted before
                    // comparing.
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
                // Creating a new database records the update as applied, so moving to version 2
                // does not run it.
                database.ApplyStructure(new LimitTrackingStructureWithUpdate(1));
                database.ApplyStructure(new LimitTrackingStructureWithUpdate(2));
                Assert.Equal(0, LimitTrackingStructureWithUpdate.NamedRemainingsAdded);
            }
        }

        [Fact]
        public void A_connection_string_variable_is_set_in_a_string_that_ends_with_a_semicolon()
        {
            // The trailing semicolon is not kept in the result.
            Assert.Equal("Server=localhost;Database=second", Database.SetConnectionStringVariable("Server=localhost;Database=first;", "Database", "second"));
        }

        [Fact]
        public void A_string_column_with_an_empty_default_is_read_back_from_SQLite()
        {
            using (var database = Database.Create(TestDatabases.Create("SQLite")))
            {
                var name = new MetaTableName("Note");
                var table = new MetaTable(name);
                table.Columns.Add(new MetaColumn("Id", MetaColumnType.Int32));
                table.Columns.Add(new MetaColumn("Text", MetaColumnType.String255, false, new MetaDefaultValue(MetaDefaultValueType.String, "")));
                table.PrimaryKey = new MetaPrimaryKey("Id");
                database.CreateTable(table);
                // The empty default must come back as "", not as null.
                Assert.Equal("", database.GetColumns(name)["Text"].DefaultValue.DefaultValue);
            }
        }

        [Theory]
        [InlineData("PostgreSQL")]
        [InlineData("SQLite")]
        public void A_not_null_column_whose_type_widens_keeps_its_values_and_stays_not_null(string type)
        {
            using (var database = Database.Create(TestDatabases.Create(type)))
            {
                var name = new MetaTableName("Counter");
                var table = new MetaTable(name);
                table.Columns.Add(new MetaColumn("Id", MetaColumnType.Int32));
                table.Columns.Add(new MetaColumn("Count", MetaColumnType.Int32));
                table.PrimaryKey = new MetaPrimaryKey("Id");
                database.CreateTable(table);
                // One row with Count 5; widening the column must keep this value.
                database.Exec("insert into " + database.QuoteTable(name) + " values (1, 5)");

                var wanted = new MetaTable(name);
                wanted.Columns.Add(new MetaColumn("Id", MetaColumnType.Int32));
                wanted.Columns.Add(new MetaColumn("Count", MetaColumnType.Int64));
                wanted.PrimaryKey = new MetaPrimaryKey("Id");
                // The wanted layout is compared with the one read from the database, and the
                // column is changed to match.
                wanted.Update(database, new MetaTable(database, name));

                var count = database.GetColumns(name)["Count"];
                Assert.Equal(MetaColumnType.Int64, count.Type);
                Assert.False(count.Nullable);
                using (var command = database.CreateCommand("select " + database.QuoteColumn("Count") + " from " + database.QuoteTable(name)))
                {
                    Assert.Equal(5L, System.Convert.ToInt64(command.ExecuteScalar()));
                }
            }
        }
    }
}
