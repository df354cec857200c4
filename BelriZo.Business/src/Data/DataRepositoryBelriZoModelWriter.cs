/*
 * Adapts a single DataRepository to the model reader and writer interfaces by implementing every
 * member explicitly and forwarding it to that repository, so callers reach it only through an
 * interface reference. For each entity type, reads go to the repository's LINQ, criteria, list,
 * count and single-row calls, and writes go to its create, update, save, merge, delete, flush and
 * table-lock calls. The only state is the wrapped repository, which is shared by all members.
 * Transaction control stays with the caller: both commit paths throw, and Dispose leaves the
 * repository alone, so the outer scope that opened the transaction must commit it. Audit and
 * revision reads also throw, so only current data can be queried through this wrapper.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using MelveTec;
using MelveTec.Typed;
using BeltaTor.Model;
using Pleasant.Processing.Database;
using Pleasant.Templating;
using Pleasant.VirtualFileSystem;
using NHibernate;
using System.Linq;

namespace BelriZo.Business.Data
{
    /// <summary>
    ///     Provides a <see cref="IBelriZoModelWriter"/> implementation ready to be used with a <see cref="DataRepository" /> interface inside a parent <see cref="TransactionDataScope"/>.
    /// </summary>
    [Obsolete("Inject the typed repository factory directly.")]
    internal sealed partial class DataRepositoryBelriZoModelWriter : IBelriZoModelWriter, IIdentityModelWriter, IVirtualFileSystemModelWriter, IProcessingModelWriter, ITemplatingModelWriter
    {
        /// <summary>
        /// The one repository that every member forwards to; it is set once in the constructor and
        /// never replaced, so all entity types share its session and transaction.
        /// </summary>
        private readonly DataRepository _repo;

        /// <summary>
        ///     Creates a new instance of the <see cref="DataRepositoryBelriZoModelWriter"/> class.
        /// </summary>
        /// <param name="repo">The <see cref="DataRepository"/> to use; must not be null.</param>
        public DataRepositoryBelriZoModelWriter(DataRepository repo)
        {
            // Rejecting null here means no member needs its own null check on the repository; a
            // missing repository fails at construction instead of on the first query.
            if (repo == null)
            {
                throw new ArgumentNullException("repo");
            }
            _repo = repo;
        }

        #region IReaderBase Members

        IDictionary<object, object> IReaderBase.Cache
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Reports the isolation level straight from the repository; the nullable type lets it
        /// report no level without inventing a default.
        /// </summary>
        IsolationLevel? IReaderBase.TransactionIsolationLevel
        {
            get { return _repo.TransactionIsolationLevel; }
        }

        IQuery IReaderBase.HqlQuery(string hqlQuery)
        {
            // The single-argument overload passes only the query text, with no mode and no
            // parameters.
            return _repo.Hql(hqlQuery);
        }

        IQuery IReaderBase.HqlQuery(string hqlQuery, HqlMode mode, params object[] parameters)
        {
            // The repository's Hql overload takes the mode before the query text, so the arguments
            // are reordered here and the positional values travel on as the params array.
            return _repo.Hql(mode, hqlQuery, parameters);
        }

        IQuery IReaderBase.HqlQuery(string hqlQuery, HqlMode mode, params QueryParam[] namedParameters)
        {
            // This overload matches the one above but binds parameters by name through QueryParam
            // values instead of by position.
            return _repo.Hql(mode, hqlQuery, namedParameters);
        }

        #endregion IReaderBase Members
        #region IWriterBase Members

        /// <summary>
        /// Commit always throws because this wrapper does not own the transaction; code that
        /// reaches it through IWriterBase must commit through the enclosing scope instead.
        /// </summary>
        void IWriterBase.Commit()
        {
            throw new NotImplementedException("The transaction must be committed by the TransactionDataScope or creator of the transaction when using the DataRepository wrapper.");
        }

        #endregion IWriterBase Members
        #region IWriter Members

        int IWriter.HqlDelete(string hqlQuery)
        {
            // The repository call's outcome is not inspected, and any exception it raises
            // propagates unchanged to the caller.
            _repo.DeleteUsingHql(hqlQuery);
            // The result is 0 no matter how many rows the statement removed, so callers cannot
            // read it as an affected-row count from this wrapper.
            return 0;
        }

        void IWriter.Flush()
        {
            // Flushing pushes pending changes through the repository while the transaction stays
            // open; this is the only flush path here that does not throw.
            _repo.Flush();
        }

        void IWriter.FlushAndCommit()
        {
            // FlushAndCommit throws before it flushes, so calling it neither flushes nor commits;
            // to write changes out, call Flush and leave the commit to the scope.
            throw new NotImplementedException("The transaction must be committed by the TransactionDataScope or creator of the transaction when using the DataRepository wrapper.");
        }

        #endregion IWriter Members

        #region IDisposable Members

        /// <summary>
        /// Disposing the wrapper neither disposes nor closes the wrapped repository or its
        /// transaction, which stay with whoever created them, so wrapping in a using block is
        /// harmless.
        /// </summary>
        void IDisposable.Dispose()
        {
        }

        #endregion IDisposable Members

        #region IBelriZoModelReader Members

        DateTimeOffset IBelriZoModelReader.GetRevisionDate(long revisionNumber)
        {
            // Revision lookups are not available through the repository wrapper, so each audit
            // entry point here throws when it is called.
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IRevisionHistory IBelriZoModelReader.GetRevisionEntity(long revisionNumber)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IDictionary<long, IRevisionHistory> IBelriZoModelReader.GetRevisionEntities(IEnumerable<long> revisionNumbers)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        #endregion IBelriZoModelReader Members
        #region IBelriZoModelReaderBase Members


        /// <summary>
        /// The queryable comes from the repository's LINQ entry point; filters that callers compose
        /// on it are applied by the repository's query provider, not by this class.
        /// </summary>
        IQueryable<IAccessRow> IBelriZoModelReaderBase.AccessRows
        {
            get
            {
                return _repo.Linq<IAccessRow>();
            }
        }

        ICriteria IBelriZoModelReaderBase.AccessRowCriteriaQuery()
        {
            // Returns a fresh criteria object for access rows, which the caller refines and runs
            // itself.
            return _repo.Criteria<IAccessRow>();
        }

        IReadOnlyList<IAccessRow> IBelriZoModelReaderBase.ListAccessRows()
        {
            // ReadOnlyCollection wraps the list the repository returns without copying it, so
            // callers get a view they cannot add to or remove from through this interface.
            return new ReadOnlyCollection<IAccessRow>(_repo.List<IAccessRow>());
        }

        Boolean IBelriZoModelReaderBase.AnyAccessRows()
        {
            // The existence check is delegated, so callers need not list all rows just to test
            // whether any exist.
            return _repo.Any<IAccessRow>();
        }

        Int64 IBelriZoModelReaderBase.CountAccessRows()
        {
            // The count comes back as Int64 from the repository, unchanged.
            return _repo.Count<IAccessRow>();
        }

        IAccessRow IBelriZoModelReaderBase.SingleAccessRow()
        {
            // This overload takes no id and returns exactly what the repository's Single gives for
            // the whole type.
            return _repo.Single<IAccessRow>();
        }

        IAccessRow IBelriZoModelReaderBase.SingleAccessRow(Guid id)
        {
            // A missing id does not yield null: when SingleOrDefault returns null, the ?? falls
            // through to New. For an id with no row, the caller receives a fresh instance that
            // this method neither creates nor saves.
            return _repo.SingleOrDefault<IAccessRow>(id) ?? _repo.New<IAccessRow>();
        }

        IAccessRow IBelriZoModelReaderBase.SingleOrDefaultAccessRow(Guid id)
        {
            // Unlike the overload above, this one passes null back to the caller when no row has
            // the id.
            return _repo.SingleOrDefault<IAccessRow>(id);
        }

        IAccessRow IBelriZoModelReaderBase.NewAccessRow()
        {
            // The new instance is not passed to Create here, so it is stored only if the caller
            // later creates or saves it.
            return _repo.New<IAccessRow>();
        }

        #endregion IBelriZoModelReaderBase Members
        #region IBelriZoModelReader Members

        IAccessRow IBelriZoModelReader.AccessRowProxy(Guid id)
        {
            // Returns whatever the repository's GetProxy yields for the id; unlike
            // SingleAccessRow(Guid), there is no fallback to a new instance.
            return _repo.GetProxy<IAccessRow>(id);
        }

        IEnumerable<Int64> IBelriZoModelReader.GetAccessRowRevisions(Guid id)
        {
            // Per-entity revision history throws, just like the revision lookups above.
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IAccessRow IBelriZoModelReader.SingleAccessRowAtRevision(Guid id, Int64 revision)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QueryRevisionsOfAccessRows(Boolean entitiesOnly, Boolean includeDeleted)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QueryAccessRowsAtRevision(Int64 revision, Boolean includeUnchanged)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        #endregion IBelriZoModelReader Members
        #region IBelriZoModelWriterBase Members

        void IBelriZoModelWriterBase.Create(IAccessRow entity)
        {
            // Creation is forwarded without a flush, so when the insert reaches the database
            // depends on a later flush or on the outer commit.
            _repo.Create(entity);
        }

        void IBelriZoModelWriterBase.Update(IAccessRow entity)
        {
            _repo.Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(IAccessRow entity)
        {
            // Deletes the given instance directly, with no lookup by id first.
            _repo.Delete(entity);
        }

        void IBelriZoModelWriterBase.DeleteAccessRowById(Guid id)
        {
            // The row is first fetched with Single so that an entity instance can be passed to
            // Delete; whatever Single does when no row has the id happens before anything is
            // deleted.
            IAccessRow entity = _repo.Single<IAccessRow>(id);
            _repo.Delete(entity);
        }

        #endregion IBelriZoModelWriterBase Members
        #region IBelriZoModelWriter Members

        void IBelriZoModelWriter.Create(IAccessRow entity, Guid id)
        {
            // Passes the caller's id to the repository together with the entity, instead of
            // leaving the id for the repository to supply.
            _repo.Create(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(IAccessRow entity)
        {
            // This variant flushes in the same repository call, so the insert is sent before the
            // method returns while the transaction stays open.
            _repo.CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(IAccessRow entity, Guid id)
        {
            _repo.CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(IAccessRow entity)
        {
            _repo.UpdateAndFlush(entity);
        }

        void IBelriZoModelWriter.Save(IAccessRow entity)
        {
            // Save is forwarded as a call separate from Create and Update, so what Save does with
            // the entity is up to the repository.
            _repo.Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(IAccessRow entity)
        {
            _repo.SaveAndFlush(entity);
        }

        IAccessRow IBelriZoModelWriter.Merge(IAccessRow entity)
        {
            // The caller gets back the entity the repository returns, which need not be the same
            // object as the argument.
            return _repo.Merge(entity);
        }

        IAccessRow IBelriZoModelWriter.MergeAndFlush(IAccessRow entity)
        {
            // Behaves like Merge but also flushes, so the merged state is sent before the result
            // is returned.
            return _repo.MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(IAccessRow entity)
        {
            _repo.DeleteAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAccessRowByIdAndFlush(Guid id)
        {
            // The by-id flush variant has three steps: fetch with Single, delete that instance,
            // then call Flush separately, because the plain Delete call does not flush.
            IAccessRow entity = _repo.Single<IAccessRow>(id);
            _repo.Delete(entity);
            _repo.Flush();
        }

        void IBelriZoModelWriter.LockAccessRowTable()
        {
            // The parameterless overload always requests a Write lock; use the overload below when
            // a different level is needed.
            _repo.Lock<IAccessRow>(TableLockLevel.Write);
        }

        void IBelriZoModelWriter.LockAccessRowTable(TableLockLevel lockLevel)
        {
            // The caller's lock level is forwarded unchanged and applies to the whole access-row
            // table.
            _repo.Lock<IAccessRow>(lockLevel);
        }

        #endregion IBelriZoModelWriter Members
        #region IBelriZoModelReaderBase Members


        IQueryable<IAnswerMedia> IBelriZoModelReaderBase.AnswerMedias
        {
            get
            {
                // Answer media reads follow the same pattern as access rows, each call forwarded
                // with IAnswerMedia as the type argument.
                return _repo.Linq<IAnswerMedia>();
            }
        }

        ICriteria IBelriZoModelReaderBase.AnswerMediaCriteriaQuery()
        {
            return _repo.Criteria<IAnswerMedia>();
        }

        IReadOnlyList<IAnswerMedia> IBelriZoModelReaderBase.ListAnswerMedias()
        {
            // As with the other lists, the result is a read-only wrapper over the repository's
            // list, not a copy.
            return new ReadOnlyCollection<IAnswerMedia>(_repo.List<IAnswerMedia>());
        }

        Boolean IBelriZoModelReaderBase.AnyAnswerMedias()
        {
            return _repo.Any<IAnswerMedia>();
        }

        Int64 IBelriZoModelReaderBase.CountAnswerMedias()
        {
            return _repo.Count<IAnswerMedia>();
        }

        IAnswerMedia IBelriZoModelReaderBase.SingleAnswerMedia()
        {
            return _repo.Single<IAnswerMedia>();
        }

        IAnswerMedia IBelriZoModelReaderBase.SingleAnswerMedia(Guid id)
        {
            // A missing answer media id returns a new, unsaved instance, not null; call
            // SingleOrDefaultAnswerMedia to detect a missing row.
            return _repo.SingleOrDefault<IAnswerMedia>(id) ?? _repo.New<IAnswerMedia>();
        }

        IAnswerMedia IBelriZoModelReaderBase.SingleOrDefaultAnswerMedia(Guid id)
        {
            return _repo.SingleOrDefault<IAnswerMedia>(id);
        }

        IAnswerMedia IBelriZoModelReaderBase.NewAnswerMedia()
        {
            return _repo.New<IAnswerMedia>();
        }

        #endregion IBelriZoModelReaderBase Members
        #region IBelriZoModelReader Members

        IAnswerMedia IBelriZoModelReader.AnswerMediaProxy(Guid id)
        {
            // This proxy method is the only reader-interface member for answer media; there are no
            // revision lookups for this type.
            return _repo.GetProxy<IAnswerMedia>(id);
        }

        #endregion IBelriZoModelReader Members
        #region IBelriZoModelWriterBase Members

        void IBelriZoModelWriterBase.Create(IAnswerMedia entity)
        {
            _repo.Create(entity);
        }

        void IBelriZoModelWriterBase.Update(IAnswerMedia entity)
        {
            _repo.Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(IAnswerMedia entity)
        {
            _repo.Delete(entity);
        }

        void IBelriZoModelWriterBase.DeleteAnswerMediaById(Guid id)
        {
            // Removing by id requires fetching the row first, because the repository's Delete
            // takes an instance, not an id.
            IAnswerMedia entity = _repo.Single<IAnswerMedia>(id);
            _repo.Delete(entity);
        }

        #endregion IBelriZoModelWriterBase Members
        #region IBelriZoModelWriter Members

        void IBelriZoModelWriter.Create(IAnswerMedia entity, Guid id)
        {
            // The id supplied by the caller is forwarded along with the entity.
            _repo.Create(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(IAnswerMedia entity)
        {
            _repo.CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(IAnswerMedia entity, Guid id)
        {
            _repo.CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(IAnswerMedia entity)
        {
            _repo.UpdateAndFlush(entity);
        }

        void IBelriZoModelWriter.Save(IAnswerMedia entity)
        {
            _repo.Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(IAnswerMedia entity)
        {
            _repo.SaveAndFlush(entity);
        }

        IAnswerMedia IBelriZoModelWriter.Merge(IAnswerMedia entity)
        {
            return _repo.Merge(entity);
        }

        IAnswerMedia IBelriZoModelWriter.MergeAndFlush(IAnswerMedia entity)
        {
            return _repo.MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(IAnswerMedia entity)
        {
            _repo.DeleteAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAnswerMediaByIdAndFlush(Guid id)
        {
            // The lookup, delete and flush run in this order; without the final Flush, the delete
            // would wait for a later flush or the outer commit.
            IAnswerMedia entity = _repo.Single<IAnswerMedia>(id);
            _repo.Delete(entity);
            _repo.Flush();
        }

        void IBelriZoModelWriter.LockAnswerMediaTable()
        {
            // A Write lock is the default for the answer media table as well.
            _repo.Lock<IAnswerMedia>(TableLockLevel.Write);
        }

        void IBelriZoModelWriter.LockAnswerMediaTable(TableLockLevel lockLevel)
        {
            _repo.Lock<IAnswerMedia>(lockLevel);
        }

        #endregion IBelriZoModelWriter Members
        #region IBelriZoModelReaderBase Members


        IQueryable<IArchiveSettings> IBelriZoModelReaderBase.ArchiveSettings
        {
            get
            {
                // The ArchiveSettings property serves both as the type name and as the queryable,
                // because the type's plural form matches its singular form.
                return _repo.Linq<IArchiveSettings>();
            }
        }

        ICriteria IBelriZoModelReaderBase.ArchiveSettingsCriteriaQuery()
        {
            return _repo.Criteria<IArchiveSettings>();
        }

        IReadOnlyList<IArchiveSettings> IBelriZoModelReaderBase.ListArchiveSettings()
        {
            return new ReadOnlyCollection<IArchiveSettings>(_repo.List<IArchiveSettings>());
        }

        Boolean IBelriZoModelReaderBase.AnyArchiveSettings()
        {
            return _repo.Any<IArchiveSettings>();
        }

        Int64 IBelriZoModelReaderBase.CountArchiveSettings()
        {
            return _repo.Count<IArchiveSettings>();
        }

        IArchiveSettings IBelriZoModelReaderBase.SingleArchiveSettings()
        {
            return _repo.Single<IArchiveSettings>();
        }

        IArchiveSettings IBelriZoModelReaderBase.SingleArchiveSettings(Guid id)
        {
            // For an id with no row, the null from SingleOrDefault is replaced with New, so
            // callers always receive an instance.
            return _repo.SingleOrDefault<IArchiveSettings>(id) ?? _repo.New<IArchiveSettings>();
        }

        IArchiveSettings IBelriZoModelReaderBase.SingleOrDefaultArchiveSettings(Guid id)
        {
            return _repo.SingleOrDefault<IArchiveSettings>(id);
        }

        IArchiveSettings IBelriZoModelReaderBase.NewArchiveSettings()
        {
            return _repo.New<IArchiveSettings>();
        }

        #endregion IBelriZoModelReaderBase Members
        #region IBelriZoModelReader Members

        IArchiveSettings IBelriZoModelReader.ArchiveSettingsProxy(Guid id)
        {
            return _repo.GetProxy<IArchiveSettings>(id);
        }

        IEnumerable<Int64> IBelriZoModelReader.GetArchiveSettingsRevisions(Guid id)
        {
            // Archive settings have the same revision members as access rows, and every one of
            // them throws here.
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IArchiveSettings IBelriZoModelReader.SingleArchiveSettingsAtRevision(Guid id, Int64 revision)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QueryRevisionsOfArchiveSettings(Boolean entitiesOnly, Boolean includeDeleted)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QueryArchiveSettingsAtRevision(Int64 revision, Boolean includeUnchanged)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        #endregion IBelriZoModelReader Members
        #region IBelriZoModelWriterBase Members

        void IBelriZoModelWriterBase.Create(IArchiveSettings entity)
        {
            _repo.Create(entity);
        }

        void IBelriZoModelWriterBase.Update(IArchiveSettings entity)
        {
            _repo.Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(IArchiveSettings entity)
        {
            _repo.Delete(entity);
        }

        void IBelriZoModelWriterBase.DeleteArchiveSettingsById(Guid id)
        {
            // The fetch by id comes before the delete, so the deletion acts on the instance that
            // the repository returned.
            IArchiveSettings entity = _repo.Single<IArchiveSettings>(id);
            _repo.Delete(entity);
        }

        #endregion IBelriZoModelWriterBase Members
        #region IBelriZoModelWriter Members

        void IBelriZoModelWriter.Create(IArchiveSettings entity, Guid id)
        {
            _repo.Create(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(IArchiveSettings entity)
        {
            _repo.CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(IArchiveSettings entity, Guid id)
        {
            _repo.CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(IArchiveSettings entity)
        {
            _repo.UpdateAndFlush(entity);
        }

        void IBelriZoModelWriter.Save(IArchiveSettings entity)
        {
            _repo.Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(IArchiveSettings entity)
        {
            _repo.SaveAndFlush(entity);
        }

        IArchiveSettings IBelriZoModelWriter.Merge(IArchiveSettings entity)
        {
            return _repo.Merge(entity);
        }

        IArchiveSettings IBelriZoModelWriter.MergeAndFlush(IArchiveSettings entity)
        {
            return _repo.MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(IArchiveSettings entity)
        {
            _repo.DeleteAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteArchiveSettingsByIdAndFlush(Guid id)
        {
            // The flush is a separate call after Delete, so the removal is sent before this method
            // returns.
            IArchiveSettings entity = _repo.Single<IArchiveSettings>(id);
            _repo.Delete(entity);
            _repo.Flush();
        }

        void IBelriZoModelWriter.LockArchiveSettingsTable()
        {
            // The parameterless overload locks the archive settings table at Write level.
            _repo.Lock<IArchiveSettings>(TableLockLevel.Write);
        }

        void IBelriZoModelWriter.LockArchiveSettingsTable(TableLockLevel lockLevel)
        {
            _repo.Lock<IArchiveSettings>(lockLevel);
        }

        #endregion IBelriZoModelWriter Members
        #region IBelriZoModelReaderBase Members


        IQueryable<IAssignedAuditEventType> IBelriZoModelReaderBase.AssignedAuditEventTypes
        {
            get
            {
                // Assigned audit event types are queried through the repository's LINQ entry
                // point, like the other entity types.
                return _repo.Linq<IAssignedAuditEventType>();
            }
        }

        ICriteria IBelriZoModelReaderBase.AssignedAuditEventTypeCriteriaQuery()
        {
            return _repo.Criteria<IAssignedAuditEventType>();
        }

        IReadOnlyList<IAssignedAuditEventType> IBelriZoModelReaderBase.ListAssignedAuditEventTypes()
        {
            return new ReadOnlyCollection<IAssignedAuditEventType>(_repo.List<IAssignedAuditEventType>());
        }

        Boolean IBelriZoModelReaderBase.AnyAssignedAuditEventTypes()
        {
            return _repo.Any<IAssignedAuditEventType>();
        }

        Int64 IBelriZoModelReaderBase.CountAssignedAuditEventTypes()
        {
            return _repo.Count<IAssignedAuditEventType>();
        }

        IAssignedAuditEventType IBelriZoModelReaderBase.SingleAssignedAuditEventType()
        {
            return _repo.Single<IAssignedAuditEventType>();
        }

        IAssignedAuditEventType IBelriZoModelReaderBase.SingleAssignedAuditEventType(Guid id)
        {
            // A missing id yields a new instance from New, not null.
            return _repo.SingleOrDefault<IAssignedAuditEventType>(id) ?? _repo.New<IAssignedAuditEventType>();
        }

        IAssignedAuditEventType IBelriZoModelReaderBase.SingleOrDefaultAssignedAuditEventType(Guid id)
        {
            return _repo.SingleOrDefault<IAssignedAuditEventType>(id);
        }

        IAssignedAuditEventType IBelriZoModelReaderBase.NewAssignedAuditEventType()
        {
            return _repo.New<IAssignedAuditEventType>();
        }

        #endregion IBelriZoModelReaderBase Members
        #region IBelriZoModelReader Members

        IAssignedAuditEventType IBelriZoModelReader.AssignedAuditEventTypeProxy(Guid id)
        {
            // Returns the repository's proxy for the id with no null fallback; this type has no
            // revision members here.
            return _repo.GetProxy<IAssignedAuditEventType>(id);
        }

        #endregion IBelriZoModelReader Members
        #region IBelriZoModelWriterBase Members

        void IBelriZoModelWriterBase.Create(IAssignedAuditEventType entity)
        {
            _repo.Create(entity);
        }

        void IBelriZoModelWriterBase.Update(IAssignedAuditEventType entity)
        {
            _repo.Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(IAssignedAuditEventType entity)
        {
            _repo.Delete(entity);
        }

        void IBelriZoModelWriterBase.DeleteAssignedAuditEventTypeById(Guid id)
        {
            // The row is fetched before it is deleted, and this variant does not flush.
            IAssignedAuditEventType entity = _repo.Single<IAssignedAuditEventType>(id);
            _repo.Delete(entity);
        }

        #endregion IBelriZoModelWriterBase Members
        #region IBelriZoModelWriter Members

        void IBelriZoModelWriter.Create(IAssignedAuditEventType entity, Guid id)
        {
            _repo.Create(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(IAssignedAuditEventType entity)
        {
            _repo.CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(IAssignedAuditEventType entity, Guid id)
        {
            _repo.CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(IAssignedAuditEventType entity)
        {
            _repo.UpdateAndFlush(entity);
        }

        void IBelriZoModelWriter.Save(IAssignedAuditEventType entity)
        {
            _repo.Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(IAssignedAuditEventType entity)
        {
            _repo.SaveAndFlush(entity);
        }

        IAssignedAuditEventType IBelriZoModelWriter.Merge(IAssignedAuditEventType entity)
        {
            return _repo.Merge(entity);
        }

        IAssignedAuditEventType IBelriZoModelWriter.MergeAndFlush(IAssignedAuditEventType entity)
        {
            return _repo.MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(IAssignedAuditEventType entity)
        {
            _repo.DeleteAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAssignedAuditEventTypeByIdAndFlush(Guid id)
        {
            // Lookup, delete and an explicit flush, in that order, so the deletion is sent before
            // the method returns.
            IAssignedAuditEventType entity = _repo.Single<IAssignedAuditEventType>(id);
            _repo.Delete(entity);
            _repo.Flush();
        }

        void IBelriZoModelWriter.LockAssignedAuditEventTypeTable()
        {
            // When no level is given, the assigned audit event type table is locked at Write
            // level.
            _repo.Lock<IAssignedAuditEventType>(TableLockLevel.Write);
        }

        void IBelriZoModelWriter.LockAssignedAuditEventTypeTable(TableLockLevel lockLevel)
        {
            _repo.Lock<IAssignedAuditEventType>(lockLevel);
        }

        #endregion IBelriZoModelWriter Members
        #region IBelriZoModelReaderBase Members


        IQueryable<IAuditEvent> IBelriZoModelReaderBase.AuditEvents
        {
            get
            {
                // Audit event rows are queried from the repository like any other entity; this is
                // unrelated to the revision reads that throw elsewhere.
                return _repo.Linq<IAuditEvent>();
            }
        }

        ICriteria IBelriZoModelReaderBase.AuditEventCriteriaQuery()
        {
            return _repo.Criteria<IAuditEvent>();
        }

        IReadOnlyList<IAuditEvent> IBelriZoModelReaderBase.ListAuditEvents()
        {
            return new ReadOnlyCollection<IAuditEvent>(_repo.List<IAuditEvent>());
        }

        Boolean IBelriZoModelReaderBase.AnyAuditEvents()
        {
            return _repo.Any<IAuditEvent>();
        }

        Int64 IBelriZoModelReaderBase.CountAuditEvents()
        {
            return _repo.Count<IAuditEvent>();
        }

        IAuditEvent IBelriZoModelReaderBase.SingleAuditEvent()
        {
            return _repo.Single<IAuditEvent>();
        }

        IAuditEvent IBelriZoModelReaderBase.SingleAuditEvent(Guid id)
        {
            // For an audit event id with no row, New supplies the return value, so a fresh
            // instance comes back, never null.
            return _repo.SingleOrDefault<IAuditEvent>(id) ?? _repo.New<IAuditEvent>();
        }

        IAuditEvent IBelriZoModelReaderBase.SingleOrDefaultAuditEvent(Guid id)
        {
            return _repo.SingleOrDefault<IAuditEvent>(id);
        }

        IAuditEvent IBelriZoModelReaderBase.NewAuditEvent()
        {
            return _repo.New<IAuditEvent>();
        }

        #endregion IBelriZoModelReaderBase Members
        #region IBelriZoModelReader Members

        IAuditEvent IBelriZoModelReader.AuditEventProxy(Guid id)
        {
            // Audit events have only this proxy lookup in the reader interface here.
            return _repo.GetProxy<IAuditEvent>(id);
        }

        #endregion IBelriZoModelReader Members
        #region IBelriZoModelWriterBase Members

        void IBelriZoModelWriterBase.Create(IAuditEvent entity)
        {
            _repo.Create(entity);
        }

        void IBelriZoModelWriterBase.Update(IAuditEvent entity)
        {
            _repo.Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(IAuditEvent entity)
        {
            _repo.Delete(entity);
        }

        void IBelriZoModelWriterBase.DeleteAuditEventById(Guid id)
        {
            // The instance is fetched by id and passed to Delete without a flush, so the removal
            // waits for a later flush or the outer commit.
            IAuditEvent entity = _repo.Single<IAuditEvent>(id);
            _repo.Delete(entity);
        }

        #endregion IBelriZoModelWriterBase Members
        #region IBelriZoModelWriter Members

        void IBelriZoModelWriter.Create(IAuditEvent entity, Guid id)
        {
            // Forwards the entity together with the caller's id.
            _repo.Create(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(IAuditEvent entity)
        {
            _repo.CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(IAuditEvent entity, Guid id)
        {
            _repo.CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(IAuditEvent entity)
        {
            _repo.UpdateAndFlush(entity);
        }

        void IBelriZoModelWriter.Save(IAuditEvent entity)
        {
            _repo.Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(IAuditEvent entity)
        {
            _repo.SaveAndFlush(entity);
        }

        IAuditEvent IBelriZoModelWriter.Merge(IAuditEvent entity)
        {
            // The result is the repository's merged entity, which may differ from the argument, so
            // callers should keep using the returned instance.
            return _repo.Merge(entity);
        }

        IAuditEvent IBelriZoModelWriter.MergeAndFlush(IAuditEvent entity)
        {
            return _repo.MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(IAuditEvent entity)
        {
            // Deletes the given audit event and flushes in a single repository call, with no
            // lookup by id first.
            _repo.DeleteAndFlush(entity);
        }

        #endregion IBelriZoModelWriter Members
    }
}
