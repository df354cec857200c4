using System;
using System.Linq;
using Castle.ActiveRecord;
using MelveTec.Auditing;
using MelveTec.LimitTracking;
using SelviTia.Support;
using Xunit;

namespace MelveTec.Tests
{
    /// <summary>The revision entity of the audited test model.</summary>
    [ActiveRecord]
    public class TestRevision : IRevisionEntity
    {
        [PrimaryKey(PrimaryKeyType.Native)]
        public virtual long RevisionNumber { get; set; }

        [Property(NotNull = true)]
        public virtual DateTime RevisionDate { get; set; }
    }

    /// <summary>The limit tracking model with the history of its counts kept.</summary>
    public class AuditedLimitTrackingStructure : LimitTrackingStructure
    {
        public AuditedLimitTrackingStructure() : base(1)
        {
        }

        public override ModelInformation GetModelInformation()
        {
            // LimitRemaining is the type whose changes get revisions. TestRevision holds each
            // revision's number and date.
            return new ModelInformation(LimitTrackingModelHelper.GetTypes().Concat(new[] { typeof(TestRevision) }).ToArray(), new[] { typeof(LimitRemaining) },
                LimitTrackingModelHelper.GetConcreteTypeMap(), new RevisionEntityInformation(typeof(TestRevision), "RevisionNumber", "RevisionDate"), LimitTrackingModelHelper.GetAuditRelationInfo());
        }
    }

    public class AuditTests : ContainerTests
    {
        [Theory]
        [InlineData("PostgreSQL")]
        [InlineData("SQLite")]
        public void Each_flushed_change_of_an_audited_entity_is_a_revision_that_can_be_read_back(string type)
        {
            var structure = new AuditedLimitTrackingStructure();
            // The same run goes against both database types.
            using (var engine = new DatabaseEngine(c => c.ConnectTo(TestDatabases.Create(type)).WithModel(structure.GetModelInformation()).WithStructure(structure).AsDefaultEngine()))
            {
                engine.Initialize();
                Guid id;
                using (var scope = new DataScope(RepoSource.New()))
                {
                    var remaining = scope.Repository.New<ILimitRemaining>();
                    remaining.Key = "seats";
                    // The create and the update are flushed apart, so each is a revision: Consumed
                    // 0, then 3.
                    scope.Repository.CreateAndFlush(remaining);
                    remaining.Consumed = 3;
                    scope.Repository.UpdateAndFlush(remaining);
                    id = remaining.Id;
                }
                using (var scope = new DataScope(RepoSource.New()))
                {
                    var revisions = scope.Repository.GetRevisions<ILimitRemaining>(id).ToList();
                    Assert.Equal(2, revisions.Count);
                    Assert.Equal(0, scope.Repository.SingleAtRevision<ILimitRemaining>(id, revisions[0]).Consumed);
                    Assert.Equal(3, scope.Repository.SingleAtRevision<ILimitRemaining>(id, revisions[1]).Consumed);
                    // The revisions of the whole type must give the same numbers, in the same
                    // order, as the entity's own list.
                    var history = scope.Repository.RevisionsForTypeQuery<ILimitRemaining>(false, true).GetResultsAsRevisions<ILimitRemaining>().ToList();
                    Assert.Equal(revisions, history.Select(r => r.RevisionNumber));
                    // RevisionDate is set when the change is flushed, so it is within a minute of
                    // now.
                    Assert.True(DateTimeOffset.UtcNow - history[1].RevisionDate < TimeSpan.FromMinutes(1));
                }
            }
        }
    }
}
