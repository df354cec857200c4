/*
 * Adapts an existing DataRepository to the IBaseModelWriter interface by forwarding HQL queries,
 * the isolation level, HQL deletes and flushes to the wrapped repository. The repository's creator
 * keeps the transaction, so both commit paths throw and Dispose does nothing; callers can flush
 * here but must commit elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelveTec.Typed;

namespace MelveTec
{
    [Obsolete("Inject the typed repository factory directly.")]
    internal sealed class DataRepositoryBaseModelWriter : IBaseModelWriter
    {
        /// <summary>
        /// Must not be null, as the constructor checks; every interface member delegates to this
        /// one repository, and it is never replaced.
        /// </summary>
        private readonly DataRepository _repo;


        public DataRepositoryBaseModelWriter(DataRepository repo)
        {
            if (repo == null) throw new ArgumentNullException("repo");
            _repo = repo;
        }


        /// <summary>
        /// Reading Cache through this wrapper throws NotImplementedException, so code that reads
        /// the reader cache cannot run against it.
        /// </summary>
        IDictionary<object, object> IReaderBase.Cache
        {
            get { throw new NotImplementedException(); }
        }

        IsolationLevel? IReaderBase.TransactionIsolationLevel
        {
            get { return _repo.TransactionIsolationLevel; }
        }

        NHibernate.IQuery IReaderBase.HqlQuery(string hqlQuery)
        {
            return _repo.Hql(hqlQuery);
        }

        NHibernate.IQuery IReaderBase.HqlQuery(string hqlQuery, HqlMode mode, params object[] parameters)
        {
            // The repository's Hql takes the mode first and the query text second, so the
            // arguments are reordered here.
            return _repo.Hql(mode, hqlQuery, parameters);
        }

        NHibernate.IQuery IReaderBase.HqlQuery(string hqlQuery, HqlMode mode, params QueryParam[] namedParameters)
        {
            return _repo.Hql(mode, hqlQuery, namedParameters);
        }


        void IWriterBase.Commit()
        {
            throw new NotImplementedException("The transaction must be committed by the TransactionDataScope or creator of the transaction when using the DataRepository wrapper.");
        }


        int IWriter.HqlDelete(string hqlQuery)
        {
            _repo.DeleteUsingHql(hqlQuery);

            // The delete using hql query API used throws away the integer count anyway... so just assume everything went fine
            return 0;
        }

        void IWriter.Flush()
        {
            // Flush is the only way to finish writes through this wrapper; it sends pending
            // changes inside the creator's transaction.
            _repo.Flush();
        }

        void IWriter.FlushAndCommit()
        {
            throw new NotImplementedException("The transaction must be committed by the TransactionDataScope or creator of the transaction when using the DataRepository wrapper.");
        }


        void IDisposable.Dispose()
        {
            // Nothing to dispose of here, creator owns this
        }
    }
}
