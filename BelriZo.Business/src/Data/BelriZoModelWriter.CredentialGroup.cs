/*
 * Fills in the CredentialGroup members of BelriZoModelWriter, each a one-call forward to a generic
 * helper of the class with ICredentialGroup as the entity type; there are no argument checks or
 * shared state here. Readers get LINQ and NHibernate criteria queries, list, any, count, single
 * and proxy reads. They also get NHibernate.Envers revision access: GetCredentialGroupRevisions
 * lists Int64 revision numbers that SingleCredentialGroupAtRevision and
 * QueryCredentialGroupsAtRevision take back. Writers get create, update, save, merge and delete,
 * most in plain and AndFlush forms, plus table locks.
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
        System.Linq.IQueryable<ICredentialGroup> IBelriZoModelReaderBase.CredentialGroups
        {
            // Returns a deferred IQueryable, built anew by Linq<ICredentialGroup>() on each read
            // of the property.
            get { return Linq<ICredentialGroup>(); }
        }
        ICriteria IBelriZoModelReaderBase.CredentialGroupCriteriaQuery()
        {
            return Criteria<ICredentialGroup>();
        }
        IReadOnlyList<ICredentialGroup> IBelriZoModelReaderBase.ListCredentialGroups()
        {
            return List<ICredentialGroup>();
        }
        bool IBelriZoModelReaderBase.AnyCredentialGroups()
        {
            // Takes no filter and forwards to Any<ICredentialGroup>() without arguments.
            return Any<ICredentialGroup>();
        }
        Int64 IBelriZoModelReaderBase.CountCredentialGroups()
        {
            return Count<ICredentialGroup>();
        }
        ICredentialGroup IBelriZoModelReaderBase.SingleCredentialGroup()
        {
            return Single<ICredentialGroup>();
        }
        ICredentialGroup IBelriZoModelReaderBase.SingleCredentialGroup(Guid id)
        {
            return Single<ICredentialGroup>(id);
        }
        ICredentialGroup IBelriZoModelReaderBase.SingleOrDefaultCredentialGroup(Guid id)
        {
            return SingleOrDefault<ICredentialGroup>(id);
        }
        ICredentialGroup IBelriZoModelReaderBase.NewCredentialGroup()
        {
            // Only builds the instance through New<ICredentialGroup>(); it is not passed to
            // Create, Save or Merge here.
            return New<ICredentialGroup>();
        }
        ICredentialGroup IBelriZoModelReader.CredentialGroupProxy(Guid id)
        {
            return GetProxy<ICredentialGroup>(id);
        }
        IEnumerable<Int64> IBelriZoModelReader.GetCredentialGroupRevisions(Guid id)
        {
            // Pair each returned number with the same id when calling
            // SingleCredentialGroupAtRevision.
            return GetRevisions<ICredentialGroup>(id);
        }
        ICredentialGroup IBelriZoModelReader.SingleCredentialGroupAtRevision(Guid id, Int64 revision)
        {
            return SingleAtRevision<ICredentialGroup>(id, revision);
        }
        IAuditQuery IBelriZoModelReader.QueryRevisionsOfCredentialGroups(bool entitiesOnly, bool includeDeleted)
        {
            // The flags are forwarded in the given order; because both are bools, a swap would
            // still compile.
            return QueryRevisionsOfType<ICredentialGroup>(entitiesOnly, includeDeleted);
        }
        IAuditQuery IBelriZoModelReader.QueryCredentialGroupsAtRevision(Int64 revision, bool includeUnchanged)
        {
            // includeUnchanged is passed as given, and the IAuditQuery is returned for the caller
            // to refine and run.
            return QueryTypeAtRevision<ICredentialGroup>(revision, includeUnchanged);
        }
        void IBelriZoModelWriterBase.Create(ICredentialGroup entity)
        {
            Create(entity);
        }
        void IBelriZoModelWriterBase.Update(ICredentialGroup entity)
        {
            Update(entity);
        }
        void IBelriZoModelWriterBase.Delete(ICredentialGroup entity)
        {
            Delete(entity);
        }
        void IBelriZoModelWriterBase.DeleteCredentialGroupById(Guid id)
        {
            // Needs the explicit type argument, because a Guid leaves the generic nothing to infer
            // from.
            DeleteById<ICredentialGroup>(id);
        }
        void IBelriZoModelWriter.Create(ICredentialGroup entity, Guid id)
        {
            // Explicit implementation members are not visible by simple name, so this call binds
            // to the class's own Create rather than recursing.
            Create(entity, id);
        }
        void IBelriZoModelWriter.CreateAndFlush(ICredentialGroup entity)
        {
            CreateAndFlush(entity);
        }
        void IBelriZoModelWriter.CreateAndFlush(ICredentialGroup entity, Guid id)
        {
            CreateAndFlush(entity, id);
        }
        void IBelriZoModelWriter.UpdateAndFlush(ICredentialGroup entity)
        {
            UpdateAndFlush(entity);
        }
        void IBelriZoModelWriter.Save(ICredentialGroup entity)
        {
            Save(entity);
        }
        void IBelriZoModelWriter.SaveAndFlush(ICredentialGroup entity)
        {
            SaveAndFlush(entity);
        }
        ICredentialGroup IBelriZoModelWriter.Merge(ICredentialGroup entity)
        {
            return Merge(entity);
        }
        ICredentialGroup IBelriZoModelWriter.MergeAndFlush(ICredentialGroup entity)
        {
            // Gives back MergeAndFlush's result, not the argument.
            return MergeAndFlush(entity);
        }
        void IBelriZoModelWriter.DeleteAndFlush(ICredentialGroup entity)
        {
            DeleteAndFlush(entity);
        }
        void IBelriZoModelWriter.DeleteCredentialGroupByIdAndFlush(Guid id)
        {
            DeleteByIdAndFlush<ICredentialGroup>(id);
        }
        void IBelriZoModelWriter.LockCredentialGroupTable()
        {
            Lock<ICredentialGroup>();
        }
        void IBelriZoModelWriter.LockCredentialGroupTable(TableLockLevel lockLevel)
        {
            // lockLevel passes through unchanged.
            Lock<ICredentialGroup>(lockLevel);
        }
    }
}
