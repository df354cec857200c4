using System;
using System.Linq;
using BelriZo.Business.Data;
using MelveTec;
using Xunit;

namespace BelriZo.Business.Tests
{
    public class DatabaseTests
    {
        [Fact]
        public void A_new_database_is_built_from_the_model_and_seeded()
        {
            using (BusinessSetup.NewSeededEngine())
            using (var scope = new DataScope(RepoSource.New()))
            {
                var root = scope.Repository.Linq<ICredentialGroup>().Single(g => g.Parent == null);
                Assert.NotNull(root);
                Assert.True(scope.Repository.Linq<IPermissionSet>().Any(p => p.Id == DatabaseInitializer.DefaultPermSetFull));
                Assert.True(scope.Repository.Linq<IUser>().Any(u => u.UserName == "admin"));
            }
        }

        /// <summary>
        /// The upgrade that adds View Offline gives it (and its grant) to the permission sets that may view passwords.
        /// </summary>
        [Fact]
        public void The_view_offline_upgrade_gives_the_right_to_the_sets_that_view_passwords()
        {
            using (var db = Database.Create(BusinessSetup.NewDatabase()))
            {
                var table = new MetaTable(new MetaTableName(null, "PermissionSet"));
                table.Columns.Add(new MetaColumn("ViewEntryPassword", MetaColumnType.Boolean, false, MetaDefaultValue.False));
                table.Columns.Add(new MetaColumn("GrantViewEntryPassword", MetaColumnType.Boolean, false, MetaDefaultValue.False));
                db.CreateTable(table);
                using (var cmd = db.CreateCommand())
                {
                    cmd.CommandText = "insert into " + db.QuoteTable(table.Name) + " values (" + cmd.Parameter(true) + ", " + cmd.Parameter(true) + ")";
                    cmd.ExecuteNonQuery();
                }
                new BelriZoDatabaseStructure().AddViewOfflinePermissions(db);
                using (var cmd = db.CreateCommand())
                {
                    cmd.CommandText = "select count(*) from " + db.QuoteTable(table.Name) + " where " + db.QuoteColumn("ViewOffline") + " = " + cmd.Parameter(true)
                        + " and " + db.QuoteColumn("GrantViewOffline") + " = " + cmd.Parameter(true);
                    Assert.Equal(1L, Convert.ToInt64(cmd.ExecuteScalar()));
                }
            }
        }
    }
}
