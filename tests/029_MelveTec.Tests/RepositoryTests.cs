using System.Linq;
using MelveTec.LimitTracking;
using Xunit;

namespace MelveTec.Tests
{
    public class RepositoryTests : ContainerTests
    {
        [Theory]
        [InlineData("PostgreSQL")]
        [InlineData("SQLite")]
        public void An_engine_on_the_model_creates_reads_updates_and_deletes_through_a_data_scope(string type)
        {
            using (var engine = new DatabaseEngine(c => c.ConnectTo(TestDatabases.Create(type)).WithModelAndStructure(new LimitTrackingStructure(1)).AsDefaultEngine()))
            {
                engine.Initialize();
                using (var scope = new DataScope(RepoSource.New()))
                {
                    var remaining = scope.Repository.New<ILimitRemaining>();
                    remaining.Key = "seats";
                    scope.Repository.CreateAndFlush(remaining);
                    var unnamed = scope.Repository.New<ILimitTracker>();
                    unnamed.Hash = "h1";
                    unnamed.LimitRemainings.Add(remaining);
                    scope.Repository.CreateAndFlush(unnamed);
                    var named = scope.Repository.New<ILimitTracker>();
                    named.Hash = "h2";
                    named.Key = "k";
                    scope.Repository.CreateAndFlush(named);
                }
                using (var scope = new DataScope(RepoSource.New()))
                {
                    var repository = scope.Repository;
                    var remaining = repository.Linq<ILimitRemaining>().Single(r => r.Key == "seats");
                    Assert.Equal("h1", remaining.LimitTrackers.Single().Hash);
                    remaining.Consumed = 5;
                    repository.UpdateAndFlush(remaining);
                    Assert.Equal(2, repository.Count<ILimitTracker>());

                    // A null compared with = is IS NULL in the C# mode, and matches nothing in the SQL mode.
                    Assert.Equal("h1", repository.Hql(HqlMode.NullParameterCSharpEquality, "from LimitTracker t where t.Key = ?", new object[] { null }).List<ILimitTracker>().Single().Hash);
                    Assert.Empty(repository.Hql(HqlMode.NullParameterSqlEquality, "from LimitTracker t where t.Key = :key", new QueryParam("key", null)).List<ILimitTracker>());
                    Assert.Equal("h2", repository.Hql(HqlMode.NullParameterCSharpEquality, "from LimitTracker t where t.Key <> :key and t.Hash = :hash", new QueryParam("key", null), new QueryParam("hash", "h2")).List<ILimitTracker>().Single().Hash);

                    repository.DeleteAndFlush(repository.Linq<ILimitTracker>().Single(t => t.Hash == "h2"));
                }
                using (var scope = new DataScope(RepoSource.New()))
                {
                    Assert.Equal(5, scope.Repository.Linq<ILimitRemaining>().Single().Consumed);
                    Assert.Equal(new[] { "h1" }, scope.Repository.List<ILimitTracker>().Select(t => t.Hash));
                }
            }
        }
    }
}
