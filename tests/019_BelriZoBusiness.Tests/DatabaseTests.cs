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

        [Fact]
        public void An_error_longer_than_the_error_logs_columns_is_kept_cut_to_them()
        {
            using (BusinessSetup.NewSeededEngine())
            {
                BelriZoDatabase.AddDatabaseLogger();
                try
                {
                    NLog.LogManager.GetLogger("test").Error(new System.Exception(new string('x', 400)), new string('m', 300));
                }
                finally
                {
                    NLog.LogManager.Configuration.RemoveTarget("BelriZoDatabase");
                }
                using (var scope = new DataScope(RepoSource.New()))
                {
                    var log = scope.Repository.Linq<IErrorLog>().Single(l => l.Module == "test");
                    Assert.Equal(new string('m', 255), log.Message);
                    Assert.Equal(255, log.Exception.Length);
                    Assert.StartsWith("System.Exception: xxx", log.Exception);
                }
            }
        }
    }
}
