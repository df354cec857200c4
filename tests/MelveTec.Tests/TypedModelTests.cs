using System;
using System.IO;
using System.Linq;
using MelveTec.LimitTracking;
using MelveTec.Typed;
using Pleasant.DependencyInjection;
using SelviTia.Support.Wpf;
using Xunit;

namespace MelveTec.Tests
{
    /// <summary>Registers the limit tracking model's session factory on a SQLite file, as a program does.</summary>
    public class TypedModelModule : ITypeMappingModule
    {
        /// <summary>
        /// Static, so both tests in this class share one file; each uses its own limit Key, so
        /// their rows stay apart.
        /// </summary>
        public static readonly ConnectionInfo Connection = new ConnectionInfo("SQLite", DatabaseSQLite.BuildConnectionString(Path.Combine(Path.GetTempPath(), "melvetec-typed-" + Guid.NewGuid().ToString("N") + ".db")));

        public TypeMappingModuleLevel Level => new ApplicationModuleLevel();

        public void Build(TypeMappingCollection typeMappings)
        {
            // The session factory of the model is bound to that file.
            typeMappings.RegisterLimitTrackingModel(b => b.ConnectTo(Connection));
        }

        public void BuildDebug(TypeMappingCollection typeMappings)
        {
        }
    }

    public class TypedModelTests : ContainerTests
    {
        [Fact]
        public void A_relation_set_from_one_side_is_saved_on_both_and_the_observable_bag_comes_back_on_reload()
        {
            // Creating the tables comes before any session is opened on the file.
            using (var database = Database.Create(TypedModelModule.Connection))
            {
                database.ApplyStructure(new LimitTrackingStructure(1));
            }
            var factory = Service.Get<ILimitTrackingModelSessionFactory>();
            Guid trackerId;
            using (var writer = factory.CreateWriter())
            {
                var remaining = writer.NewLimitRemaining();
                remaining.Key = "seats";
                var tracker = writer.NewLimitTracker();
                tracker.Hash = "h1";
                tracker.LimitRemainings.Add(remaining);
                // Adding on one side sets the other side in memory, before anything is saved.
                Assert.Same(tracker, remaining.LimitTrackers.Single());
                writer.Create(remaining);
                writer.Create(tracker);
                writer.FlushAndCommit();
                trackerId = tracker.Id;
            }

            using (var reader = factory.CreateReader())
            {
                var tracker = reader.SingleLimitTracker(trackerId);
                var changes = 0;
                // The bag comes back from the database with change events; one removal raises
                // exactly one.
                tracker.LimitRemainings.CollectionChanged += (sender, e) => changes++;
                Assert.Equal("seats", tracker.LimitRemainings.Single().Key);
                Assert.Same(tracker, tracker.LimitRemainings.Single().LimitTrackers.Single());
                tracker.LimitRemainings.Remove(tracker.LimitRemainings.Single());
                Assert.Equal(1, changes);

                // Typed readers take the new HqlModes only; a null named parameter becomes IS NULL.
                Assert.Throws<ArgumentException>(() => reader.HqlQuery("from LimitTracker t where t.Key = ?", HqlMode.PreparseNullParameters, new object[] { null }));
                Assert.Equal("h1", reader.HqlQuery("from LimitTracker t where t.Key = :key", HqlMode.NullParameterCSharpEquality, new QueryParam("key", null)).List<ILimitTracker>().Single().Hash);
            }

            // Increment counts one use on each linked limit, in a transaction of its own (SQLite
            // takes one writer at a time, so the reader is done first).
            ILimitTracker loaded;
            using (var reader = factory.CreateReader())
            {
                loaded = reader.SingleLimitTracker(trackerId);
                // The links are loaded while the reader is open, because Increment runs only after
                // it is disposed.
                Assert.Single(loaded.LimitRemainings);
            }
            loaded.Increment();
            using (var reader = factory.CreateReader())
            {
                // Consumed goes from 0 to 1.
                Assert.Equal(1, reader.LimitRemainings.Single(r => r.Key == "seats").Consumed);
            }
        }

        [Fact]
        public void Increment_refuses_to_go_past_a_limit()
        {
            using (var database = Database.Create(TypedModelModule.Connection))
            {
                database.ApplyStructure(new LimitTrackingStructure(1));
            }
            // The first call takes 2 of 3; the second would make 4, which is over 3, so it throws
            // and Consumed stays 2.
            LimitTracker.Increment(2, new LimitDescriptor("licences", 3, "Licences"));
            Assert.Throws<InvalidOperationException>(() => LimitTracker.Increment(2, new LimitDescriptor("licences", 3, "Licences")));
            using (var reader = Service.Get<ILimitTrackingModelSessionFactory>().CreateReader())
            {
                Assert.Equal(2, reader.LimitRemainings.Single(r => r.Key == "licences").Consumed);
            }
        }
    }
}
