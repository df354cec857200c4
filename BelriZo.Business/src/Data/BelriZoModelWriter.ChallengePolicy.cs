/*
 * Gives BelriZoModelWriter its ChallengePolicy operations. Each member implements one interface
 * method by forwarding straight to a generic helper of the class, with IChallengePolicy as the
 * entity type, and adds no checks or state of its own. Reads cover criteria, listing, any, count,
 * single lookups, proxies and new instances. Writes cover create, update, save, merge, delete and
 * table locks, and most of them have an AndFlush twin. This file has no LINQ property and no
 * revision queries for this entity.
 */
using Castle.Components.DictionaryAdapter;
using MelveTec;
using MelveTec.Typed;
using BeltaTor.Model;
using Pleasant.Licensing;
using Pleasant.Processing.Database;
using Pleasant.Templating;
using Pleasant.VirtualFileSystem;
using System;
using System.Collections.Generic;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Envers.Query;

namespace BelriZo.Business.Data
{
    internal sealed partial class BelriZoModelWriter : TypedWriter, IBelriZoModelWriter
    {
        /// <summary>
        /// The class declares sealed only in this part, but in C# the modifier applies to every
        /// partial part. All the members here are explicit interface implementations, so callers
        /// reach them only through IBelriZoModelReaderBase, IBelriZoModelReader,
        /// IBelriZoModelWriterBase or IBelriZoModelWriter.
        /// </summary>
        ICriteria IBelriZoModelReaderBase.ChallengePolicyCriteriaQuery()
        {
            // The result is an NHibernate ICriteria rooted at IChallengePolicy, not a list, so the
            // caller adds restrictions, ordering or paging and then runs it with List or
            // UniqueResult.
            return Criteria<IChallengePolicy>();
        }
        IReadOnlyList<IChallengePolicy> IBelriZoModelReaderBase.ListChallengePolicies()
        {
            return List<IChallengePolicy>();
        }
        bool IBelriZoModelReaderBase.AnyChallengePolicies()
        {
            return Any<IChallengePolicy>();
        }
        Int64 IBelriZoModelReaderBase.CountChallengePolicies()
        {
            return Count<IChallengePolicy>();
        }
        IChallengePolicy IBelriZoModelReaderBase.SingleChallengePolicy()
        {
            return Single<IChallengePolicy>();
        }
        IChallengePolicy IBelriZoModelReaderBase.SingleChallengePolicy(Guid id)
        {
            return Single<IChallengePolicy>(id);
        }
        IChallengePolicy IBelriZoModelReaderBase.SingleOrDefaultChallengePolicy(Guid id)
        {
            return SingleOrDefault<IChallengePolicy>(id);
        }
        IChallengePolicy IBelriZoModelReaderBase.NewChallengePolicy()
        {
            return New<IChallengePolicy>();
        }
        IChallengePolicy IBelriZoModelReader.ChallengePolicyProxy(Guid id)
        {
            return GetProxy<IChallengePolicy>(id);
        }
        void IBelriZoModelWriterBase.Create(IChallengePolicy entity)
        {
            // Inside an explicit implementation the simple name Create cannot bind back to this
            // method, so the call reaches the class's own Create; if these became public implicit
            // members, such calls would recurse into themselves.
            Create(entity);
        }
        void IBelriZoModelWriterBase.Update(IChallengePolicy entity)
        {
            Update(entity);
        }
        void IBelriZoModelWriterBase.Delete(IChallengePolicy entity)
        {
            Delete(entity);
        }
        void IBelriZoModelWriterBase.DeleteChallengePolicyById(Guid id)
        {
            // The type argument must be written out because a bare Guid gives the generic nothing
            // to infer the entity type from.
            DeleteById<IChallengePolicy>(id);
        }
        void IBelriZoModelWriter.Create(IChallengePolicy entity, Guid id)
        {
            Create(entity, id);
        }
        void IBelriZoModelWriter.CreateAndFlush(IChallengePolicy entity)
        {
            CreateAndFlush(entity);
        }
        void IBelriZoModelWriter.CreateAndFlush(IChallengePolicy entity, Guid id)
        {
            CreateAndFlush(entity, id);
        }
        void IBelriZoModelWriter.UpdateAndFlush(IChallengePolicy entity)
        {
            UpdateAndFlush(entity);
        }
        void IBelriZoModelWriter.Save(IChallengePolicy entity)
        {
            Save(entity);
        }
        void IBelriZoModelWriter.SaveAndFlush(IChallengePolicy entity)
        {
            SaveAndFlush(entity);
        }
        IChallengePolicy IBelriZoModelWriter.Merge(IChallengePolicy entity)
        {
            // Hands back what the class's Merge returns, not the argument; this compiles only
            // because that result converts implicitly to IChallengePolicy.
            return Merge(entity);
        }
        IChallengePolicy IBelriZoModelWriter.MergeAndFlush(IChallengePolicy entity)
        {
            return MergeAndFlush(entity);
        }
        void IBelriZoModelWriter.DeleteAndFlush(IChallengePolicy entity)
        {
            DeleteAndFlush(entity);
        }
        void IBelriZoModelWriter.DeleteChallengePolicyByIdAndFlush(Guid id)
        {
            DeleteByIdAndFlush<IChallengePolicy>(id);
        }
        void IBelriZoModelWriter.LockChallengePolicyTable()
        {
            Lock<IChallengePolicy>();
        }
        void IBelriZoModelWriter.LockChallengePolicyTable(TableLockLevel lockLevel)
        {
            // The lock level goes through unchanged, while the overload above leaves the level to
            // Lock<IChallengePolicy>().
            Lock<IChallengePolicy>(lockLevel);
        }
    }
}
