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
    /// Adapts a DataRepository to the typed processing-model reader and writer interfaces. Every
    /// member forwards to the wrapped repository, so the repository's transaction and session
    /// govern what each call sees and when changes persist.
    /// </summary>
    [Obsolete("Inject the typed repository factory directly.")]
    internal sealed class DataRepositoryProcessingModelWriter : IProcessingModelWriter, MelveTec.Typed.IWriter {

        private readonly DataRepository _repo;

        /// <summary>
        /// The repository is required; a null argument fails here rather than on the first
        /// forwarded call.
        /// </summary>
        public DataRepositoryProcessingModelWriter(DataRepository repo) {
            if (null == repo) {
                throw new ArgumentNullException("repo");
            }
            _repo = repo;
        }

        /// <summary>
        /// Reading this cache through the interface always throws; this adapter offers no cache.
        /// </summary>
        IDictionary<object, object> IReaderBase.Cache {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Reports the isolation level of the repository's current transaction, so callers see
        /// whatever the repository was opened with.
        /// </summary>
        IsolationLevel? IReaderBase.TransactionIsolationLevel {
            get { return _repo.TransactionIsolationLevel; }
        }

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
        /// Commit always throws. The transaction belongs to whoever created it, and this wrapper
        /// must not end it on their behalf.
        /// </summary>
        void IWriterBase.Commit() {
            throw new NotImplementedException("The transaction must be committed by the TransactionDataScope or creator of the transaction when using the DataRepository wrapper.");
        }

        /// <summary>
        /// Always returns 0 whatever the delete removed, because the repository call gives back no
        /// row count. Callers cannot use the result to tell how many rows went.
        /// </summary>
        int IWriter.HqlDelete(string hqlQuery) {
            _repo.DeleteUsingHql(hqlQuery);
            return 0;
        }

        void IWriter.Flush() {
            _repo.Flush();
        }

        /// <summary>
        /// Flush works, but flush-and-commit always throws for the same reason as Commit: only the
        /// transaction's owner may commit.
        /// </summary>
        void IWriter.FlushAndCommit() {
            throw new NotImplementedException("The transaction must be committed by the TransactionDataScope or creator of the transaction when using the DataRepository wrapper.");
        }

        /// <summary>
        /// Nothing is released here, since the repository is borrowed and its owner disposes of it.
        /// </summary>
        void IDisposable.Dispose() {
            // nop
        }

		/// <summary>
		/// Returns a deferred LINQ query, so it runs only when enumerated and inside whatever
		/// session the repository holds at that time.
		/// </summary>
		IQueryable<Pleasant.Processing.Model.ITaskActionConfiguration> IProcessingModelReaderBase.TaskActionConfigurations {
			get { return _repo.Linq<Pleasant.Processing.Model.ITaskActionConfiguration>(); }
		}

		ICriteria IProcessingModelReaderBase.TaskActionConfigurationCriteriaQuery() {
			return _repo.Criteria<Pleasant.Processing.Model.ITaskActionConfiguration>();
		}

		/// <summary>
		/// The list is wrapped read-only, so callers cannot add to or remove from the result.
		/// </summary>
		IReadOnlyList<Pleasant.Processing.Model.ITaskActionConfiguration> IProcessingModelReaderBase.ListTaskActionConfigurations() {
			return new ReadOnlyCollection<Pleasant.Processing.Model.ITaskActionConfiguration>(_repo.List<Pleasant.Processing.Model.ITaskActionConfiguration>());
		}

		bool IProcessingModelReaderBase.AnyTaskActionConfigurations() {
			return _repo.Any<Pleasant.Processing.Model.ITaskActionConfiguration>();
		}

		long IProcessingModelReaderBase.CountTaskActionConfigurations() {
			return _repo.Count<Pleasant.Processing.Model.ITaskActionConfiguration>();
		}

		/// <summary>
		/// Single with no id expects exactly one row in the table; what happens with none or
		/// several is up to the repository.
		/// </summary>
		Pleasant.Processing.Model.ITaskActionConfiguration IProcessingModelReaderBase.SingleTaskActionConfiguration() {
			return _repo.Single<Pleasant.Processing.Model.ITaskActionConfiguration>();
		}

		/// <summary>
		/// A missing id yields a new unsaved entity instead of null. Callers that must tell "not
		/// found" apart should use SingleOrDefault, which returns null.
		/// </summary>
		Pleasant.Processing.Model.ITaskActionConfiguration IProcessingModelReaderBase.SingleTaskActionConfiguration(System.Guid id) {
			var result = _repo.SingleOrDefault<Pleasant.Processing.Model.ITaskActionConfiguration>(id);
			return result ?? _repo.New<Pleasant.Processing.Model.ITaskActionConfiguration>();
		}

		Pleasant.Processing.Model.ITaskActionConfiguration IProcessingModelReaderBase.SingleOrDefaultTaskActionConfiguration(System.Guid id) {
			return _repo.SingleOrDefault<Pleasant.Processing.Model.ITaskActionConfiguration>(id);
		}

		Pleasant.Processing.Model.ITaskActionConfiguration IProcessingModelReaderBase.NewTaskActionConfiguration() {
			return _repo.New<Pleasant.Processing.Model.ITaskActionConfiguration>();
		}

		/// <summary>
		/// Returns a proxy for the id without a query, so a missing row may only show up when the
		/// proxy is first used.
		/// </summary>
		Pleasant.Processing.Model.ITaskActionConfiguration IProcessingModelReader.TaskActionConfigurationProxy(System.Guid id) {
			return _repo.GetProxy<Pleasant.Processing.Model.ITaskActionConfiguration>(id);
		}

		void IProcessingModelWriterBase.Create(Pleasant.Processing.Model.ITaskActionConfiguration entity) {
			_repo.Create(entity);
		}

		void IProcessingModelWriterBase.Update(Pleasant.Processing.Model.ITaskActionConfiguration entity) {
			_repo.Update(entity);
		}

		void IProcessingModelWriterBase.Delete(Pleasant.Processing.Model.ITaskActionConfiguration entity) {
			_repo.Delete(entity);
		}

		/// <summary>
		/// Loads the entity by id before deleting it, so the repository's Single call decides what
		/// happens when the id does not exist.
		/// </summary>
		void IProcessingModelWriterBase.DeleteTaskActionConfigurationById(System.Guid id) {
			var entity = _repo.Single<Pleasant.Processing.Model.ITaskActionConfiguration>(id);
			_repo.Delete(entity);
		}

		void IProcessingModelWriter.Create(Pleasant.Processing.Model.ITaskActionConfiguration entity, System.Guid id) {
			_repo.Create(entity, id);
		}

		void IProcessingModelWriter.CreateAndFlush(Pleasant.Processing.Model.ITaskActionConfiguration entity) {
			_repo.CreateAndFlush(entity);
		}

		void IProcessingModelWriter.CreateAndFlush(Pleasant.Processing.Model.ITaskActionConfiguration entity, System.Guid id) {
			_repo.CreateAndFlush(entity, id);
		}

		void IProcessingModelWriter.UpdateAndFlush(Pleasant.Processing.Model.ITaskActionConfiguration entity) {
			_repo.UpdateAndFlush(entity);
		}

		void IProcessingModelWriter.Save(Pleasant.Processing.Model.ITaskActionConfiguration entity) {
			_repo.Save(entity);
		}

		void IProcessingModelWriter.SaveAndFlush(Pleasant.Processing.Model.ITaskActionConfiguration entity) {
			_repo.SaveAndFlush(entity);
		}

		Pleasant.Processing.Model.ITaskActionConfiguration IProcessingModelWriter.Merge(Pleasant.Processing.Model.ITaskActionConfiguration entity) {
			return _repo.Merge(entity);
		}

		Pleasant.Processing.Model.ITaskActionConfiguration IProcessingModelWriter.MergeAndFlush(Pleasant.Processing.Model.ITaskActionConfiguration entity) {
			return _repo.MergeAndFlush(entity);
		}

		void IProcessingModelWriter.DeleteAndFlush(Pleasant.Processing.Model.ITaskActionConfiguration entity) {
			_repo.DeleteAndFlush(entity);
		}

		/// <summary>
		/// The flush pushes the delete to the database now, so a constraint failure surfaces here
		/// rather than at commit.
		/// </summary>
		void IProcessingModelWriter.DeleteTaskActionConfigurationByIdAndFlush(System.Guid id) {
			var entity = _repo.Single<Pleasant.Processing.Model.ITaskActionConfiguration>(id);
			_repo.Delete(entity);
			_repo.Flush();
		}

		/// <summary>
		/// With no level given, the lock still allows other reads and writes.
		/// </summary>
		void IProcessingModelWriter.LockTaskActionConfigurationTable() {
			_repo.Lock<Pleasant.Processing.Model.ITaskActionConfiguration>(TableLockLevel.AllowReadsAndWrites);
		}

		void IProcessingModelWriter.LockTaskActionConfigurationTable(TableLockLevel lockLevel) {
			_repo.Lock<Pleasant.Processing.Model.ITaskActionConfiguration>(lockLevel);
		}
		/// <summary>
		/// Same forwarding pattern as the task action members above, applied to task
		/// configurations.
		/// </summary>
		IQueryable<Pleasant.Processing.Model.ITaskConfiguration> IProcessingModelReaderBase.TaskConfigurations {
			get { return _repo.Linq<Pleasant.Processing.Model.ITaskConfiguration>(); }
		}

		ICriteria IProcessingModelReaderBase.TaskConfigurationCriteriaQuery() {
			return _repo.Criteria<Pleasant.Processing.Model.ITaskConfiguration>();
		}

		IReadOnlyList<Pleasant.Processing.Model.ITaskConfiguration> IProcessingModelReaderBase.ListTaskConfigurations() {
			return new ReadOnlyCollection<Pleasant.Processing.Model.ITaskConfiguration>(_repo.List<Pleasant.Processing.Model.ITaskConfiguration>());
		}

		bool IProcessingModelReaderBase.AnyTaskConfigurations() {
			return _repo.Any<Pleasant.Processing.Model.ITaskConfiguration>();
		}

		long IProcessingModelReaderBase.CountTaskConfigurations() {
			return _repo.Count<Pleasant.Processing.Model.ITaskConfiguration>();
		}

		Pleasant.Processing.Model.ITaskConfiguration IProcessingModelReaderBase.SingleTaskConfiguration() {
			return _repo.Single<Pleasant.Processing.Model.ITaskConfiguration>();
		}

		/// <summary>
		/// A missing id yields a new unsaved configuration instead of null.
		/// </summary>
		Pleasant.Processing.Model.ITaskConfiguration IProcessingModelReaderBase.SingleTaskConfiguration(System.Guid id) {
			var result = _repo.SingleOrDefault<Pleasant.Processing.Model.ITaskConfiguration>(id);
			return result ?? _repo.New<Pleasant.Processing.Model.ITaskConfiguration>();
		}

		Pleasant.Processing.Model.ITaskConfiguration IProcessingModelReaderBase.SingleOrDefaultTaskConfiguration(System.Guid id) {
			return _repo.SingleOrDefault<Pleasant.Processing.Model.ITaskConfiguration>(id);
		}

		Pleasant.Processing.Model.ITaskConfiguration IProcessingModelReaderBase.NewTaskConfiguration() {
			return _repo.New<Pleasant.Processing.Model.ITaskConfiguration>();
		}

		Pleasant.Processing.Model.ITaskConfiguration IProcessingModelReader.TaskConfigurationProxy(System.Guid id) {
			return _repo.GetProxy<Pleasant.Processing.Model.ITaskConfiguration>(id);
		}

		void IProcessingModelWriterBase.Create(Pleasant.Processing.Model.ITaskConfiguration entity) {
			_repo.Create(entity);
		}

		void IProcessingModelWriterBase.Update(Pleasant.Processing.Model.ITaskConfiguration entity) {
			_repo.Update(entity);
		}

		void IProcessingModelWriterBase.Delete(Pleasant.Processing.Model.ITaskConfiguration entity) {
			_repo.Delete(entity);
		}

		void IProcessingModelWriterBase.DeleteTaskConfigurationById(System.Guid id) {
			var entity = _repo.Single<Pleasant.Processing.Model.ITaskConfiguration>(id);
			_repo.Delete(entity);
		}

		void IProcessingModelWriter.Create(Pleasant.Processing.Model.ITaskConfiguration entity, System.Guid id) {
			_repo.Create(entity, id);
		}

		void IProcessingModelWriter.CreateAndFlush(Pleasant.Processing.Model.ITaskConfiguration entity) {
			_repo.CreateAndFlush(entity);
		}

		void IProcessingModelWriter.CreateAndFlush(Pleasant.Processing.Model.ITaskConfiguration entity, System.Guid id) {
			_repo.CreateAndFlush(entity, id);
		}

		void IProcessingModelWriter.UpdateAndFlush(Pleasant.Processing.Model.ITaskConfiguration entity) {
			_repo.UpdateAndFlush(entity);
		}

		void IProcessingModelWriter.Save(Pleasant.Processing.Model.ITaskConfiguration entity) {
			_repo.Save(entity);
		}

		void IProcessingModelWriter.SaveAndFlush(Pleasant.Processing.Model.ITaskConfiguration entity) {
			_repo.SaveAndFlush(entity);
		}

		Pleasant.Processing.Model.ITaskConfiguration IProcessingModelWriter.Merge(Pleasant.Processing.Model.ITaskConfiguration entity) {
			return _repo.Merge(entity);
		}

		Pleasant.Processing.Model.ITaskConfiguration IProcessingModelWriter.MergeAndFlush(Pleasant.Processing.Model.ITaskConfiguration entity) {
			return _repo.MergeAndFlush(entity);
		}

		void IProcessingModelWriter.DeleteAndFlush(Pleasant.Processing.Model.ITaskConfiguration entity) {
			_repo.DeleteAndFlush(entity);
		}

		/// <summary>
		/// Flushes right after the delete so that failures surface at this call.
		/// </summary>
		void IProcessingModelWriter.DeleteTaskConfigurationByIdAndFlush(System.Guid id) {
			var entity = _repo.Single<Pleasant.Processing.Model.ITaskConfiguration>(id);
			_repo.Delete(entity);
			_repo.Flush();
		}

		/// <summary>
		/// With no level given, the lock still allows other reads and writes.
		/// </summary>
		void IProcessingModelWriter.LockTaskConfigurationTable() {
			_repo.Lock<Pleasant.Processing.Model.ITaskConfiguration>(TableLockLevel.AllowReadsAndWrites);
		}

		void IProcessingModelWriter.LockTaskConfigurationTable(TableLockLevel lockLevel) {
			_repo.Lock<Pleasant.Processing.Model.ITaskConfiguration>(lockLevel);
		}
		/// <summary>
		/// Same forwarding pattern, applied to execution locks.
		/// </summary>
		IQueryable<Pleasant.Processing.Model.ITaskExecutionLock> IProcessingModelReaderBase.TaskExecutionLocks {
			get { return _repo.Linq<Pleasant.Processing.Model.ITaskExecutionLock>(); }
		}

		ICriteria IProcessingModelReaderBase.TaskExecutionLockCriteriaQuery() {
			return _repo.Criteria<Pleasant.Processing.Model.ITaskExecutionLock>();
		}

		IReadOnlyList<Pleasant.Processing.Model.ITaskExecutionLock> IProcessingModelReaderBase.ListTaskExecutionLocks() {
			return new ReadOnlyCollection<Pleasant.Processing.Model.ITaskExecutionLock>(_repo.List<Pleasant.Processing.Model.ITaskExecutionLock>());
		}

		bool IProcessingModelReaderBase.AnyTaskExecutionLocks() {
			return _repo.Any<Pleasant.Processing.Model.ITaskExecutionLock>();
		}

		long IProcessingModelReaderBase.CountTaskExecutionLocks() {
			return _repo.Count<Pleasant.Processing.Model.ITaskExecutionLock>();
		}

		Pleasant.Processing.Model.ITaskExecutionLock IProcessingModelReaderBase.SingleTaskExecutionLock() {
			return _repo.Single<Pleasant.Processing.Model.ITaskExecutionLock>();
		}

		/// <summary>
		/// A missing id yields a new unsaved lock object. It is not persisted until Create or Save
		/// is called.
		/// </summary>
		Pleasant.Processing.Model.ITaskExecutionLock IProcessingModelReaderBase.SingleTaskExecutionLock(System.Guid id) {
			var result = _repo.SingleOrDefault<Pleasant.Processing.Model.ITaskExecutionLock>(id);
			return result ?? _repo.New<Pleasant.Processing.Model.ITaskExecutionLock>();
		}

		Pleasant.Processing.Model.ITaskExecutionLock IProcessingModelReaderBase.SingleOrDefaultTaskExecutionLock(System.Guid id) {
			return _repo.SingleOrDefault<Pleasant.Processing.Model.ITaskExecutionLock>(id);
		}

		Pleasant.Processing.Model.ITaskExecutionLock IProcessingModelReaderBase.NewTaskExecutionLock() {
			return _repo.New<Pleasant.Processing.Model.ITaskExecutionLock>();
		}

		Pleasant.Processing.Model.ITaskExecutionLock IProcessingModelReader.TaskExecutionLockProxy(System.Guid id) {
			return _repo.GetProxy<Pleasant.Processing.Model.ITaskExecutionLock>(id);
		}

		void IProcessingModelWriterBase.Create(Pleasant.Processing.Model.ITaskExecutionLock entity) {
			_repo.Create(entity);
		}

		void IProcessingModelWriterBase.Update(Pleasant.Processing.Model.ITaskExecutionLock entity) {
			_repo.Update(entity);
		}

		void IProcessingModelWriterBase.Delete(Pleasant.Processing.Model.ITaskExecutionLock entity) {
			_repo.Delete(entity);
		}

		void IProcessingModelWriterBase.DeleteTaskExecutionLockById(System.Guid id) {
			var entity = _repo.Single<Pleasant.Processing.Model.ITaskExecutionLock>(id);
			_repo.Delete(entity);
		}

		void IProcessingModelWriter.Create(Pleasant.Processing.Model.ITaskExecutionLock entity, System.Guid id) {
			_repo.Create(entity, id);
		}

		void IProcessingModelWriter.CreateAndFlush(Pleasant.Processing.Model.ITaskExecutionLock entity) {
			_repo.CreateAndFlush(entity);
		}

		void IProcessingModelWriter.CreateAndFlush(Pleasant.Processing.Model.ITaskExecutionLock entity, System.Guid id) {
			_repo.CreateAndFlush(entity, id);
		}

		void IProcessingModelWriter.UpdateAndFlush(Pleasant.Processing.Model.ITaskExecutionLock entity) {
			_repo.UpdateAndFlush(entity);
		}

		void IProcessingModelWriter.Save(Pleasant.Processing.Model.ITaskExecutionLock entity) {
			_repo.Save(entity);
		}

		void IProcessingModelWriter.SaveAndFlush(Pleasant.Processing.Model.ITaskExecutionLock entity) {
			_repo.SaveAndFlush(entity);
		}

		Pleasant.Processing.Model.ITaskExecutionLock IProcessingModelWriter.Merge(Pleasant.Processing.Model.ITaskExecutionLock entity) {
			return _repo.Merge(entity);
		}

		Pleasant.Processing.Model.ITaskExecutionLock IProcessingModelWriter.MergeAndFlush(Pleasant.Processing.Model.ITaskExecutionLock entity) {
			return _repo.MergeAndFlush(entity);
		}

		void IProcessingModelWriter.DeleteAndFlush(Pleasant.Processing.Model.ITaskExecutionLock entity) {
			_repo.DeleteAndFlush(entity);
		}

		/// <summary>
		/// Flushing right away makes the lock row's removal reach the database before the
		/// transaction commits.
		/// </summary>
		void IProcessingModelWriter.DeleteTaskExecutionLockByIdAndFlush(System.Guid id) {
			var entity = _repo.Single<Pleasant.Processing.Model.ITaskExecutionLock>(id);
			_repo.Delete(entity);
			_repo.Flush();
		}

		void IProcessingModelWriter.LockTaskExecutionLockTable() {
			_repo.Lock<Pleasant.Processing.Model.ITaskExecutionLock>(TableLockLevel.AllowReadsAndWrites);
		}

		void IProcessingModelWriter.LockTaskExecutionLockTable(TableLockLevel lockLevel) {
			_repo.Lock<Pleasant.Processing.Model.ITaskExecutionLock>(lockLevel);
		}
		/// <summary>
		/// Same forwarding pattern, applied to execution logs.
		/// </summary>
		IQueryable<Pleasant.Processing.Model.ITaskExecutionLog> IProcessingModelReaderBase.TaskExecutionLogs {
			get { return _repo.Linq<Pleasant.Processing.Model.ITaskExecutionLog>(); }
		}

		ICriteria IProcessingModelReaderBase.TaskExecutionLogCriteriaQuery() {
			return _repo.Criteria<Pleasant.Processing.Model.ITaskExecutionLog>();
		}

		IReadOnlyList<Pleasant.Processing.Model.ITaskExecutionLog> IProcessingModelReaderBase.ListTaskExecutionLogs() {
			return new ReadOnlyCollection<Pleasant.Processing.Model.ITaskExecutionLog>(_repo.List<Pleasant.Processing.Model.ITaskExecutionLog>());
		}

		bool IProcessingModelReaderBase.AnyTaskExecutionLogs() {
			return _repo.Any<Pleasant.Processing.Model.ITaskExecutionLog>();
		}

		long IProcessingModelReaderBase.CountTaskExecutionLogs() {
			return _repo.Count<Pleasant.Processing.Model.ITaskExecutionLog>();
		}

		Pleasant.Processing.Model.ITaskExecutionLog IProcessingModelReaderBase.SingleTaskExecutionLog() {
			return _repo.Single<Pleasant.Processing.Model.ITaskExecutionLog>();
		}

		/// <summary>
		/// A missing id yields a new unsaved log entry instead of null.
		/// </summary>
		Pleasant.Processing.Model.ITaskExecutionLog IProcessingModelReaderBase.SingleTaskExecutionLog(System.Guid id) {
			var result = _repo.SingleOrDefault<Pleasant.Processing.Model.ITaskExecutionLog>(id);
			return result ?? _repo.New<Pleasant.Processing.Model.ITaskExecutionLog>();
		}

		Pleasant.Processing.Model.ITaskExecutionLog IProcessingModelReaderBase.SingleOrDefaultTaskExecutionLog(System.Guid id) {
			return _repo.SingleOrDefault<Pleasant.Processing.Model.ITaskExecutionLog>(id);
		}

		Pleasant.Processing.Model.ITaskExecutionLog IProcessingModelReaderBase.NewTaskExecutionLog() {
			return _repo.New<Pleasant.Processing.Model.ITaskExecutionLog>();
		}

		Pleasant.Processing.Model.ITaskExecutionLog IProcessingModelReader.TaskExecutionLogProxy(System.Guid id) {
			return _repo.GetProxy<Pleasant.Processing.Model.ITaskExecutionLog>(id);
		}

		void IProcessingModelWriterBase.Create(Pleasant.Processing.Model.ITaskExecutionLog entity) {
			_repo.Create(entity);
		}

		void IProcessingModelWriterBase.Update(Pleasant.Processing.Model.ITaskExecutionLog entity) {
			_repo.Update(entity);
		}

		void IProcessingModelWriterBase.Delete(Pleasant.Processing.Model.ITaskExecutionLog entity) {
			_repo.Delete(entity);
		}

		void IProcessingModelWriterBase.DeleteTaskExecutionLogById(System.Guid id) {
			var entity = _repo.Single<Pleasant.Processing.Model.ITaskExecutionLog>(id);
			_repo.Delete(entity);
		}

		void IProcessingModelWriter.Create(Pleasant.Processing.Model.ITaskExecutionLog entity, System.Guid id) {
			_repo.Create(entity, id);
		}

		void IProcessingModelWriter.CreateAndFlush(Pleasant.Processing.Model.ITaskExecutionLog entity) {
			_repo.CreateAndFlush(entity);
		}

		void IProcessingModelWriter.CreateAndFlush(Pleasant.Processing.Model.ITaskExecutionLog entity, System.Guid id) {
			_repo.CreateAndFlush(entity, id);
		}

		void IProcessingModelWriter.UpdateAndFlush(Pleasant.Processing.Model.ITaskExecutionLog entity) {
			_repo.UpdateAndFlush(entity);
		}

		void IProcessingModelWriter.Save(Pleasant.Processing.Model.ITaskExecutionLog entity) {
			_repo.Save(entity);
		}

		void IProcessingModelWriter.SaveAndFlush(Pleasant.Processing.Model.ITaskExecutionLog entity) {
			_repo.SaveAndFlush(entity);
		}

		Pleasant.Processing.Model.ITaskExecutionLog IProcessingModelWriter.Merge(Pleasant.Processing.Model.ITaskExecutionLog entity) {
			return _repo.Merge(entity);
		}

		Pleasant.Processing.Model.ITaskExecutionLog IProcessingModelWriter.MergeAndFlush(Pleasant.Processing.Model.ITaskExecutionLog entity) {
			return _repo.MergeAndFlush(entity);
		}

		void IProcessingModelWriter.DeleteAndFlush(Pleasant.Processing.Model.ITaskExecutionLog entity) {
			_repo.DeleteAndFlush(entity);
		}

		/// <summary>
		/// Flushes right after the delete so that failures surface at this call.
		/// </summary>
		void IProcessingModelWriter.DeleteTaskExecutionLogByIdAndFlush(System.Guid id) {
			var entity = _repo.Single<Pleasant.Processing.Model.ITaskExecutionLog>(id);
			_repo.Delete(entity);
			_repo.Flush();
		}

		void IProcessingModelWriter.LockTaskExecutionLogTable() {
			_repo.Lock<Pleasant.Processing.Model.ITaskExecutionLog>(TableLockLevel.AllowReadsAndWrites);
		}

		void IProcessingModelWriter.LockTaskExecutionLogTable(TableLockLevel lockLevel) {
			_repo.Lock<Pleasant.Processing.Model.ITaskExecutionLog>(lockLevel);
		}
	}
}
