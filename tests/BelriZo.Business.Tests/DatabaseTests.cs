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
            // Each test builds its own database, so these counts see only what seeding made.
            using (BusinessSetup.NewSeededEngine())
            using (var scope = new DataScope(RepoSource.New()))
            {
                // Single: seeding makes exactly one root group (no parent). A second one would
                // fail here.
                var root = scope.Repository.Linq<ICredentialGroup>().Single(g => g.Parent == null);
                Assert.NotNull(root);
                Assert.True(scope.Repository.Linq<IPermissionSet>().Any(p => p.Id == DatabaseInitializer.DefaultPermSetFull));
                Assert.True(scope.Repository.Linq<IUser>().Any(u => u.UserName == "admin"));
            }
        }
    }
}
