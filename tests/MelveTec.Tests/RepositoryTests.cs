using System;
using System.Linq;
using MelveTec.LimitTracking;
using Xunit;

namespace MelveTec.Tests
{
    /// <summary>
    /// Each test gets the program's container first, since the base constructor runs TestDatabases'
    /// static constructor.
    /// </summary>
    public class RepositoryTests : ContainerTests
    {
        [Theory]
        [InlineData("PostgreSQL")]
        [InlineData("SQLite")]
        public void An_engine_on_the_model_creates_reads_updates_and_deletes_through_a_data_scope(string type)
        {
            // TestDatabases.Create gives a new empty database each time, so no rows from other
            // tests are counted.
            using (var engine = new DatabaseEngine(c => c.ConnectTo(TestDatabases.Create(type)).WithModelAndStructure(new LimitTrackingStructure(1)).AsDefaultEngine()))
            {
                engine.Initialize();
                // Each step opens its own scope, so the later steps read what was flushed rather
                // than objects held by this one.
                using (var scope = new DataScope(RepoSource.New()))
                {
                    var remaining = scope.Repository.New<ILimitRemaining>();
                    remaining.Key = "seats";
                    scope.Repository.CreateAndFlush(remaining);
                    // h1 is left without a Key, so it is the row that the null-parameter queries
                    // below match by IS NULL.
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
                    // Both trackers were flushed in the first scope, so there are 2.
                    Assert.Equal(2, repository.Count<ILimitTracker>());

                    // A null compared with = is IS NULL in the C# mode, and matches nothing in the SQL mode.
                    Assert.Equal("h1", repository.Hql(HqlMode.NullParameterCSharpEquality, "from LimitTracker t where t.Key = ?", new object[] { null }).List<ILimitTracker>().Single().Hash);
                    // h1's Key is null, yet in the SQL mode "= null" is never true, so the list is
                    // empty.
                    Assert.Empty(repository.Hql(HqlMode.NullParameterSqlEquality, "from LimitTracker t where t.Key = :key", new QueryParam("key", null)).List<ILimitTracker>());
                    // In the C# mode "<> null" becomes IS NOT NULL, so only h2, which has Key "k",
                    // matches.
                    Assert.Equal("h2", repository.Hql(HqlMode.NullParameterCSharpEquality, "from LimitTracker t where t.Key <> :key and t.Hash = :hash", new QueryParam("key", null), new QueryParam("hash", "h2")).List<ILimitTracker>().Single().Hash);

                    // Only h1 remains, and the last scope checks this.
                    repository.DeleteAndFlush(repository.Linq<ILimitTracker>().Single(t => t.Hash == "h2"));
                }
                using (var scope = new DataScope(RepoSource.New()))
                {
                    // The update of Consumed made in the second scope is read back here.
                    Assert.Equal(5, scope.Repository.Linq<ILimitRemaining>().Single().Consumed);
                    Assert.Equal(new[] { "h1" }, scope.Repository.List<ILimitTracker>().Select(t => t.Hash));
                }
            }
        }

        [Fact]
        public void A_null_parameter_becomes_IS_NULL_after_another_comparison_and_wherever_its_name_repeats()
        {
            using (var engine = new DatabaseEngine(c => c.ConnectTo(TestDatabases.Create("SQLite")).WithModelAndStructure(new LimitTrackingStructure(1)).AsDefaultEngine()))
            {
                engine.Initialize();
                using (var scope = new DataScope(RepoSource.New()))
                {
                    var repository = scope.Repository;
                    var tracker = repository.New<ILimitTracker>();
                    tracker.Hash = "h1";
                    repository.CreateAndFlush(tracker);

                    // The null is the second positional parameter, after another comparison, and
                    // still becomes IS NULL; "h1" > "a", so h1 matches.
                    Assert.Equal("h1", repository.Hql(HqlMode.NullParameterCSharpEquality, "from LimitTracker t where t.Hash > ? and t.Key = ?", "a", null).List<ILimitTracker>().Single().Hash);
                    // :key appears twice and both uses become IS NULL; h1 matches through the
                    // first one, since no tracker has Hash "h2".
                    Assert.Equal("h1", repository.Hql(HqlMode.NullParameterCSharpEquality, "from LimitTracker t where t.Key = :key or (t.Hash = :hash and t.Key = :key)", new QueryParam("key", null), new QueryParam("hash", "h2")).List<ILimitTracker>().Single().Hash);
                }
            }
        }

        [Fact]
        public void A_source_that_inherits_leaves_the_enclosing_scope_s_repository_open()
        {
            using (var engine = new DatabaseEngine(c => c.ConnectTo(TestDatabases.Create("SQLite")).WithModelAndStructure(new LimitTrackingStructure(1)).AsDefaultEngine()))
            {
                engine.Initialize();
                // Used once with no enclosing scope; the test passes only if that opens and
                // disposes without throwing.
                var inherit = RepoSource.Inherit();
                using (new DataScope(inherit))
                {
                }
                using (var outer = new DataScope(RepoSource.New()))
                {
                    // The same source object, now inside an open scope, takes that scope's
                    // repository.
                    using (var inner = new DataScope(inherit))
                    {
                        Assert.Same(outer.Repository, inner.Repository);
                    }
                    // This would fail if disposing the inner scope had closed the outer
                    // repository.
                    Assert.Equal(0, outer.Repository.Count<ILimitTracker>());
                }
            }
        }

        /// <summary>A context editing one limit count by its id.</summary>
        private class RemainingContext : DataContextBase
        {
            public Guid Id;

            /// <summary>
            /// Null when no row has Id, as the test below relies on.
            /// </summary>
            public ILimitRemaining Remaining => EditSingleOrDefault(() => Remaining, Id);
        }

        [Fact]
        public void A_context_whose_edited_row_is_missing_is_unmodified_and_saves()
        {
            using (var engine = new DatabaseEngine(c => c.ConnectTo(TestDatabases.Create("SQLite")).WithModelAndStructure(new LimitTrackingStructure(1)).AsDefaultEngine()))
            {
                engine.Initialize();
                // A new Guid, so no row in the fresh database matches.
                using (var context = new RemainingContext { Id = Guid.NewGuid() })
                {
                    Assert.Null(context.Remaining);
                    Assert.False(context.IsModified);
                    // With nothing edited, saving still reports success.
                    Assert.True(context.SaveAndFlush());
                }
            }
        }
    }
}
