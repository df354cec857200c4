/*
 * Supplies the CommentTrigger members of BelriZoModelWriter: each implements one interface method
 * by forwarding directly to a generic helper of the class, with ICommentTrigger fixed as the
 * entity type. Reads range from a LINQ property and an NHibernate criteria query to list, any,
 * count, single and proxy lookups. They also include NHibernate.Envers revision queries keyed by
 * Int64 revision numbers. Writes come as create, update, save, merge and delete, mostly with an
 * AndFlush twin, plus table locks with an optional TableLockLevel.
 */
using Castle.Components.DictionaryAdapter;
using MelveTec;
using BeltaTor.Model;
using Pleasant.Licensing;
using Pleasant.Processing.Database;
using Pleasant.Templating;
using Pleasant.VirtualFileSystem;
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Envers.Query;

namespace BelriZo.Business.Data
{
    internal partial class BelriZoModelWriter : IBelriZoModelWriter
    {
        System.Linq.IQueryable<ICommentTrigger> IBelriZoModelReaderBase.CommentTriggers
        {
            // Each read of the property builds a new query through Linq<ICommentTrigger>();
            // nothing is cached here.
            get { return Linq<ICommentTrigger>(); }
        }
        ICriteria IBelriZoModelReaderBase.CommentTriggerCriteriaQuery()
        {
            // Returns the ICriteria itself, so the caller adds restrictions and ordering before
            // calling List or UniqueResult.
            return Criteria<ICommentTrigger>();
        }
        IReadOnlyList<ICommentTrigger> IBelriZoModelReaderBase.ListCommentTriggers()
        {
            return List<ICommentTrigger>();
        }
        bool IBelriZoModelReaderBase.AnyCommentTriggers()
        {
            return Any<ICommentTrigger>();
        }
        Int64 IBelriZoModelReaderBase.CountCommentTriggers()
        {
            // The Int64 return type leaves room for counts beyond Int32.MaxValue, with no
            // narrowing at this layer.
            return Count<ICommentTrigger>();
        }
        ICommentTrigger IBelriZoModelReaderBase.SingleCommentTrigger()
        {
            return Single<ICommentTrigger>();
        }
        ICommentTrigger IBelriZoModelReaderBase.SingleCommentTrigger(Guid id)
        {
            return Single<ICommentTrigger>(id);
        }
        ICommentTrigger IBelriZoModelReaderBase.SingleOrDefaultCommentTrigger(Guid id)
        {
            return SingleOrDefault<ICommentTrigger>(id);
        }
        ICommentTrigger IBelriZoModelReaderBase.NewCommentTrigger()
        {
            return New<ICommentTrigger>();
        }
        ICommentTrigger IBelriZoModelReader.CommentTriggerProxy(Guid id)
        {
            // Reachable only through IBelriZoModelReader; a caller holding IBelriZoModelReaderBase
            // has no proxy method.
            return GetProxy<ICommentTrigger>(id);
        }
        IEnumerable<Int64> IBelriZoModelReader.GetCommentTriggerRevisions(Guid id)
        {
            return GetRevisions<ICommentTrigger>(id);
        }
        ICommentTrigger IBelriZoModelReader.SingleCommentTriggerAtRevision(Guid id, Int64 revision)
        {
            // Takes an id together with a revision, such as one produced by
            // GetCommentTriggerRevisions above.
            return SingleAtRevision<ICommentTrigger>(id, revision);
        }
        IAuditQuery IBelriZoModelReader.QueryRevisionsOfCommentTriggers(bool entitiesOnly, bool includeDeleted)
        {
            // entitiesOnly and includeDeleted pass through by position, so their order here must
            // match the helper's parameters.
            return QueryRevisionsOfType<ICommentTrigger>(entitiesOnly, includeDeleted);
        }
        IAuditQuery IBelriZoModelReader.QueryCommentTriggersAtRevision(Int64 revision, bool includeUnchanged)
        {
            return QueryTypeAtRevision<ICommentTrigger>(revision, includeUnchanged);
        }
        void IBelriZoModelWriterBase.Create(ICommentTrigger entity)
        {
            Create(entity);
        }
        void IBelriZoModelWriterBase.Update(ICommentTrigger entity)
        {
            Update(entity);
        }
        void IBelriZoModelWriterBase.Delete(ICommentTrigger entity)
        {
            Delete(entity);
        }
        void IBelriZoModelWriterBase.DeleteCommentTriggerById(Guid id)
        {
            // ICommentTrigger is spelled out because a Guid argument leaves the generic nothing to
            // infer the type from.
            DeleteById<ICommentTrigger>(id);
        }
        void IBelriZoModelWriter.Create(ICommentTrigger entity, Guid id)
        {
            Create(entity, id);
        }
        void IBelriZoModelWriter.CreateAndFlush(ICommentTrigger entity)
        {
            CreateAndFlush(entity);
        }
        void IBelriZoModelWriter.CreateAndFlush(ICommentTrigger entity, Guid id)
        {
            CreateAndFlush(entity, id);
        }
        void IBelriZoModelWriter.UpdateAndFlush(ICommentTrigger entity)
        {
            // UpdateAndFlush exists only on IBelriZoModelWriter; code typed as
            // IBelriZoModelWriterBase can call only Update.
            UpdateAndFlush(entity);
        }
        void IBelriZoModelWriter.Save(ICommentTrigger entity)
        {
            Save(entity);
        }
        void IBelriZoModelWriter.SaveAndFlush(ICommentTrigger entity)
        {
            SaveAndFlush(entity);
        }
        ICommentTrigger IBelriZoModelWriter.Merge(ICommentTrigger entity)
        {
            return Merge(entity);
        }
        ICommentTrigger IBelriZoModelWriter.MergeAndFlush(ICommentTrigger entity)
        {
            return MergeAndFlush(entity);
        }
        void IBelriZoModelWriter.DeleteAndFlush(ICommentTrigger entity)
        {
            DeleteAndFlush(entity);
        }
        void IBelriZoModelWriter.DeleteCommentTriggerByIdAndFlush(Guid id)
        {
            DeleteByIdAndFlush<ICommentTrigger>(id);
        }
        void IBelriZoModelWriter.LockCommentTriggerTable()
        {
            Lock<ICommentTrigger>();
        }
        void IBelriZoModelWriter.LockCommentTriggerTable(TableLockLevel lockLevel)
        {
            // The TableLockLevel is passed on unchanged.
            Lock<ICommentTrigger>(lockLevel);
        }
    }
}
