/*
 * Exposes five entity types through the reader and writer interfaces: proxy root certificates,
 * proxy session records, questions, RDP target thumbprints and require-comment entries. It also
 * exposes a table lock for proxy redirect URLs. Each call is forwarded to the shared _repo field
 * with the matching generic type argument. Every member is an explicit interface implementation,
 * so it is reachable only through a reference typed as one of those interfaces, never through the
 * class itself. Apart from the revision members, which do not delegate, only the id lookups with a
 * new-instance fallback, the read-only list wrapping and the delete-by-id helpers do more than one
 * forward.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NHibernate;
using NHibernate.Envers.Query;
using NHibernate.Criterion;
using MelveTec;
using BeltaTor.Model;
using Pleasant.Processing.Database;
using Pleasant.Templating;
using Pleasant.VirtualFileSystem;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Delegating wrapper of <see cref="DataRepository"/> in order to enable a seamless switch to use <see cref="IBelriZoModelWriter{TMetaModel}"/> and <see cref="IBelriZoModelReader{TMetaModel}"/> implementations rather than using <see cref="DataRepository"/> directly.
    /// </summary>
    /// <remarks>Injectable <see cref="IBelriZoModelWriter"/>.</remarks>
    internal sealed partial class DataRepositoryBelriZoModelWriter : IBelriZoModelWriter
    {
#region IBelriZoModelWriter
    #region IUpdateableTableLock<IProxyRedirectUrl>

        /// <summary>
        /// Locks the proxy redirect URL table without naming a level, so the level used is whatever
        /// _repo.Lock applies when none is passed.
        /// </summary>
        void IBelriZoModelWriter.LockProxyRedirectUrlTable() => _repo.Lock<IProxyRedirectUrl>();

        /// <summary>
        /// Passes the caller's TableLockLevel through unchanged. This wrapper keeps no lock state,
        /// so how long the lock lasts and what it blocks are decided entirely by _repo.
        /// </summary>
        void IBelriZoModelWriter.LockProxyRedirectUrlTable(TableLockLevel lockLevel) => _repo.Lock<IProxyRedirectUrl>(lockLevel);

    #endregion IUpdateableTableLock<IProxyRedirectUrl>

#endregion IBelriZoModelWriter
#region IBelriZoModelReaderBase
    #region IQueryable<IProxyRootCertificate>

        /// <summary>
        /// Each read of this property calls _repo.Linq again, so every access yields a separate
        /// queryable. Filters composed on one access are not carried over to the next.
        /// </summary>
        IQueryable<IProxyRootCertificate> IBelriZoModelReaderBase.ProxyRootCertificates => _repo.Linq<IProxyRootCertificate>();

        /// <summary>
        /// Returns an NHibernate ICriteria rooted at IProxyRootCertificate, for callers that build
        /// restrictions and projections with the criteria API instead of LINQ.
        /// </summary>
        ICriteria IBelriZoModelReaderBase.ProxyRootCertificateCriteriaQuery() => _repo.Criteria<IProxyRootCertificate>();

        /// <summary>
        /// Wraps the list from _repo in a ReadOnlyCollection, which is a view over that list rather
        /// than a copy. Callers cannot add or remove through it. If _repo.List returned null, the
        /// ReadOnlyCollection constructor would throw ArgumentNullException.
        /// </summary>
        IReadOnlyList<IProxyRootCertificate> IBelriZoModelReaderBase.ListProxyRootCertificates() => new ReadOnlyCollection<IProxyRootCertificate>(_repo.List<IProxyRootCertificate>());
        bool IBelriZoModelReaderBase.AnyProxyRootCertificates() => _repo.Any<IProxyRootCertificate>();
        /// <summary>
        /// The count is a long, so a caller storing it in an int must handle values above
        /// Int32.MaxValue.
        /// </summary>
        long IBelriZoModelReaderBase.CountProxyRootCertificates() => _repo.Count<IProxyRootCertificate>();
        /// <summary>
        /// Forwards to _repo.Single with no filter. What happens when the table holds zero rows or
        /// several rows is decided by _repo, not here.
        /// </summary>
        IProxyRootCertificate IBelriZoModelReaderBase.SingleProxyRootCertificate() => _repo.Single<IProxyRootCertificate>();
        /// <summary>
        /// When SingleOrDefault yields null for the id, the ?? operator falls back to _repo.New, so
        /// a miss comes back as an instance rather than null. Example: an unknown id returns a
        /// fresh entity that this code does not tie to the requested id. Callers that must detect
        /// absence should use SingleOrDefaultProxyRootCertificate.
        /// </summary>
        IProxyRootCertificate IBelriZoModelReaderBase.SingleProxyRootCertificate(Guid id) => _repo.SingleOrDefault<IProxyRootCertificate>(id) ?? _repo.New<IProxyRootCertificate>();
        /// <summary>
        /// Plain key lookup with no fallback. A null result here is the signal that the overload
        /// above replaces with a new instance.
        /// </summary>
        IProxyRootCertificate IBelriZoModelReaderBase.SingleOrDefaultProxyRootCertificate(Guid id) => _repo.SingleOrDefault<IProxyRootCertificate>(id);

        /// <summary>
        /// Only asks _repo for an instance. Storing it is left to Create, Save or Merge.
        /// </summary>
        IProxyRootCertificate IBelriZoModelReaderBase.NewProxyRootCertificate() => _repo.New<IProxyRootCertificate>();

    #endregion IQueryable<IProxyRootCertificate>

#endregion IBelriZoModelReaderBase
#region IBelriZoModelReader
        /// <summary>
        /// Forwards to _repo.GetProxy for the id. Unlike SingleProxyRootCertificate(Guid) there is
        /// no ?? fallback, so whatever _repo returns for an unknown id reaches the caller
        /// unchanged.
        /// </summary>
        IProxyRootCertificate IBelriZoModelReader.ProxyRootCertificateProxy(Guid id) => _repo.GetProxy<IProxyRootCertificate>(id);

    #region IAudited<IProxyRootCertificate>

        /// <summary>
        /// Every audit member of this wrapper throws NotImplementedException. Callers needing
        /// revision history must use another IBelriZoModelReader implementation. Any code path that
        /// can reach these members fails at run time, not at compile time.
        /// </summary>
        IEnumerable<long> IBelriZoModelReader.GetProxyRootCertificateRevisions(Guid id) => throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        IProxyRootCertificate IBelriZoModelReader.SingleProxyRootCertificateAtRevision(Guid id, long revision) => throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");

        /// <summary>
        /// Both flags are ignored because the body throws before using them, so no combination of
        /// values changes the outcome.
        /// </summary>
        IAuditQuery IBelriZoModelReader.QueryRevisionsOfProxyRootCertificates(bool entitiesOnly, bool includeDeleted) => throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        /// <summary>
        /// revision and includeUnchanged are never read. The exception is raised for any value,
        /// including zero or a negative revision.
        /// </summary>
        IAuditQuery IBelriZoModelReader.QueryProxyRootCertificatesAtRevision(long revision, bool includeUnchanged) => throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
    #endregion IAudited<IProxyRootCertificate>
#endregion IBelriZoModelReader
#region IBelriZoModelWriterBase
    #region ICreatableTable<IProxyRootCertificate>

        /// <summary>
        /// No flush is issued here, so the insert stays pending in _repo. Use CreateAndFlush, or a
        /// later flush, when the row must exist before the next step.
        /// </summary>
        void IBelriZoModelWriterBase.Create(IProxyRootCertificate entity) => _repo.Create<IProxyRootCertificate>(entity);

    #endregion ICreatableTable<IProxyRootCertificate>

    #region IUpdateableTable<IProxyRootCertificate>

        /// <summary>
        /// Update without flush. Pair it with UpdateAndFlush when the change must be written before
        /// this returns.
        /// </summary>
        void IBelriZoModelWriterBase.Update(IProxyRootCertificate entity) => _repo.Update<IProxyRootCertificate>(entity);

    #endregion IUpdateableTable<IProxyRootCertificate>

    #region IDeletableTable<IProxyRootCertificate>

        /// <summary>
        /// Deletes an entity the caller already holds, with no lookup, unlike the by-id variant
        /// below.
        /// </summary>
        void IBelriZoModelWriterBase.Delete(IProxyRootCertificate entity) => _repo.Delete<IProxyRootCertificate>(entity);

        /// <summary>
        /// Deleting by id takes two repository calls, because _repo.Delete is given an entity, not
        /// a key. No null check sits between the calls, so the behaviour for an id that matches
        /// nothing is whatever _repo.Single does.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteProxyRootCertificateById(Guid id)
        {
            var entity = _repo.Single<IProxyRootCertificate>(id);
            // No flush follows, so the removal stays pending.
            // DeleteProxyRootCertificateByIdAndFlush is the flushing twin.
            _repo.Delete<IProxyRootCertificate>(entity);
        }

    #endregion IDeletableTable<IProxyRootCertificate>

#endregion IBelriZoModelWriterBase
#region IBelriZoModelWriter
    #region ICreatableFlushableTable<IProxyRootCertificate>

        /// <summary>
        /// The caller's Guid is handed to _repo together with the entity, instead of leaving the
        /// key to _repo.
        /// </summary>
        void IBelriZoModelWriter.Create(IProxyRootCertificate entity, Guid id) => _repo.Create<IProxyRootCertificate>(entity, id);

        /// <summary>
        /// Each AndFlush writer delegates to one combined _repo method. Only the
        /// delete-by-id-and-flush helpers assemble their flush from separate calls.
        /// </summary>
        void IBelriZoModelWriter.CreateAndFlush(IProxyRootCertificate entity) => _repo.CreateAndFlush<IProxyRootCertificate>(entity);

        /// <summary>
        /// Combines the explicit-id create with the flush in a single _repo call.
        /// </summary>
        void IBelriZoModelWriter.CreateAndFlush(IProxyRootCertificate entity, Guid id) => _repo.CreateAndFlush<IProxyRootCertificate>(entity, id);

    #endregion ICreatableFlushableTable<IProxyRootCertificate>

    #region IUpdateableFlushableTable<IProxyRootCertificate>

        /// <summary>
        /// Update and flush go through one _repo call, so the write is not left pending for a later
        /// flush.
        /// </summary>
        void IBelriZoModelWriter.UpdateAndFlush(IProxyRootCertificate entity) => _repo.UpdateAndFlush<IProxyRootCertificate>(entity);

    #endregion IUpdateableFlushableTable<IProxyRootCertificate>

    #region ISaveableTable<IProxyRootCertificate>

        /// <summary>
        /// Save is forwarded as-is. Any choice between insert and update belongs to _repo.
        /// </summary>
        void IBelriZoModelWriter.Save(IProxyRootCertificate entity) => _repo.Save<IProxyRootCertificate>(entity);

        /// <summary>
        /// Saves and flushes in one _repo call.
        /// </summary>
        void IBelriZoModelWriter.SaveAndFlush(IProxyRootCertificate entity) => _repo.SaveAndFlush<IProxyRootCertificate>(entity);

        /// <summary>
        /// Returns _repo.Merge's result rather than the argument. Callers should continue with the
        /// returned instance, because this wrapper does not guarantee it is the object passed in.
        /// </summary>
        IProxyRootCertificate IBelriZoModelWriter.Merge(IProxyRootCertificate entity) => _repo.Merge<IProxyRootCertificate>(entity);

        /// <summary>
        /// Same contract as Merge plus a flush. Keep using the returned value, not the argument.
        /// </summary>
        IProxyRootCertificate IBelriZoModelWriter.MergeAndFlush(IProxyRootCertificate entity) => _repo.MergeAndFlush<IProxyRootCertificate>(entity);

    #endregion ISaveableTable<IProxyRootCertificate>

    #region IDeletableFlushableTable<IProxyRootCertificate>

        /// <summary>
        /// Deletes and flushes an entity the caller already holds, in one _repo call.
        /// </summary>
        void IBelriZoModelWriter.DeleteAndFlush(IProxyRootCertificate entity) => _repo.DeleteAndFlush<IProxyRootCertificate>(entity);

        /// <summary>
        /// Built from three calls rather than DeleteAndFlush: load by id, queue the delete, then
        /// call _repo.Flush. The order matters, because a flush placed before Delete would not
        /// include the removal.
        /// </summary>
        void IBelriZoModelWriter.DeleteProxyRootCertificateByIdAndFlush(Guid id)
        {
            var entity = _repo.Single<IProxyRootCertificate>(id);
            _repo.Delete<IProxyRootCertificate>(entity);
            // _repo.Flush receives no entity, so nothing in this call limits it to the removal
            // just queued.
            _repo.Flush();
        }

    #endregion IDeletableFlushableTable<IProxyRootCertificate>

    #region IUpdateableTableLock<IProxyRootCertificate>

        /// <summary>
        /// Certificate table lock with no explicit level, following the same defaulting rule as the
        /// redirect URL lock.
        /// </summary>
        void IBelriZoModelWriter.LockProxyRootCertificateTable() => _repo.Lock<IProxyRootCertificate>();

        /// <summary>
        /// Explicit-level lock. The level reaches _repo unchanged.
        /// </summary>
        void IBelriZoModelWriter.LockProxyRootCertificateTable(TableLockLevel lockLevel) => _repo.Lock<IProxyRootCertificate>(lockLevel);

    #endregion IUpdateableTableLock<IProxyRootCertificate>

#endregion IBelriZoModelWriter
#region IBelriZoModelReaderBase
    #region IQueryable<IProxySessionRecord>

        /// <summary>
        /// As with certificates, every access calls _repo.Linq afresh and returns a new queryable
        /// over session records.
        /// </summary>
        IQueryable<IProxySessionRecord> IBelriZoModelReaderBase.ProxySessionRecords => _repo.Linq<IProxySessionRecord>();

        ICriteria IBelriZoModelReaderBase.ProxySessionRecordCriteriaQuery() => _repo.Criteria<IProxySessionRecord>();

        /// <summary>
        /// Read-only view over _repo's list. Session records cannot be added or removed through the
        /// returned collection.
        /// </summary>
        IReadOnlyList<IProxySessionRecord> IBelriZoModelReaderBase.ListProxySessionRecords() => new ReadOnlyCollection<IProxySessionRecord>(_repo.List<IProxySessionRecord>());
        bool IBelriZoModelReaderBase.AnyProxySessionRecords() => _repo.Any<IProxySessionRecord>();
        /// <summary>
        /// Long count. Guard any narrowing conversion.
        /// </summary>
        long IBelriZoModelReaderBase.CountProxySessionRecords() => _repo.Count<IProxySessionRecord>();
        IProxySessionRecord IBelriZoModelReaderBase.SingleProxySessionRecord() => _repo.Single<IProxySessionRecord>();
        /// <summary>
        /// A miss falls back to _repo.New through ??, so an unknown session id yields an instance
        /// rather than null. Use SingleOrDefaultProxySessionRecord to tell a miss apart.
        /// </summary>
        IProxySessionRecord IBelriZoModelReaderBase.SingleProxySessionRecord(Guid id) => _repo.SingleOrDefault<IProxySessionRecord>(id) ?? _repo.New<IProxySessionRecord>();
        /// <summary>
        /// Null here means no session record has this id.
        /// </summary>
        IProxySessionRecord IBelriZoModelReaderBase.SingleOrDefaultProxySessionRecord(Guid id) => _repo.SingleOrDefault<IProxySessionRecord>(id);

        IProxySessionRecord IBelriZoModelReaderBase.NewProxySessionRecord() => _repo.New<IProxySessionRecord>();

    #endregion IQueryable<IProxySessionRecord>

#endregion IBelriZoModelReaderBase
#region IBelriZoModelReader
        /// <summary>
        /// Direct proxy lookup, without the new-instance fallback used by
        /// SingleProxySessionRecord(Guid).
        /// </summary>
        IProxySessionRecord IBelriZoModelReader.ProxySessionRecordProxy(Guid id) => _repo.GetProxy<IProxySessionRecord>(id);

    #region IAudited<IProxySessionRecord>

        /// <summary>
        /// Session record revisions throw NotImplementedException, like the certificate ones. Any
        /// caller reaching them through this wrapper fails at run time.
        /// </summary>
        IEnumerable<long> IBelriZoModelReader.GetProxySessionRecordRevisions(Guid id) => throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        IProxySessionRecord IBelriZoModelReader.SingleProxySessionRecordAtRevision(Guid id, long revision) => throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");

        /// <summary>
        /// entitiesOnly and includeDeleted are never read before the throw.
        /// </summary>
        IAuditQuery IBelriZoModelReader.QueryRevisionsOfProxySessionRecords(bool entitiesOnly, bool includeDeleted) => throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        IAuditQuery IBelriZoModelReader.QueryProxySessionRecordsAtRevision(long revision, bool includeUnchanged) => throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
    #endregion IAudited<IProxySessionRecord>
#endregion IBelriZoModelReader
#region IBelriZoModelWriterBase
    #region ICreatableTable<IProxySessionRecord>

        void IBelriZoModelWriterBase.Create(IProxySessionRecord entity) => _repo.Create<IProxySessionRecord>(entity);

    #endregion ICreatableTable<IProxySessionRecord>

    #region IUpdateableTable<IProxySessionRecord>

        void IBelriZoModelWriterBase.Update(IProxySessionRecord entity) => _repo.Update<IProxySessionRecord>(entity);

    #endregion IUpdateableTable<IProxySessionRecord>

    #region IDeletableTable<IProxySessionRecord>

        void IBelriZoModelWriterBase.Delete(IProxySessionRecord entity) => _repo.Delete<IProxySessionRecord>(entity);

        /// <summary>
        /// Loads the session record with _repo.Single and then deletes it. An unmatched id is
        /// handled by _repo.Single, since nothing between the calls checks for null.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteProxySessionRecordById(Guid id)
        {
            var entity = _repo.Single<IProxySessionRecord>(id);
            // The delete is only queued. Use the AndFlush twin when it must be written at once.
            _repo.Delete<IProxySessionRecord>(entity);
        }

    #endregion IDeletableTable<IProxySessionRecord>

#endregion IBelriZoModelWriterBase
#region IBelriZoModelWriter
    #region ICreatableFlushableTable<IProxySessionRecord>

        /// <summary>
        /// Create with a caller-chosen id passed through to _repo.
        /// </summary>
        void IBelriZoModelWriter.Create(IProxySessionRecord entity, Guid id) => _repo.Create<IProxySessionRecord>(entity, id);

        void IBelriZoModelWriter.CreateAndFlush(IProxySessionRecord entity) => _repo.CreateAndFlush<IProxySessionRecord>(entity);

        void IBelriZoModelWriter.CreateAndFlush(IProxySessionRecord entity, Guid id) => _repo.CreateAndFlush<IProxySessionRecord>(entity, id);

    #endregion ICreatableFlushableTable<IProxySessionRecord>

    #region IUpdateableFlushableTable<IProxySessionRecord>

        void IBelriZoModelWriter.UpdateAndFlush(IProxySessionRecord entity) => _repo.UpdateAndFlush<IProxySessionRecord>(entity);

    #endregion IUpdateableFlushableTable<IProxySessionRecord>

    #region ISaveableTable<IProxySessionRecord>

        void IBelriZoModelWriter.Save(IProxySessionRecord entity) => _repo.Save<IProxySessionRecord>(entity);

        void IBelriZoModelWriter.SaveAndFlush(IProxySessionRecord entity) => _repo.SaveAndFlush<IProxySessionRecord>(entity);

        /// <summary>
        /// Returns the merged instance from _repo. Later changes should be made to that return
        /// value.
        /// </summary>
        IProxySessionRecord IBelriZoModelWriter.Merge(IProxySessionRecord entity) => _repo.Merge<IProxySessionRecord>(entity);

        IProxySessionRecord IBelriZoModelWriter.MergeAndFlush(IProxySessionRecord entity) => _repo.MergeAndFlush<IProxySessionRecord>(entity);

    #endregion ISaveableTable<IProxySessionRecord>

    #region IDeletableFlushableTable<IProxySessionRecord>

        void IBelriZoModelWriter.DeleteAndFlush(IProxySessionRecord entity) => _repo.DeleteAndFlush<IProxySessionRecord>(entity);

        /// <summary>
        /// Same three-step order as the certificate helper: load, queue the delete, then flush.
        /// </summary>
        void IBelriZoModelWriter.DeleteProxySessionRecordByIdAndFlush(Guid id)
        {
            var entity = _repo.Single<IProxySessionRecord>(id);
            _repo.Delete<IProxySessionRecord>(entity);
            // The flush must stay after Delete, or the removal would not be part of it.
            _repo.Flush();
        }

    #endregion IDeletableFlushableTable<IProxySessionRecord>

    #region IUpdateableTableLock<IProxySessionRecord>

        /// <summary>
        /// Session record table lock at _repo's default level.
        /// </summary>
        void IBelriZoModelWriter.LockProxySessionRecordTable() => _repo.Lock<IProxySessionRecord>();

        void IBelriZoModelWriter.LockProxySessionRecordTable(TableLockLevel lockLevel) => _repo.Lock<IProxySessionRecord>(lockLevel);

    #endregion IUpdateableTableLock<IProxySessionRecord>

#endregion IBelriZoModelWriter
#region IBelriZoModelReaderBase
    #region IQueryable<IQuestion>

        /// <summary>
        /// Each access returns a new question queryable from _repo.Linq.
        /// </summary>
        IQueryable<IQuestion> IBelriZoModelReaderBase.Questions => _repo.Linq<IQuestion>();

        ICriteria IBelriZoModelReaderBase.QuestionCriteriaQuery() => _repo.Criteria<IQuestion>();

        /// <summary>
        /// Read-only view over the question list from _repo. A null list would make the constructor
        /// throw.
        /// </summary>
        IReadOnlyList<IQuestion> IBelriZoModelReaderBase.ListQuestions() => new ReadOnlyCollection<IQuestion>(_repo.List<IQuestion>());
        bool IBelriZoModelReaderBase.AnyQuestions() => _repo.Any<IQuestion>();
        long IBelriZoModelReaderBase.CountQuestions() => _repo.Count<IQuestion>();
        IQuestion IBelriZoModelReaderBase.SingleQuestion() => _repo.Single<IQuestion>();
        /// <summary>
        /// A missing question id yields a _repo.New instance through the ?? fallback, not null.
        /// </summary>
        IQuestion IBelriZoModelReaderBase.SingleQuestion(Guid id) => _repo.SingleOrDefault<IQuestion>(id) ?? _repo.New<IQuestion>();
        IQuestion IBelriZoModelReaderBase.SingleOrDefaultQuestion(Guid id) => _repo.SingleOrDefault<IQuestion>(id);

        IQuestion IBelriZoModelReaderBase.NewQuestion() => _repo.New<IQuestion>();

    #endregion IQueryable<IQuestion>

#endregion IBelriZoModelReaderBase
#region IBelriZoModelReader
        /// <summary>
        /// The question reader region has only this proxy lookup. No revision members for IQuestion
        /// are implemented in this class.
        /// </summary>
        IQuestion IBelriZoModelReader.QuestionProxy(Guid id) => _repo.GetProxy<IQuestion>(id);

#endregion IBelriZoModelReader
#region IBelriZoModelWriterBase
    #region ICreatableTable<IQuestion>

        void IBelriZoModelWriterBase.Create(IQuestion entity) => _repo.Create<IQuestion>(entity);

    #endregion ICreatableTable<IQuestion>

    #region IUpdateableTable<IQuestion>

        void IBelriZoModelWriterBase.Update(IQuestion entity) => _repo.Update<IQuestion>(entity);

    #endregion IUpdateableTable<IQuestion>

    #region IDeletableTable<IQuestion>

        void IBelriZoModelWriterBase.Delete(IQuestion entity) => _repo.Delete<IQuestion>(entity);

        /// <summary>
        /// Load, then delete. Behaviour on an unknown id comes from _repo.Single, and no flush
        /// follows.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteQuestionById(Guid id)
        {
            var entity = _repo.Single<IQuestion>(id);
            _repo.Delete<IQuestion>(entity);
        }

    #endregion IDeletableTable<IQuestion>

#endregion IBelriZoModelWriterBase
#region IBelriZoModelWriter
    #region ICreatableFlushableTable<IQuestion>

        void IBelriZoModelWriter.Create(IQuestion entity, Guid id) => _repo.Create<IQuestion>(entity, id);

        void IBelriZoModelWriter.CreateAndFlush(IQuestion entity) => _repo.CreateAndFlush<IQuestion>(entity);

        void IBelriZoModelWriter.CreateAndFlush(IQuestion entity, Guid id) => _repo.CreateAndFlush<IQuestion>(entity, id);

    #endregion ICreatableFlushableTable<IQuestion>

    #region IUpdateableFlushableTable<IQuestion>

        void IBelriZoModelWriter.UpdateAndFlush(IQuestion entity) => _repo.UpdateAndFlush<IQuestion>(entity);

    #endregion IUpdateableFlushableTable<IQuestion>

    #region ISaveableTable<IQuestion>

        void IBelriZoModelWriter.Save(IQuestion entity) => _repo.Save<IQuestion>(entity);

        void IBelriZoModelWriter.SaveAndFlush(IQuestion entity) => _repo.SaveAndFlush<IQuestion>(entity);

        /// <summary>
        /// Use the returned question, not the argument, after merging.
        /// </summary>
        IQuestion IBelriZoModelWriter.Merge(IQuestion entity) => _repo.Merge<IQuestion>(entity);

        IQuestion IBelriZoModelWriter.MergeAndFlush(IQuestion entity) => _repo.MergeAndFlush<IQuestion>(entity);

    #endregion ISaveableTable<IQuestion>

    #region IDeletableFlushableTable<IQuestion>

        void IBelriZoModelWriter.DeleteAndFlush(IQuestion entity) => _repo.DeleteAndFlush<IQuestion>(entity);

        /// <summary>
        /// Load, queue the delete and flush, in that order. Moving Flush earlier would leave the
        /// delete unwritten.
        /// </summary>
        void IBelriZoModelWriter.DeleteQuestionByIdAndFlush(Guid id)
        {
            var entity = _repo.Single<IQuestion>(id);
            _repo.Delete<IQuestion>(entity);
            _repo.Flush();
        }

    #endregion IDeletableFlushableTable<IQuestion>

    #region IUpdateableTableLock<IQuestion>

        /// <summary>
        /// Question table lock without an explicit level.
        /// </summary>
        void IBelriZoModelWriter.LockQuestionTable() => _repo.Lock<IQuestion>();

        void IBelriZoModelWriter.LockQuestionTable(TableLockLevel lockLevel) => _repo.Lock<IQuestion>(lockLevel);

    #endregion IUpdateableTableLock<IQuestion>

#endregion IBelriZoModelWriter
#region IBelriZoModelReaderBase
    #region IQueryable<IRdpTargetThumbprint>

        /// <summary>
        /// A new thumbprint queryable is returned on every access.
        /// </summary>
        IQueryable<IRdpTargetThumbprint> IBelriZoModelReaderBase.RdpTargetThumbprints => _repo.Linq<IRdpTargetThumbprint>();

        ICriteria IBelriZoModelReaderBase.RdpTargetThumbprintCriteriaQuery() => _repo.Criteria<IRdpTargetThumbprint>();

        /// <summary>
        /// Read-only view over the thumbprint list from _repo. Callers cannot change its
        /// membership.
        /// </summary>
        IReadOnlyList<IRdpTargetThumbprint> IBelriZoModelReaderBase.ListRdpTargetThumbprints() => new ReadOnlyCollection<IRdpTargetThumbprint>(_repo.List<IRdpTargetThumbprint>());
        bool IBelriZoModelReaderBase.AnyRdpTargetThumbprints() => _repo.Any<IRdpTargetThumbprint>();
        long IBelriZoModelReaderBase.CountRdpTargetThumbprints() => _repo.Count<IRdpTargetThumbprint>();
        IRdpTargetThumbprint IBelriZoModelReaderBase.SingleRdpTargetThumbprint() => _repo.Single<IRdpTargetThumbprint>();
        /// <summary>
        /// For an unknown thumbprint id, ?? substitutes a _repo.New instance, so the result is not
        /// null even on a miss.
        /// </summary>
        IRdpTargetThumbprint IBelriZoModelReaderBase.SingleRdpTargetThumbprint(Guid id) => _repo.SingleOrDefault<IRdpTargetThumbprint>(id) ?? _repo.New<IRdpTargetThumbprint>();
        IRdpTargetThumbprint IBelriZoModelReaderBase.SingleOrDefaultRdpTargetThumbprint(Guid id) => _repo.SingleOrDefault<IRdpTargetThumbprint>(id);

        IRdpTargetThumbprint IBelriZoModelReaderBase.NewRdpTargetThumbprint() => _repo.New<IRdpTargetThumbprint>();

    #endregion IQueryable<IRdpTargetThumbprint>

#endregion IBelriZoModelReaderBase
#region IBelriZoModelReader
        /// <summary>
        /// Proxy lookup with no fallback. The caller sees _repo.GetProxy's result directly.
        /// </summary>
        IRdpTargetThumbprint IBelriZoModelReader.RdpTargetThumbprintProxy(Guid id) => _repo.GetProxy<IRdpTargetThumbprint>(id);

    #region IAudited<IRdpTargetThumbprint>

        IEnumerable<long> IBelriZoModelReader.GetRdpTargetThumbprintRevisions(Guid id) => throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        IRdpTargetThumbprint IBelriZoModelReader.SingleRdpTargetThumbprintAtRevision(Guid id, long revision) => throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");

        /// <summary>
        /// Thumbprint revision queries throw before reading either flag.
        /// </summary>
        IAuditQuery IBelriZoModelReader.QueryRevisionsOfRdpTargetThumbprints(bool entitiesOnly, bool includeDeleted) => throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        IAuditQuery IBelriZoModelReader.QueryRdpTargetThumbprintsAtRevision(long revision, bool includeUnchanged) => throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
    #endregion IAudited<IRdpTargetThumbprint>
#endregion IBelriZoModelReader
#region IBelriZoModelWriterBase
    #region ICreatableTable<IRdpTargetThumbprint>

        void IBelriZoModelWriterBase.Create(IRdpTargetThumbprint entity) => _repo.Create<IRdpTargetThumbprint>(entity);

    #endregion ICreatableTable<IRdpTargetThumbprint>

    #region IUpdateableTable<IRdpTargetThumbprint>

        void IBelriZoModelWriterBase.Update(IRdpTargetThumbprint entity) => _repo.Update<IRdpTargetThumbprint>(entity);

    #endregion IUpdateableTable<IRdpTargetThumbprint>

    #region IDeletableTable<IRdpTargetThumbprint>

        void IBelriZoModelWriterBase.Delete(IRdpTargetThumbprint entity) => _repo.Delete<IRdpTargetThumbprint>(entity);

        /// <summary>
        /// Deleting by id loads the thumbprint first, because _repo.Delete takes an entity. The
        /// removal is not flushed here.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteRdpTargetThumbprintById(Guid id)
        {
            var entity = _repo.Single<IRdpTargetThumbprint>(id);
            _repo.Delete<IRdpTargetThumbprint>(entity);
        }

    #endregion IDeletableTable<IRdpTargetThumbprint>

#endregion IBelriZoModelWriterBase
#region IBelriZoModelWriter
    #region ICreatableFlushableTable<IRdpTargetThumbprint>

        void IBelriZoModelWriter.Create(IRdpTargetThumbprint entity, Guid id) => _repo.Create<IRdpTargetThumbprint>(entity, id);

        void IBelriZoModelWriter.CreateAndFlush(IRdpTargetThumbprint entity) => _repo.CreateAndFlush<IRdpTargetThumbprint>(entity);

        /// <summary>
        /// Explicit-id create combined with a flush in one _repo call.
        /// </summary>
        void IBelriZoModelWriter.CreateAndFlush(IRdpTargetThumbprint entity, Guid id) => _repo.CreateAndFlush<IRdpTargetThumbprint>(entity, id);

    #endregion ICreatableFlushableTable<IRdpTargetThumbprint>

    #region IUpdateableFlushableTable<IRdpTargetThumbprint>

        void IBelriZoModelWriter.UpdateAndFlush(IRdpTargetThumbprint entity) => _repo.UpdateAndFlush<IRdpTargetThumbprint>(entity);

    #endregion IUpdateableFlushableTable<IRdpTargetThumbprint>

    #region ISaveableTable<IRdpTargetThumbprint>

        void IBelriZoModelWriter.Save(IRdpTargetThumbprint entity) => _repo.Save<IRdpTargetThumbprint>(entity);

        void IBelriZoModelWriter.SaveAndFlush(IRdpTargetThumbprint entity) => _repo.SaveAndFlush<IRdpTargetThumbprint>(entity);

        /// <summary>
        /// Merge hands back _repo's instance. Code holding the argument should switch to the
        /// returned object.
        /// </summary>
        IRdpTargetThumbprint IBelriZoModelWriter.Merge(IRdpTargetThumbprint entity) => _repo.Merge<IRdpTargetThumbprint>(entity);

        IRdpTargetThumbprint IBelriZoModelWriter.MergeAndFlush(IRdpTargetThumbprint entity) => _repo.MergeAndFlush<IRdpTargetThumbprint>(entity);

    #endregion ISaveableTable<IRdpTargetThumbprint>

    #region IDeletableFlushableTable<IRdpTargetThumbprint>

        void IBelriZoModelWriter.DeleteAndFlush(IRdpTargetThumbprint entity) => _repo.DeleteAndFlush<IRdpTargetThumbprint>(entity);

        /// <summary>
        /// The helper loads, deletes and then flushes. Flush comes last so that the queued removal
        /// is included.
        /// </summary>
        void IBelriZoModelWriter.DeleteRdpTargetThumbprintByIdAndFlush(Guid id)
        {
            var entity = _repo.Single<IRdpTargetThumbprint>(id);
            _repo.Delete<IRdpTargetThumbprint>(entity);
            _repo.Flush();
        }

    #endregion IDeletableFlushableTable<IRdpTargetThumbprint>

    #region IUpdateableTableLock<IRdpTargetThumbprint>

        /// <summary>
        /// Thumbprint table lock at the level _repo picks when none is given.
        /// </summary>
        void IBelriZoModelWriter.LockRdpTargetThumbprintTable() => _repo.Lock<IRdpTargetThumbprint>();

        void IBelriZoModelWriter.LockRdpTargetThumbprintTable(TableLockLevel lockLevel) => _repo.Lock<IRdpTargetThumbprint>(lockLevel);

    #endregion IUpdateableTableLock<IRdpTargetThumbprint>

#endregion IBelriZoModelWriter
#region IBelriZoModelReaderBase
    #region IQueryable<IRequireComment>

        /// <summary>
        /// Each access builds a fresh require-comment queryable through _repo.Linq.
        /// </summary>
        IQueryable<IRequireComment> IBelriZoModelReaderBase.RequireComments => _repo.Linq<IRequireComment>();

        ICriteria IBelriZoModelReaderBase.RequireCommentCriteriaQuery() => _repo.Criteria<IRequireComment>();

        /// <summary>
        /// Wraps _repo's list in a ReadOnlyCollection, so the result cannot have entries added or
        /// removed.
        /// </summary>
        IReadOnlyList<IRequireComment> IBelriZoModelReaderBase.ListRequireComments() => new ReadOnlyCollection<IRequireComment>(_repo.List<IRequireComment>());
        bool IBelriZoModelReaderBase.AnyRequireComments() => _repo.Any<IRequireComment>();
        long IBelriZoModelReaderBase.CountRequireComments() => _repo.Count<IRequireComment>();
        IRequireComment IBelriZoModelReaderBase.SingleRequireComment() => _repo.Single<IRequireComment>();
        /// <summary>
        /// An unknown id returns a _repo.New instance through the ?? fallback.
        /// SingleOrDefaultRequireComment is the variant that reports a miss as null.
        /// </summary>
        IRequireComment IBelriZoModelReaderBase.SingleRequireComment(Guid id) => _repo.SingleOrDefault<IRequireComment>(id) ?? _repo.New<IRequireComment>();
        IRequireComment IBelriZoModelReaderBase.SingleOrDefaultRequireComment(Guid id) => _repo.SingleOrDefault<IRequireComment>(id);

        IRequireComment IBelriZoModelReaderBase.NewRequireComment() => _repo.New<IRequireComment>();

    #endregion IQueryable<IRequireComment>

#endregion IBelriZoModelReaderBase
#region IBelriZoModelReader
        /// <summary>
        /// Forwards to _repo.GetProxy without the fallback used by the lookup above.
        /// </summary>
        IRequireComment IBelriZoModelReader.RequireCommentProxy(Guid id) => _repo.GetProxy<IRequireComment>(id);

    #region IAudited<IRequireComment>

        IEnumerable<long> IBelriZoModelReader.GetRequireCommentRevisions(Guid id) => throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        IRequireComment IBelriZoModelReader.SingleRequireCommentAtRevision(Guid id, long revision) => throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");

        /// <summary>
        /// Both flags go unread because the body throws first.
        /// </summary>
        IAuditQuery IBelriZoModelReader.QueryRevisionsOfRequireComments(bool entitiesOnly, bool includeDeleted) => throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        IAuditQuery IBelriZoModelReader.QueryRequireCommentsAtRevision(long revision, bool includeUnchanged) => throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
    #endregion IAudited<IRequireComment>
#endregion IBelriZoModelReader
#region IBelriZoModelWriterBase
    #region ICreatableTable<IRequireComment>

        void IBelriZoModelWriterBase.Create(IRequireComment entity) => _repo.Create<IRequireComment>(entity);

    #endregion ICreatableTable<IRequireComment>

    #region IUpdateableTable<IRequireComment>

        void IBelriZoModelWriterBase.Update(IRequireComment entity) => _repo.Update<IRequireComment>(entity);

    #endregion IUpdateableTable<IRequireComment>

    #region IDeletableTable<IRequireComment>

        void IBelriZoModelWriterBase.Delete(IRequireComment entity) => _repo.Delete<IRequireComment>(entity);

        /// <summary>
        /// Load by id, then delete, leaving the removal pending. What an unmatched id does depends
        /// on _repo.Single.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteRequireCommentById(Guid id)
        {
            var entity = _repo.Single<IRequireComment>(id);
            _repo.Delete<IRequireComment>(entity);
        }

    #endregion IDeletableTable<IRequireComment>

#endregion IBelriZoModelWriterBase
#region IBelriZoModelWriter
    #region ICreatableFlushableTable<IRequireComment>

        /// <summary>
        /// The caller's id is handed to _repo together with the new entity.
        /// </summary>
        void IBelriZoModelWriter.Create(IRequireComment entity, Guid id) => _repo.Create<IRequireComment>(entity, id);

        void IBelriZoModelWriter.CreateAndFlush(IRequireComment entity) => _repo.CreateAndFlush<IRequireComment>(entity);

        void IBelriZoModelWriter.CreateAndFlush(IRequireComment entity, Guid id) => _repo.CreateAndFlush<IRequireComment>(entity, id);

    #endregion ICreatableFlushableTable<IRequireComment>

    #region IUpdateableFlushableTable<IRequireComment>

        void IBelriZoModelWriter.UpdateAndFlush(IRequireComment entity) => _repo.UpdateAndFlush<IRequireComment>(entity);

    #endregion IUpdateableFlushableTable<IRequireComment>

    #region ISaveableTable<IRequireComment>

        void IBelriZoModelWriter.Save(IRequireComment entity) => _repo.Save<IRequireComment>(entity);

        void IBelriZoModelWriter.SaveAndFlush(IRequireComment entity) => _repo.SaveAndFlush<IRequireComment>(entity);

        IRequireComment IBelriZoModelWriter.Merge(IRequireComment entity) => _repo.Merge<IRequireComment>(entity);

        /// <summary>
        /// Flushes as part of the merge. Continue with the returned instance.
        /// </summary>
        IRequireComment IBelriZoModelWriter.MergeAndFlush(IRequireComment entity) => _repo.MergeAndFlush<IRequireComment>(entity);

    #endregion ISaveableTable<IRequireComment>

    #region IDeletableFlushableTable<IRequireComment>

        void IBelriZoModelWriter.DeleteAndFlush(IRequireComment entity) => _repo.DeleteAndFlush<IRequireComment>(entity);

        /// <summary>
        /// Same load, delete, flush sequence as the other delete-by-id-and-flush helpers.
        /// </summary>
        void IBelriZoModelWriter.DeleteRequireCommentByIdAndFlush(Guid id)
        {
            var entity = _repo.Single<IRequireComment>(id);
            _repo.Delete<IRequireComment>(entity);
            // Flush runs after the delete is queued, so the removal is written by this call.
            _repo.Flush();
        }

    #endregion IDeletableFlushableTable<IRequireComment>


#endregion IBelriZoModelWriter
    }
}
