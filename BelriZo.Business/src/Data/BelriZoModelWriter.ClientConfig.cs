/*
 * Supplies the ClientConfig members of BelriZoModelWriter, each forwarding to a generic helper of
 * the class with IClientConfig as the entity type and keeping no state. Besides current-state
 * reads and writes, it offers a LINQ entry point and NHibernate.Envers revision access.
 * GetClientConfigRevisions yields Int64 revision numbers, the same type that
 * SingleClientConfigAtRevision and QueryClientConfigsAtRevision accept. The revision, proxy,
 * flush, save, merge and lock operations are reachable only through IBelriZoModelReader or
 * IBelriZoModelWriter, not through their Base interfaces.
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
        System.Linq.IQueryable<IClientConfig> IBelriZoModelReaderBase.ClientConfigs
        {
            // The getter runs Linq<IClientConfig>() on each read and returns an IQueryable, so
            // filters the caller composes on it execute only when the query is enumerated.
            get { return Linq<IClientConfig>(); }
        }
        ICriteria IBelriZoModelReaderBase.ClientConfigCriteriaQuery()
        {
            return Criteria<IClientConfig>();
        }
        IReadOnlyList<IClientConfig> IBelriZoModelReaderBase.ListClientConfigs()
        {
            return List<IClientConfig>();
        }
        bool IBelriZoModelReaderBase.AnyClientConfigs()
        {
            return Any<IClientConfig>();
        }
        Int64 IBelriZoModelReaderBase.CountClientConfigs()
        {
            return Count<IClientConfig>();
        }
        IClientConfig IBelriZoModelReaderBase.SingleClientConfig()
        {
            return Single<IClientConfig>();
        }
        IClientConfig IBelriZoModelReaderBase.SingleClientConfig(Guid id)
        {
            return Single<IClientConfig>(id);
        }
        IClientConfig IBelriZoModelReaderBase.SingleOrDefaultClientConfig(Guid id)
        {
            return SingleOrDefault<IClientConfig>(id);
        }
        IClientConfig IBelriZoModelReaderBase.NewClientConfig()
        {
            return New<IClientConfig>();
        }
        IClientConfig IBelriZoModelReader.ClientConfigProxy(Guid id)
        {
            return GetProxy<IClientConfig>(id);
        }
        IEnumerable<Int64> IBelriZoModelReader.GetClientConfigRevisions(Guid id)
        {
            // Each returned number can be passed, together with the same id, to
            // SingleClientConfigAtRevision below.
            return GetRevisions<IClientConfig>(id);
        }
        IClientConfig IBelriZoModelReader.SingleClientConfigAtRevision(Guid id, Int64 revision)
        {
            return SingleAtRevision<IClientConfig>(id, revision);
        }
        IAuditQuery IBelriZoModelReader.QueryRevisionsOfClientConfigs(bool entitiesOnly, bool includeDeleted)
        {
            // Both flags go through in the same order; because both are bools, a swapped pair here
            // would still compile.
            return QueryRevisionsOfType<IClientConfig>(entitiesOnly, includeDeleted);
        }
        IAuditQuery IBelriZoModelReader.QueryClientConfigsAtRevision(Int64 revision, bool includeUnchanged)
        {
            // The IAuditQuery comes back unexecuted, for the caller to add criteria and run it;
            // includeUnchanged is forwarded as given.
            return QueryTypeAtRevision<IClientConfig>(revision, includeUnchanged);
        }
        void IBelriZoModelWriterBase.Create(IClientConfig entity)
        {
            // As an explicit implementation, this member is not found by the simple name Create,
            // so the call binds to the class's own Create rather than to itself.
            Create(entity);
        }
        void IBelriZoModelWriterBase.Update(IClientConfig entity)
        {
            Update(entity);
        }
        void IBelriZoModelWriterBase.Delete(IClientConfig entity)
        {
            Delete(entity);
        }
        void IBelriZoModelWriterBase.DeleteClientConfigById(Guid id)
        {
            // The explicit IClientConfig type argument is required because the Guid alone cannot
            // tell the generic which entity type to delete.
            DeleteById<IClientConfig>(id);
        }
        void IBelriZoModelWriter.Create(IClientConfig entity, Guid id)
        {
            Create(entity, id);
        }
        void IBelriZoModelWriter.CreateAndFlush(IClientConfig entity)
        {
            CreateAndFlush(entity);
        }
        void IBelriZoModelWriter.CreateAndFlush(IClientConfig entity, Guid id)
        {
            CreateAndFlush(entity, id);
        }
        void IBelriZoModelWriter.UpdateAndFlush(IClientConfig entity)
        {
            UpdateAndFlush(entity);
        }
        void IBelriZoModelWriter.Save(IClientConfig entity)
        {
            Save(entity);
        }
        void IBelriZoModelWriter.SaveAndFlush(IClientConfig entity)
        {
            SaveAndFlush(entity);
        }
        IClientConfig IBelriZoModelWriter.Merge(IClientConfig entity)
        {
            // Returns Merge's result, typed as IClientConfig, not the argument passed in.
            return Merge(entity);
        }
        IClientConfig IBelriZoModelWriter.MergeAndFlush(IClientConfig entity)
        {
            return MergeAndFlush(entity);
        }
        void IBelriZoModelWriter.DeleteAndFlush(IClientConfig entity)
        {
            DeleteAndFlush(entity);
        }
        void IBelriZoModelWriter.DeleteClientConfigByIdAndFlush(Guid id)
        {
            DeleteByIdAndFlush<IClientConfig>(id);
        }
        void IBelriZoModelWriter.LockClientConfigTable()
        {
            Lock<IClientConfig>();
        }
        void IBelriZoModelWriter.LockClientConfigTable(TableLockLevel lockLevel)
        {
            // lockLevel is forwarded unchanged to Lock<IClientConfig>.
            Lock<IClientConfig>(lockLevel);
        }
    }
}
