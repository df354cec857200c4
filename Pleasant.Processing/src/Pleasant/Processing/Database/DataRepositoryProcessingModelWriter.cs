/*
 * Adapts a DataRepository to the processing-model reader and writer interfaces, so code written
 * against IProcessingModelWriter and IWriter can run on a repository that something else already
 * opened. Every member is an explicit interface implementation that forwards to the one stored
 * repository. The same set of members repeats for four entity types: task action configurations,
 * task configurations, task execution locks and task execution logs. Reads go through Linq,
 * Criteria, List, Any, Count, Single and proxies. Writes go through Create, Update, Save, Merge
 * and Delete, each with a flushing variant. Transactions are never committed here: the commit
 * members throw, so the repository's owner must commit.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using NHibernate;
using MelveTec;
using MelveTec.Typed;
using Pleasant.Processing.Database;
using Pleasant.Processing.Model;

namespace Pleasant.Processing.Database {
    /// <summary>
    /// Because every member is implemented explicitly, callers can reach them only through one of
    /// the interfaces, never through a DataRepositoryProcessingModelWriter reference.
    /// </summary>
    [Obsolete("Inject the typed repository factory directly.")]
    internal sealed class DataRepositoryProcessingModelWriter : IProcessingModelWriter, MelveTec.Typed.IWriter {

        /// <summary>
        /// Set once in the constructor and never null after it. Every reader and writer member
        /// delegates to it, so the wrapper keeps no state of its own.
        /// </summary>
        private readonly DataRepository _repo;

        public DataRepositoryProcessingModelWriter(DataRepository repo) {
            if (null == repo) {
                throw new ArgumentNullException("repo");
            }
            _repo = repo;
        }

        IDictionary<object, object> IReaderBase.Cache {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Reports whatever isolation level the wrapped repository has, including null, instead of
        /// choosing one.
        /// </summary>
        IsolationLevel? IReaderBase.TransactionIsolationLevel {
            get { return _repo.TransactionIsolationLevel; }
        }

        /// <summary>
        /// The three HqlQuery overloads map onto _repo.Hql, with the mode moved in front of the
        /// query text. Two of them differ only in the params array type, so passing QueryParam
        /// values selects the named-parameter overload and any other values select the positional
        /// one.
        /// </summary>
        IQuery IReaderBase.HqlQuery(string hqlQuery) {
            return _repo.Hql(hqlQuery);
        }

        IQuery IReaderBase.HqlQuery(string hqlQuery, HqlMode mode, params object[] parameters) {
            return _repo.Hql(mode, hqlQuery, parameters);
        }

        IQuery IReaderBase.HqlQuery(string hqlQuery, HqlMode mode, params QueryParam[] namedParameters) {
            return _repo.Hql(mode, hqlQuery, namedParameters);
        }

        /// <summary>
        /// Together with FlushAndCommit, this leaves Flush as the only persistence step the wrapper
        /// performs itself; the commit stays with whoever created the transaction.
        /// </summary>
        void IWriterBase.Commit() {
            throw new NotImplementedException("The transaction must be committed by the TransactionDataScope or creator of the transaction when using the DataRepository wrapper.");
        }

        /// <summary>
        /// Callers always receive 0 here, because any result of DeleteUsingHql is not passed on.
        /// </summary>
        int IWriter.HqlDelete(string hqlQuery) {
            _repo.DeleteUsingHql(hqlQuery);
            return 0;
        }

        void IWriter.Flush() {
            _repo.Flush();
        }

        void IWriter.FlushAndCommit() {
            throw new NotImplementedException("The transaction must be committed by the TransactionDataScope or creator of the transaction when using the DataRepository wrapper.");
        }

        /// <summary>
        /// Disposing the wrapper leaves _repo untouched, so the repository stays usable and its
        /// disposal stays with the code that supplied it.
        /// </summary>
        void IDisposable.Dispose() {
            // nop
        }

		/// <summary>
		/// The task action configuration members start here. The task configuration, execution lock
		/// and execution log blocks below follow the same pattern and differ only in the entity
		/// type passed to _repo.
		/// </summary>
		IQueryable<ITaskActionConfiguration> IProcessingModelReaderBase.TaskActionConfigurations {
			get { return _repo.Linq<ITaskActionConfiguration>(); }
		}

		/// <summary>
		/// Returns an NHibernate ICriteria for the entity type, for queries built as criteria
		/// rather than through the IQueryable above.
		/// </summary>
		ICriteria IProcessingModelReaderBase.TaskActionConfigurationCriteriaQuery() {
			return _repo.Criteria<ITaskActionConfiguration>();
		}

		IReadOnlyList<ITaskActionConfiguration> IProcessingModelReaderBase.ListTaskActionConfigurations() {
			// ReadOnlyCollection wraps the list returned by _repo.List rather than copying it, so
			// callers cannot add or remove items through the result.
			return new ReadOnlyCollection<ITaskActionConfiguration>(_repo.List<ITaskActionConfiguration>());
		}

		/// <summary>
		/// Any and Count go to the repository directly instead of loading the list first.
		/// </summary>
		bool IProcessingModelReaderBase.AnyTaskActionConfigurations() {
			return _repo.Any<ITaskActionConfiguration>();
		}

		long IProcessingModelReaderBase.CountTaskActionConfigurations() {
			return _repo.Count<ITaskActionConfiguration>();
		}

		/// <summary>
		/// The parameterless Single passes no filter and leaves it to _repo.Single how zero or
		/// several rows are handled.
		/// </summary>
		ITaskActionConfiguration IProcessingModelReaderBase.SingleTaskActionConfiguration() {
			return _repo.Single<ITaskActionConfiguration>();
		}

		ITaskActionConfiguration IProcessingModelReaderBase.SingleTaskActionConfiguration(System.Guid id) {
			// For an unknown id, SingleOrDefault yields null and the ?? substitutes the result of
			// _repo.New. Callers that need to detect a missing row should use
			// SingleOrDefaultTaskActionConfiguration instead.
			var result = _repo.SingleOrDefault<ITaskActionConfiguration>(id);
			return result ?? _repo.New<ITaskActionConfiguration>();
		}

		ITaskActionConfiguration IProcessingModelReaderBase.SingleOrDefaultTaskActionConfiguration(System.Guid id) {
			return _repo.SingleOrDefault<ITaskActionConfiguration>(id);
		}

		ITaskActionConfiguration IProcessingModelReaderBase.NewTaskActionConfiguration() {
			return _repo.New<ITaskActionConfiguration>();
		}

		/// <summary>
		/// Goes through GetProxy rather than a query, so the id is passed on without the
		/// SingleOrDefault lookup that the Single overloads use.
		/// </summary>
		ITaskActionConfiguration IProcessingModelReader.TaskActionConfigurationProxy(System.Guid id) {
			return _repo.GetProxy<ITaskActionConfiguration>(id);
		}

		void IProcessingModelWriterBase.Create(ITaskActionConfiguration entity) {
			_repo.Create(entity);
		}

		void IProcessingModelWriterBase.Update(ITaskActionConfiguration entity) {
			_repo.Update(entity);
		}

		void IProcessingModelWriterBase.Delete(ITaskActionConfiguration entity) {
			_repo.Delete(entity);
		}

		/// <summary>
		/// Loads the entity by id with Single before deleting it, so Delete is handed the instance
		/// Single returns rather than the bare id. This variant does not flush.
		/// </summary>
		void IProcessingModelWriterBase.DeleteTaskActionConfigurationById(System.Guid id) {
			var entity = _repo.Single<ITaskActionConfiguration>(id);
			_repo.Delete(entity);
		}

		/// <summary>
		/// This overload forwards the key chosen by the caller to _repo.Create along with the
		/// entity.
		/// </summary>
		void IProcessingModelWriter.Create(ITaskActionConfiguration entity, System.Guid id) {
			_repo.Create(entity, id);
		}

		/// <summary>
		/// The AndFlush variants call the repository's own combined method instead of a separate
		/// Flush. The ById deletes differ, because they call Flush themselves.
		/// </summary>
		void IProcessingModelWriter.CreateAndFlush(ITaskActionConfiguration entity) {
			_repo.CreateAndFlush(entity);
		}

		void IProcessingModelWriter.CreateAndFlush(ITaskActionConfiguration entity, System.Guid id) {
			_repo.CreateAndFlush(entity, id);
		}

		void IProcessingModelWriter.UpdateAndFlush(ITaskActionConfiguration entity) {
			_repo.UpdateAndFlush(entity);
		}

		void IProcessingModelWriter.Save(ITaskActionConfiguration entity) {
			_repo.Save(entity);
		}

		void IProcessingModelWriter.SaveAndFlush(ITaskActionConfiguration entity) {
			_repo.SaveAndFlush(entity);
		}

		ITaskActionConfiguration IProcessingModelWriter.Merge(ITaskActionConfiguration entity) {
			return _repo.Merge(entity);
		}

		ITaskActionConfiguration IProcessingModelWriter.MergeAndFlush(ITaskActionConfiguration entity) {
			return _repo.MergeAndFlush(entity);
		}

		void IProcessingModelWriter.DeleteAndFlush(ITaskActionConfiguration entity) {
			_repo.DeleteAndFlush(entity);
		}

		/// <summary>
		/// Does the same lookup and delete as DeleteTaskActionConfigurationById and then flushes
		/// explicitly, so the order is load, delete, flush.
		/// </summary>
		void IProcessingModelWriter.DeleteTaskActionConfigurationByIdAndFlush(System.Guid id) {
			var entity = _repo.Single<ITaskActionConfiguration>(id);
			_repo.Delete(entity);
			_repo.Flush();
		}

		/// <summary>
		/// Without an argument the lock level defaults to TableLockLevel.AllowReadsAndWrites; the
		/// overload below lets the caller pick another level.
		/// </summary>
		void IProcessingModelWriter.LockTaskActionConfigurationTable() {
			_repo.Lock<ITaskActionConfiguration>(TableLockLevel.AllowReadsAndWrites);
		}

		void IProcessingModelWriter.LockTaskActionConfigurationTable(TableLockLevel lockLevel) {
			_repo.Lock<ITaskActionConfiguration>(lockLevel);
		}
		/// <summary>
		/// The task configuration block delegates exactly as the action configuration block above
		/// does, with ITaskConfiguration as the entity type.
		/// </summary>
		IQueryable<ITaskConfiguration> IProcessingModelReaderBase.TaskConfigurations {
			get { return _repo.Linq<ITaskConfiguration>(); }
		}

		ICriteria IProcessingModelReaderBase.TaskConfigurationCriteriaQuery() {
			return _repo.Criteria<ITaskConfiguration>();
		}

		IReadOnlyList<ITaskConfiguration> IProcessingModelReaderBase.ListTaskConfigurations() {
			return new ReadOnlyCollection<ITaskConfiguration>(_repo.List<ITaskConfiguration>());
		}

		bool IProcessingModelReaderBase.AnyTaskConfigurations() {
			return _repo.Any<ITaskConfiguration>();
		}

		long IProcessingModelReaderBase.CountTaskConfigurations() {
			return _repo.Count<ITaskConfiguration>();
		}

		ITaskConfiguration IProcessingModelReaderBase.SingleTaskConfiguration() {
			return _repo.Single<ITaskConfiguration>();
		}

		ITaskConfiguration IProcessingModelReaderBase.SingleTaskConfiguration(System.Guid id) {
			// An unknown id falls back to _repo.New here too; use SingleOrDefaultTaskConfiguration
			// to see the null.
			var result = _repo.SingleOrDefault<ITaskConfiguration>(id);
			return result ?? _repo.New<ITaskConfiguration>();
		}

		ITaskConfiguration IProcessingModelReaderBase.SingleOrDefaultTaskConfiguration(System.Guid id) {
			return _repo.SingleOrDefault<ITaskConfiguration>(id);
		}

		ITaskConfiguration IProcessingModelReaderBase.NewTaskConfiguration() {
			return _repo.New<ITaskConfiguration>();
		}

		ITaskConfiguration IProcessingModelReader.TaskConfigurationProxy(System.Guid id) {
			return _repo.GetProxy<ITaskConfiguration>(id);
		}

		void IProcessingModelWriterBase.Create(ITaskConfiguration entity) {
			_repo.Create(entity);
		}

		void IProcessingModelWriterBase.Update(ITaskConfiguration entity) {
			_repo.Update(entity);
		}

		void IProcessingModelWriterBase.Delete(ITaskConfiguration entity) {
			_repo.Delete(entity);
		}

		/// <summary>
		/// Deletes without flushing; DeleteTaskConfigurationByIdAndFlush below adds a Flush after
		/// the Delete.
		/// </summary>
		void IProcessingModelWriterBase.DeleteTaskConfigurationById(System.Guid id) {
			var entity = _repo.Single<ITaskConfiguration>(id);
			_repo.Delete(entity);
		}

		void IProcessingModelWriter.Create(ITaskConfiguration entity, System.Guid id) {
			_repo.Create(entity, id);
		}

		void IProcessingModelWriter.CreateAndFlush(ITaskConfiguration entity) {
			_repo.CreateAndFlush(entity);
		}

		void IProcessingModelWriter.CreateAndFlush(ITaskConfiguration entity, System.Guid id) {
			_repo.CreateAndFlush(entity, id);
		}

		void IProcessingModelWriter.UpdateAndFlush(ITaskConfiguration entity) {
			_repo.UpdateAndFlush(entity);
		}

		void IProcessingModelWriter.Save(ITaskConfiguration entity) {
			_repo.Save(entity);
		}

		void IProcessingModelWriter.SaveAndFlush(ITaskConfiguration entity) {
			_repo.SaveAndFlush(entity);
		}

		ITaskConfiguration IProcessingModelWriter.Merge(ITaskConfiguration entity) {
			return _repo.Merge(entity);
		}

		ITaskConfiguration IProcessingModelWriter.MergeAndFlush(ITaskConfiguration entity) {
			return _repo.MergeAndFlush(entity);
		}

		void IProcessingModelWriter.DeleteAndFlush(ITaskConfiguration entity) {
			_repo.DeleteAndFlush(entity);
		}

		void IProcessingModelWriter.DeleteTaskConfigurationByIdAndFlush(System.Guid id) {
			var entity = _repo.Single<ITaskConfiguration>(id);
			_repo.Delete(entity);
			_repo.Flush();
		}

		void IProcessingModelWriter.LockTaskConfigurationTable() {
			// The default lock level is AllowReadsAndWrites, as for the other entity types.
			_repo.Lock<ITaskConfiguration>(TableLockLevel.AllowReadsAndWrites);
		}

		void IProcessingModelWriter.LockTaskConfigurationTable(TableLockLevel lockLevel) {
			_repo.Lock<ITaskConfiguration>(lockLevel);
		}
		/// <summary>
		/// The task execution lock block follows the same delegation pattern with
		/// ITaskExecutionLock. Its table-lock members lock this entity's table through the same
		/// _repo.Lock call.
		/// </summary>
		IQueryable<ITaskExecutionLock> IProcessingModelReaderBase.TaskExecutionLocks {
			get { return _repo.Linq<ITaskExecutionLock>(); }
		}

		ICriteria IProcessingModelReaderBase.TaskExecutionLockCriteriaQuery() {
			return _repo.Criteria<ITaskExecutionLock>();
		}

		IReadOnlyList<ITaskExecutionLock> IProcessingModelReaderBase.ListTaskExecutionLocks() {
			return new ReadOnlyCollection<ITaskExecutionLock>(_repo.List<ITaskExecutionLock>());
		}

		bool IProcessingModelReaderBase.AnyTaskExecutionLocks() {
			return _repo.Any<ITaskExecutionLock>();
		}

		long IProcessingModelReaderBase.CountTaskExecutionLocks() {
			return _repo.Count<ITaskExecutionLock>();
		}

		ITaskExecutionLock IProcessingModelReaderBase.SingleTaskExecutionLock() {
			return _repo.Single<ITaskExecutionLock>();
		}

		ITaskExecutionLock IProcessingModelReaderBase.SingleTaskExecutionLock(System.Guid id) {
			// Same fallback as above: a missing lock row yields the result of _repo.New rather
			// than null.
			var result = _repo.SingleOrDefault<ITaskExecutionLock>(id);
			return result ?? _repo.New<ITaskExecutionLock>();
		}

		ITaskExecutionLock IProcessingModelReaderBase.SingleOrDefaultTaskExecutionLock(System.Guid id) {
			return _repo.SingleOrDefault<ITaskExecutionLock>(id);
		}

		ITaskExecutionLock IProcessingModelReaderBase.NewTaskExecutionLock() {
			return _repo.New<ITaskExecutionLock>();
		}

		ITaskExecutionLock IProcessingModelReader.TaskExecutionLockProxy(System.Guid id) {
			return _repo.GetProxy<ITaskExecutionLock>(id);
		}

		void IProcessingModelWriterBase.Create(ITaskExecutionLock entity) {
			_repo.Create(entity);
		}

		void IProcessingModelWriterBase.Update(ITaskExecutionLock entity) {
			_repo.Update(entity);
		}

		void IProcessingModelWriterBase.Delete(ITaskExecutionLock entity) {
			_repo.Delete(entity);
		}

		void IProcessingModelWriterBase.DeleteTaskExecutionLockById(System.Guid id) {
			var entity = _repo.Single<ITaskExecutionLock>(id);
			_repo.Delete(entity);
		}

		void IProcessingModelWriter.Create(ITaskExecutionLock entity, System.Guid id) {
			_repo.Create(entity, id);
		}

		void IProcessingModelWriter.CreateAndFlush(ITaskExecutionLock entity) {
			_repo.CreateAndFlush(entity);
		}

		void IProcessingModelWriter.CreateAndFlush(ITaskExecutionLock entity, System.Guid id) {
			_repo.CreateAndFlush(entity, id);
		}

		void IProcessingModelWriter.UpdateAndFlush(ITaskExecutionLock entity) {
			_repo.UpdateAndFlush(entity);
		}

		void IProcessingModelWriter.Save(ITaskExecutionLock entity) {
			_repo.Save(entity);
		}

		void IProcessingModelWriter.SaveAndFlush(ITaskExecutionLock entity) {
			_repo.SaveAndFlush(entity);
		}

		ITaskExecutionLock IProcessingModelWriter.Merge(ITaskExecutionLock entity) {
			return _repo.Merge(entity);
		}

		ITaskExecutionLock IProcessingModelWriter.MergeAndFlush(ITaskExecutionLock entity) {
			return _repo.MergeAndFlush(entity);
		}

		void IProcessingModelWriter.DeleteAndFlush(ITaskExecutionLock entity) {
			_repo.DeleteAndFlush(entity);
		}

		/// <summary>
		/// Loads, deletes, then flushes, as the other ById-and-flush variants do.
		/// </summary>
		void IProcessingModelWriter.DeleteTaskExecutionLockByIdAndFlush(System.Guid id) {
			var entity = _repo.Single<ITaskExecutionLock>(id);
			_repo.Delete(entity);
			_repo.Flush();
		}

		void IProcessingModelWriter.LockTaskExecutionLockTable() {
			_repo.Lock<ITaskExecutionLock>(TableLockLevel.AllowReadsAndWrites);
		}

		void IProcessingModelWriter.LockTaskExecutionLockTable(TableLockLevel lockLevel) {
			_repo.Lock<ITaskExecutionLock>(lockLevel);
		}
		/// <summary>
		/// The task execution log block is the last of the four and mirrors the others with
		/// ITaskExecutionLog.
		/// </summary>
		IQueryable<ITaskExecutionLog> IProcessingModelReaderBase.TaskExecutionLogs {
			get { return _repo.Linq<ITaskExecutionLog>(); }
		}

		ICriteria IProcessingModelReaderBase.TaskExecutionLogCriteriaQuery() {
			return _repo.Criteria<ITaskExecutionLog>();
		}

		IReadOnlyList<ITaskExecutionLog> IProcessingModelReaderBase.ListTaskExecutionLogs() {
			return new ReadOnlyCollection<ITaskExecutionLog>(_repo.List<ITaskExecutionLog>());
		}

		bool IProcessingModelReaderBase.AnyTaskExecutionLogs() {
			return _repo.Any<ITaskExecutionLog>();
		}

		long IProcessingModelReaderBase.CountTaskExecutionLogs() {
			return _repo.Count<ITaskExecutionLog>();
		}

		ITaskExecutionLog IProcessingModelReaderBase.SingleTaskExecutionLog() {
			return _repo.Single<ITaskExecutionLog>();
		}

		ITaskExecutionLog IProcessingModelReaderBase.SingleTaskExecutionLog(System.Guid id) {
			// A missing log id yields the result of _repo.New instead of null.
			var result = _repo.SingleOrDefault<ITaskExecutionLog>(id);
			return result ?? _repo.New<ITaskExecutionLog>();
		}

		ITaskExecutionLog IProcessingModelReaderBase.SingleOrDefaultTaskExecutionLog(System.Guid id) {
			return _repo.SingleOrDefault<ITaskExecutionLog>(id);
		}

		ITaskExecutionLog IProcessingModelReaderBase.NewTaskExecutionLog() {
			return _repo.New<ITaskExecutionLog>();
		}

		ITaskExecutionLog IProcessingModelReader.TaskExecutionLogProxy(System.Guid id) {
			return _repo.GetProxy<ITaskExecutionLog>(id);
		}

		void IProcessingModelWriterBase.Create(ITaskExecutionLog entity) {
			_repo.Create(entity);
		}

		void IProcessingModelWriterBase.Update(ITaskExecutionLog entity) {
			_repo.Update(entity);
		}

		void IProcessingModelWriterBase.Delete(ITaskExecutionLog entity) {
			_repo.Delete(entity);
		}

		void IProcessingModelWriterBase.DeleteTaskExecutionLogById(System.Guid id) {
			var entity = _repo.Single<ITaskExecutionLog>(id);
			_repo.Delete(entity);
		}

		void IProcessingModelWriter.Create(ITaskExecutionLog entity, System.Guid id) {
			_repo.Create(entity, id);
		}

		void IProcessingModelWriter.CreateAndFlush(ITaskExecutionLog entity) {
			_repo.CreateAndFlush(entity);
		}

		void IProcessingModelWriter.CreateAndFlush(ITaskExecutionLog entity, System.Guid id) {
			_repo.CreateAndFlush(entity, id);
		}

		void IProcessingModelWriter.UpdateAndFlush(ITaskExecutionLog entity) {
			_repo.UpdateAndFlush(entity);
		}

		void IProcessingModelWriter.Save(ITaskExecutionLog entity) {
			_repo.Save(entity);
		}

		void IProcessingModelWriter.SaveAndFlush(ITaskExecutionLog entity) {
			_repo.SaveAndFlush(entity);
		}

		ITaskExecutionLog IProcessingModelWriter.Merge(ITaskExecutionLog entity) {
			return _repo.Merge(entity);
		}

		ITaskExecutionLog IProcessingModelWriter.MergeAndFlush(ITaskExecutionLog entity) {
			return _repo.MergeAndFlush(entity);
		}

		void IProcessingModelWriter.DeleteAndFlush(ITaskExecutionLog entity) {
			_repo.DeleteAndFlush(entity);
		}

		/// <summary>
		/// Looks the log up with Single, deletes it and flushes, in that order.
		/// </summary>
		void IProcessingModelWriter.DeleteTaskExecutionLogByIdAndFlush(System.Guid id) {
			var entity = _repo.Single<ITaskExecutionLog>(id);
			_repo.Delete(entity);
			_repo.Flush();
		}

		void IProcessingModelWriter.LockTaskExecutionLogTable() {
			// The parameterless overload locks the log table at AllowReadsAndWrites; the next
			// overload takes the level from the caller.
			_repo.Lock<ITaskExecutionLog>(TableLockLevel.AllowReadsAndWrites);
		}

		void IProcessingModelWriter.LockTaskExecutionLogTable(TableLockLevel lockLevel) {
			_repo.Lock<ITaskExecutionLog>(lockLevel);
		}
	}
}
