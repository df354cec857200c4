/*
 * Carries the ConfigRule operations of BelriZoModelWriter. Each member is a one-line forward to a
 * generic helper of the class with IConfigRule as the type argument, so behaviour on null, missing
 * ids or duplicates is whatever those helpers do. It offers the same set as the other revisioned
 * entities here: LINQ and criteria queries, list, any, count and single reads, proxies and
 * Int64-keyed revision lookups. On the write side it has create, update, save, merge, delete and
 * table locks.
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
        System.Linq.IQueryable<IConfigRule> IBelriZoModelReaderBase.ConfigRules
        {
            // Returns a deferred IQueryable: nothing runs until the caller enumerates it, and each
            // read of the getter calls Linq<IConfigRule>() anew.
            get { return Linq<IConfigRule>(); }
        }
        ICriteria IBelriZoModelReaderBase.ConfigRuleCriteriaQuery()
        {
            return Criteria<IConfigRule>();
        }
        IReadOnlyList<IConfigRule> IBelriZoModelReaderBase.ListConfigRules()
        {
            // Takes no filter; to narrow the result before loading, go through ConfigRules or
            // ConfigRuleCriteriaQuery instead.
            return List<IConfigRule>();
        }
        bool IBelriZoModelReaderBase.AnyConfigRules()
        {
            return Any<IConfigRule>();
        }
        Int64 IBelriZoModelReaderBase.CountConfigRules()
        {
            return Count<IConfigRule>();
        }
        IConfigRule IBelriZoModelReaderBase.SingleConfigRule()
        {
            return Single<IConfigRule>();
        }
        IConfigRule IBelriZoModelReaderBase.SingleConfigRule(Guid id)
        {
            return Single<IConfigRule>(id);
        }
        IConfigRule IBelriZoModelReaderBase.SingleOrDefaultConfigRule(Guid id)
        {
            return SingleOrDefault<IConfigRule>(id);
        }
        IConfigRule IBelriZoModelReaderBase.NewConfigRule()
        {
            // Only returns what New<IConfigRule>() builds and passes nothing to Create or Save, so
            // persisting the new rule takes a separate call.
            return New<IConfigRule>();
        }
        IConfigRule IBelriZoModelReader.ConfigRuleProxy(Guid id)
        {
            return GetProxy<IConfigRule>(id);
        }
        IEnumerable<Int64> IBelriZoModelReader.GetConfigRuleRevisions(Guid id)
        {
            return GetRevisions<IConfigRule>(id);
        }
        IConfigRule IBelriZoModelReader.SingleConfigRuleAtRevision(Guid id, Int64 revision)
        {
            // The revision argument is of the Int64 kind that GetConfigRuleRevisions returns for
            // the same id.
            return SingleAtRevision<IConfigRule>(id, revision);
        }
        IAuditQuery IBelriZoModelReader.QueryRevisionsOfConfigRules(bool entitiesOnly, bool includeDeleted)
        {
            return QueryRevisionsOfType<IConfigRule>(entitiesOnly, includeDeleted);
        }
        IAuditQuery IBelriZoModelReader.QueryConfigRulesAtRevision(Int64 revision, bool includeUnchanged)
        {
            // Returns the audit query itself, for the caller to refine and execute.
            return QueryTypeAtRevision<IConfigRule>(revision, includeUnchanged);
        }
        void IBelriZoModelWriterBase.Create(IConfigRule entity)
        {
            Create(entity);
        }
        void IBelriZoModelWriterBase.Update(IConfigRule entity)
        {
            Update(entity);
        }
        void IBelriZoModelWriterBase.Delete(IConfigRule entity)
        {
            Delete(entity);
        }
        void IBelriZoModelWriterBase.DeleteConfigRuleById(Guid id)
        {
            // A Guid gives the generic nothing to infer from, hence the explicit IConfigRule.
            DeleteById<IConfigRule>(id);
        }
        void IBelriZoModelWriter.Create(IConfigRule entity, Guid id)
        {
            // This overload, which supplies the Guid, is only on IBelriZoModelWriter; callers
            // through IBelriZoModelWriterBase reach only the id-less Create here.
            Create(entity, id);
        }
        void IBelriZoModelWriter.CreateAndFlush(IConfigRule entity)
        {
            CreateAndFlush(entity);
        }
        void IBelriZoModelWriter.CreateAndFlush(IConfigRule entity, Guid id)
        {
            CreateAndFlush(entity, id);
        }
        void IBelriZoModelWriter.UpdateAndFlush(IConfigRule entity)
        {
            UpdateAndFlush(entity);
        }
        void IBelriZoModelWriter.Save(IConfigRule entity)
        {
            Save(entity);
        }
        void IBelriZoModelWriter.SaveAndFlush(IConfigRule entity)
        {
            SaveAndFlush(entity);
        }
        IConfigRule IBelriZoModelWriter.Merge(IConfigRule entity)
        {
            // This member gives back Merge's return value, not the argument.
            return Merge(entity);
        }
        IConfigRule IBelriZoModelWriter.MergeAndFlush(IConfigRule entity)
        {
            return MergeAndFlush(entity);
        }
        void IBelriZoModelWriter.DeleteAndFlush(IConfigRule entity)
        {
            DeleteAndFlush(entity);
        }
        void IBelriZoModelWriter.DeleteConfigRuleByIdAndFlush(Guid id)
        {
            DeleteByIdAndFlush<IConfigRule>(id);
        }
        void IBelriZoModelWriter.LockConfigRuleTable()
        {
            Lock<IConfigRule>();
        }
        void IBelriZoModelWriter.LockConfigRuleTable(TableLockLevel lockLevel)
        {
            // lockLevel goes through unchanged.
            Lock<IConfigRule>(lockLevel);
        }
    }
}
