/*
 * Connects the CredentialAccessToken entity to BelriZoModelWriter by implementing its interface
 * methods as single forwards to generic helpers of the class, with ICredentialAccessToken as the
 * type argument. It provides the LINQ and criteria reads, list, any, count, single, proxy and
 * new-instance calls. It also provides the create, update, save, merge, delete and lock writes.
 * Unlike the Credential or CredentialGroup entities, this file exposes no revision or audit
 * queries for access tokens, so their history cannot be read through these members.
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
        System.Linq.IQueryable<ICredentialAccessToken> IBelriZoModelReaderBase.CredentialAccessTokens
        {
            // The getter calls Linq<ICredentialAccessToken>() each time it is read and returns a
            // deferred query that runs on enumeration.
            get { return Linq<ICredentialAccessToken>(); }
        }
        ICriteria IBelriZoModelReaderBase.CredentialAccessTokenCriteriaQuery()
        {
            return Criteria<ICredentialAccessToken>();
        }
        IReadOnlyList<ICredentialAccessToken> IBelriZoModelReaderBase.ListCredentialAccessTokens()
        {
            return List<ICredentialAccessToken>();
        }
        bool IBelriZoModelReaderBase.AnyCredentialAccessTokens()
        {
            return Any<ICredentialAccessToken>();
        }
        Int64 IBelriZoModelReaderBase.CountCredentialAccessTokens()
        {
            // Counts without any filter and returns the total as Int64.
            return Count<ICredentialAccessToken>();
        }
        ICredentialAccessToken IBelriZoModelReaderBase.SingleCredentialAccessToken()
        {
            return Single<ICredentialAccessToken>();
        }
        ICredentialAccessToken IBelriZoModelReaderBase.SingleCredentialAccessToken(Guid id)
        {
            return Single<ICredentialAccessToken>(id);
        }
        ICredentialAccessToken IBelriZoModelReaderBase.SingleOrDefaultCredentialAccessToken(Guid id)
        {
            // Forwards the id the same way as SingleCredentialAccessToken(Guid), but routes it to
            // SingleOrDefault<ICredentialAccessToken>.
            return SingleOrDefault<ICredentialAccessToken>(id);
        }
        ICredentialAccessToken IBelriZoModelReaderBase.NewCredentialAccessToken()
        {
            return New<ICredentialAccessToken>();
        }
        ICredentialAccessToken IBelriZoModelReader.CredentialAccessTokenProxy(Guid id)
        {
            // Proxies are offered only through IBelriZoModelReader, not through its Base
            // interface.
            return GetProxy<ICredentialAccessToken>(id);
        }
        void IBelriZoModelWriterBase.Create(ICredentialAccessToken entity)
        {
            Create(entity);
        }
        void IBelriZoModelWriterBase.Update(ICredentialAccessToken entity)
        {
            Update(entity);
        }
        void IBelriZoModelWriterBase.Delete(ICredentialAccessToken entity)
        {
            Delete(entity);
        }
        void IBelriZoModelWriterBase.DeleteCredentialAccessTokenById(Guid id)
        {
            // The explicit type argument tells the generic which entity the Guid belongs to, since
            // it cannot be inferred.
            DeleteById<ICredentialAccessToken>(id);
        }
        void IBelriZoModelWriter.Create(ICredentialAccessToken entity, Guid id)
        {
            Create(entity, id);
        }
        void IBelriZoModelWriter.CreateAndFlush(ICredentialAccessToken entity)
        {
            CreateAndFlush(entity);
        }
        void IBelriZoModelWriter.CreateAndFlush(ICredentialAccessToken entity, Guid id)
        {
            // Combines the explicit Guid of Create(entity, id) with the AndFlush form; only
            // IBelriZoModelWriter exposes it.
            CreateAndFlush(entity, id);
        }
        void IBelriZoModelWriter.UpdateAndFlush(ICredentialAccessToken entity)
        {
            UpdateAndFlush(entity);
        }
        void IBelriZoModelWriter.Save(ICredentialAccessToken entity)
        {
            Save(entity);
        }
        void IBelriZoModelWriter.SaveAndFlush(ICredentialAccessToken entity)
        {
            SaveAndFlush(entity);
        }
        ICredentialAccessToken IBelriZoModelWriter.Merge(ICredentialAccessToken entity)
        {
            return Merge(entity);
        }
        ICredentialAccessToken IBelriZoModelWriter.MergeAndFlush(ICredentialAccessToken entity)
        {
            // Returns the helper's result, not the argument.
            return MergeAndFlush(entity);
        }
        void IBelriZoModelWriter.DeleteAndFlush(ICredentialAccessToken entity)
        {
            DeleteAndFlush(entity);
        }
        void IBelriZoModelWriter.DeleteCredentialAccessTokenByIdAndFlush(Guid id)
        {
            DeleteByIdAndFlush<ICredentialAccessToken>(id);
        }
        void IBelriZoModelWriter.LockCredentialAccessTokenTable()
        {
            Lock<ICredentialAccessToken>();
        }
        void IBelriZoModelWriter.LockCredentialAccessTokenTable(TableLockLevel lockLevel)
        {
            // lockLevel is forwarded unchanged.
            Lock<ICredentialAccessToken>(lockLevel);
        }
    }
}
