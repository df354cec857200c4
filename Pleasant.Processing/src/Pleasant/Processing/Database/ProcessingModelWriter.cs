/*
 * Gives the processing model's write interface a concrete form by forwarding each member to the
 * inherited TypedWriter. Its generic Linq, Criteria, List, Any, Count, Single, New, GetProxy,
 * delete and Lock helpers are closed over one of four entity interfaces. Every member is an
 * explicit interface implementation, so callers reach these members only through
 * IProcessingModelWriter or the interfaces it brings along, never through a ProcessingModelWriter
 * reference. The four entity regions repeat one shape: queries and lookups, then create, update
 * and delete, then flushing variants, save, merge and table locking. The class declares no fields;
 * cache, isolation level and commit all come from the base.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NHibernate;
using NHibernate.Criterion;
using MelveTec;
using MelveTec.Typed;

namespace Pleasant.Processing.Database
{
    internal sealed class ProcessingModelWriter : TypedWriter, IProcessingModelWriter
    {
        public ProcessingModelWriter(TypedWriterContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Surfaces the inherited Cache under the reader interface, so code holding only an
        /// IReaderBase can reach it.
        /// </summary>
        IDictionary<object, object> IReaderBase.Cache
        {
            get { return Cache; }
        }

        /// <summary>
        /// Forwards the base value unchanged, null included, and this writer adds no default level.
        /// </summary>
        IsolationLevel? IReaderBase.TransactionIsolationLevel
        {
            get { return base.TransactionIsolationLevel; }
        }

        #region Wrapped IReaderBase methods

        /// <summary>
        /// The three HqlQuery overloads give the reader interface the base HQL entry points: plain
        /// text, or text with a mode and either positional or named parameters.
        /// </summary>
        IQuery IReaderBase.HqlQuery(string hqlQuery)
        {
            return base.HqlQuery(hqlQuery);
        }

        /// <summary>
        /// By C# overload resolution this form is chosen when some trailing argument is not a
        /// QueryParam. A call whose trailing arguments are all QueryParam values binds to the named
        /// overload below. A call with nothing after the mode also binds there, because
        /// QueryParam[] is the more specific params type.
        /// </summary>
        IQuery IReaderBase.HqlQuery(string hqlQuery, HqlMode mode, params object[] parameters)
        {
            return base.HqlQuery(hqlQuery, mode, parameters);
        }

        IQuery IReaderBase.HqlQuery(string hqlQuery, HqlMode mode, params QueryParam[] namedParameters)
        {
            return base.HqlQuery(hqlQuery, mode, namedParameters);
        }

        #endregion

        #region IWriterBase methods

        /// <summary>
        /// Commit is forwarded as it is. Nothing here flushes first; FlushAndCommit below is the
        /// combined form.
        /// </summary>
        void IWriterBase.Commit()
        {
            base.Commit();
        }

        #endregion

        #region IWriter methods

        /// <summary>
        /// Returns the int from the base HqlDelete unchanged, and the HQL text is not checked here.
        /// </summary>
        int IWriter.HqlDelete(string hqlQuery)
        {
            return base.HqlDelete(hqlQuery);
        }

        void IWriter.Flush()
        {
            base.Flush();
        }

        /// <summary>
        /// This is one call to the base's combined operation, not Flush followed by Commit from
        /// this class, so any ordering between the two is decided by the base.
        /// </summary>
        void IWriter.FlushAndCommit()
        {
            base.FlushAndCommit();
        }

        #endregion
 
        #region TaskActionConfiguration methods

        /// <summary>
        /// Each read calls Linq&lt;ITaskActionConfiguration&gt;() again, and the property stores no
        /// query between reads.
        /// </summary>
        IQueryable<ITaskActionConfiguration> IProcessingModelReaderBase.TaskActionConfigurations
        {
            get { return Linq<ITaskActionConfiguration>(); }
        }

        ICriteria IProcessingModelReaderBase.TaskActionConfigurationCriteriaQuery()
        {
            return Criteria<ITaskActionConfiguration>();
        }

        /// <summary>
        /// List, Any and Count each make their own base call. Checking Any and then listing
        /// therefore makes two separate calls.
        /// </summary>
        IReadOnlyList<ITaskActionConfiguration> IProcessingModelReaderBase.ListTaskActionConfigurations()
        {
            return List<ITaskActionConfiguration>();
        }

        bool IProcessingModelReaderBase.AnyTaskActionConfigurations()
        {
            return Any<ITaskActionConfiguration>();
        }

        long IProcessingModelReaderBase.CountTaskActionConfigurations()
        {
            return Count<ITaskActionConfiguration>();
        }

        /// <summary>
        /// The no-id Single, the id Single and SingleOrDefault differ only in which base generic
        /// they call. How a missing or duplicate row is handled is decided there.
        /// </summary>
        ITaskActionConfiguration IProcessingModelReaderBase.SingleTaskActionConfiguration()
        {
            return Single<ITaskActionConfiguration>();
        }

        ITaskActionConfiguration IProcessingModelReaderBase.SingleTaskActionConfiguration(Guid id)
        {
            return Single<ITaskActionConfiguration>(id);
        }

        ITaskActionConfiguration IProcessingModelReaderBase.SingleOrDefaultTaskActionConfiguration(Guid id)
        {
            return SingleOrDefault<ITaskActionConfiguration>(id);
        }

        /// <summary>
        /// New&lt;T&gt; is asked for by interface type, so the base, not this class, chooses the
        /// concrete class that implements ITaskActionConfiguration.
        /// </summary>
        ITaskActionConfiguration IProcessingModelReaderBase.NewTaskActionConfiguration()
        {
            return New<ITaskActionConfiguration>();
        }

        /// <summary>
        /// Declared on IProcessingModelReader rather than on the reader base, and returns the base
        /// GetProxy result for the given id.
        /// </summary>
        ITaskActionConfiguration IProcessingModelReader.TaskActionConfigurationProxy(Guid id)
        {
            return GetProxy<ITaskActionConfiguration>(id);
        }

        /// <summary>
        /// Create, Update and Delete come from the writer base interface. The overloads that take
        /// an id or flush belong to IProcessingModelWriter itself.
        /// </summary>
        void IProcessingModelWriterBase.Create(ITaskActionConfiguration entity)
        {
            base.Create(entity);
        }

        void IProcessingModelWriterBase.Update(ITaskActionConfiguration entity)
        {
            base.Update(entity);
        }

        void IProcessingModelWriterBase.Delete(ITaskActionConfiguration entity)
        {
            base.Delete(entity);
        }

        /// <summary>
        /// Deletes by key through DeleteById&lt;T&gt;, so the caller needs only the Guid and not an
        /// entity object.
        /// </summary>
        void IProcessingModelWriterBase.DeleteTaskActionConfigurationById(Guid id)
        {
            DeleteById<ITaskActionConfiguration>(id);
        }

        /// <summary>
        /// Passes the caller's Guid along with the entity to the base Create.
        /// </summary>
        void IProcessingModelWriter.Create(ITaskActionConfiguration entity, Guid id)
        {
            base.Create(entity, id);
        }

        void IProcessingModelWriter.CreateAndFlush(ITaskActionConfiguration entity)
        {
            base.CreateAndFlush(entity);
        }

        void IProcessingModelWriter.CreateAndFlush(ITaskActionConfiguration entity, Guid id)
        {
            base.CreateAndFlush(entity, id);
        }

        void IProcessingModelWriter.UpdateAndFlush(ITaskActionConfiguration entity)
        {
            base.UpdateAndFlush(entity);
        }

        /// <summary>
        /// Save, SaveAndFlush, Merge and MergeAndFlush call the inherited methods by their simple
        /// names. This works only because these members are explicit and cannot bind to themselves.
        /// Turning them into public implicit methods with the same signatures would make each call
        /// itself forever.
        /// </summary>
        void IProcessingModelWriter.Save(ITaskActionConfiguration entity)
        {
            Save(entity);
        }

        void IProcessingModelWriter.SaveAndFlush(ITaskActionConfiguration entity)
        {
            SaveAndFlush(entity);
        }

        /// <summary>
        /// Returns what the inherited Merge returns, not the argument that was passed in.
        /// </summary>
        ITaskActionConfiguration IProcessingModelWriter.Merge(ITaskActionConfiguration entity)
        {
            return Merge(entity);
        }

        ITaskActionConfiguration IProcessingModelWriter.MergeAndFlush(ITaskActionConfiguration entity)
        {
            return MergeAndFlush(entity);
        }

        void IProcessingModelWriter.DeleteAndFlush(ITaskActionConfiguration entity)
        {
            base.DeleteAndFlush(entity);
        }

        void IProcessingModelWriter.DeleteTaskActionConfigurationByIdAndFlush(Guid id)
        {
            DeleteByIdAndFlush<ITaskActionConfiguration>(id);
        }

        /// <summary>
        /// The parameterless form leaves the lock level to the base Lock&lt;T&gt;(); use the
        /// overload below to choose a TableLockLevel.
        /// </summary>
        void IProcessingModelWriter.LockTaskActionConfigurationTable()
        {
            base.Lock<ITaskActionConfiguration>();
        }

        void IProcessingModelWriter.LockTaskActionConfigurationTable(TableLockLevel lockLevel)
        {
            base.Lock<ITaskActionConfiguration>(lockLevel);
        }

        #endregion
 
        #region TaskConfiguration methods

        /// <summary>
        /// Has the same member set as the task action region, closed over ITaskConfiguration, and
        /// each member returns the base generic result unchanged.
        /// </summary>
        IQueryable<ITaskConfiguration> IProcessingModelReaderBase.TaskConfigurations
        {
            get { return Linq<ITaskConfiguration>(); }
        }

        /// <summary>
        /// Returns an NHibernate ICriteria from the base as a second query entry point beside the
        /// Linq property above.
        /// </summary>
        ICriteria IProcessingModelReaderBase.TaskConfigurationCriteriaQuery()
        {
            return Criteria<ITaskConfiguration>();
        }

        IReadOnlyList<ITaskConfiguration> IProcessingModelReaderBase.ListTaskConfigurations()
        {
            return List<ITaskConfiguration>();
        }

        bool IProcessingModelReaderBase.AnyTaskConfigurations()
        {
            return Any<ITaskConfiguration>();
        }

        /// <summary>
        /// Count is typed as long, so totals beyond the int range pass through without narrowing
        /// here.
        /// </summary>
        long IProcessingModelReaderBase.CountTaskConfigurations()
        {
            return Count<ITaskConfiguration>();
        }

        ITaskConfiguration IProcessingModelReaderBase.SingleTaskConfiguration()
        {
            return Single<ITaskConfiguration>();
        }

        ITaskConfiguration IProcessingModelReaderBase.SingleTaskConfiguration(Guid id)
        {
            return Single<ITaskConfiguration>(id);
        }

        /// <summary>
        /// Returns SingleOrDefault&lt;T&gt;(id) unchanged, and this class adds no check on its
        /// result.
        /// </summary>
        ITaskConfiguration IProcessingModelReaderBase.SingleOrDefaultTaskConfiguration(Guid id)
        {
            return SingleOrDefault<ITaskConfiguration>(id);
        }

        ITaskConfiguration IProcessingModelReaderBase.NewTaskConfiguration()
        {
            return New<ITaskConfiguration>();
        }

        /// <summary>
        /// Returns GetProxy&lt;T&gt;(id) from the base, with no lookup or existence check in this
        /// class.
        /// </summary>
        ITaskConfiguration IProcessingModelReader.TaskConfigurationProxy(Guid id)
        {
            return GetProxy<ITaskConfiguration>(id);
        }

        void IProcessingModelWriterBase.Create(ITaskConfiguration entity)
        {
            base.Create(entity);
        }

        void IProcessingModelWriterBase.Update(ITaskConfiguration entity)
        {
            base.Update(entity);
        }

        void IProcessingModelWriterBase.Delete(ITaskConfiguration entity)
        {
            base.Delete(entity);
        }

        /// <summary>
        /// DeleteById is reached through the writer base interface, while its flushing twin below
        /// is declared on IProcessingModelWriter.
        /// </summary>
        void IProcessingModelWriterBase.DeleteTaskConfigurationById(Guid id)
        {
            DeleteById<ITaskConfiguration>(id);
        }

        void IProcessingModelWriter.Create(ITaskConfiguration entity, Guid id)
        {
            base.Create(entity, id);
        }

        /// <summary>
        /// The AndFlush variants hand the whole operation to a single base method rather than
        /// calling Create and then Flush from here.
        /// </summary>
        void IProcessingModelWriter.CreateAndFlush(ITaskConfiguration entity)
        {
            base.CreateAndFlush(entity);
        }

        void IProcessingModelWriter.CreateAndFlush(ITaskConfiguration entity, Guid id)
        {
            base.CreateAndFlush(entity, id);
        }

        void IProcessingModelWriter.UpdateAndFlush(ITaskConfiguration entity)
        {
            base.UpdateAndFlush(entity);
        }

        void IProcessingModelWriter.Save(ITaskConfiguration entity)
        {
            Save(entity);
        }

        void IProcessingModelWriter.SaveAndFlush(ITaskConfiguration entity)
        {
            SaveAndFlush(entity);
        }

        ITaskConfiguration IProcessingModelWriter.Merge(ITaskConfiguration entity)
        {
            return Merge(entity);
        }

        ITaskConfiguration IProcessingModelWriter.MergeAndFlush(ITaskConfiguration entity)
        {
            return MergeAndFlush(entity);
        }

        void IProcessingModelWriter.DeleteAndFlush(ITaskConfiguration entity)
        {
            base.DeleteAndFlush(entity);
        }

        void IProcessingModelWriter.DeleteTaskConfigurationByIdAndFlush(Guid id)
        {
            DeleteByIdAndFlush<ITaskConfiguration>(id);
        }

        /// <summary>
        /// Takes the ITaskConfiguration table lock through the base Lock&lt;T&gt;. No unlock
        /// counterpart is declared in this class.
        /// </summary>
        void IProcessingModelWriter.LockTaskConfigurationTable()
        {
            base.Lock<ITaskConfiguration>();
        }

        void IProcessingModelWriter.LockTaskConfigurationTable(TableLockLevel lockLevel)
        {
            base.Lock<ITaskConfiguration>(lockLevel);
        }

        #endregion
 
        #region TaskExecutionLock methods

        /// <summary>
        /// ITaskExecutionLock is just another entity type here. Its query and write members have no
        /// link in this code to the table locks taken by the Lock...Table methods.
        /// </summary>
        IQueryable<ITaskExecutionLock> IProcessingModelReaderBase.TaskExecutionLocks
        {
            get { return Linq<ITaskExecutionLock>(); }
        }

        ICriteria IProcessingModelReaderBase.TaskExecutionLockCriteriaQuery()
        {
            return Criteria<ITaskExecutionLock>();
        }

        IReadOnlyList<ITaskExecutionLock> IProcessingModelReaderBase.ListTaskExecutionLocks()
        {
            return List<ITaskExecutionLock>();
        }

        bool IProcessingModelReaderBase.AnyTaskExecutionLocks()
        {
            return Any<ITaskExecutionLock>();
        }

        long IProcessingModelReaderBase.CountTaskExecutionLocks()
        {
            return Count<ITaskExecutionLock>();
        }

        ITaskExecutionLock IProcessingModelReaderBase.SingleTaskExecutionLock()
        {
            return Single<ITaskExecutionLock>();
        }

        ITaskExecutionLock IProcessingModelReaderBase.SingleTaskExecutionLock(Guid id)
        {
            return Single<ITaskExecutionLock>(id);
        }

        ITaskExecutionLock IProcessingModelReaderBase.SingleOrDefaultTaskExecutionLock(Guid id)
        {
            return SingleOrDefault<ITaskExecutionLock>(id);
        }

        /// <summary>
        /// Only New&lt;T&gt; is called. This member does not pass the object on to Create or Save
        /// itself.
        /// </summary>
        ITaskExecutionLock IProcessingModelReaderBase.NewTaskExecutionLock()
        {
            return New<ITaskExecutionLock>();
        }

        ITaskExecutionLock IProcessingModelReader.TaskExecutionLockProxy(Guid id)
        {
            return GetProxy<ITaskExecutionLock>(id);
        }

        /// <summary>
        /// No id is passed, so what happens to the key is left to the base; the id overload below
        /// passes the caller's Guid instead.
        /// </summary>
        void IProcessingModelWriterBase.Create(ITaskExecutionLock entity)
        {
            base.Create(entity);
        }

        void IProcessingModelWriterBase.Update(ITaskExecutionLock entity)
        {
            base.Update(entity);
        }

        void IProcessingModelWriterBase.Delete(ITaskExecutionLock entity)
        {
            base.Delete(entity);
        }

        void IProcessingModelWriterBase.DeleteTaskExecutionLockById(Guid id)
        {
            DeleteById<ITaskExecutionLock>(id);
        }

        void IProcessingModelWriter.Create(ITaskExecutionLock entity, Guid id)
        {
            base.Create(entity, id);
        }

        /// <summary>
        /// CreateAndFlush comes in the same two forms as Create, with and without a Guid from the
        /// caller.
        /// </summary>
        void IProcessingModelWriter.CreateAndFlush(ITaskExecutionLock entity)
        {
            base.CreateAndFlush(entity);
        }

        void IProcessingModelWriter.CreateAndFlush(ITaskExecutionLock entity, Guid id)
        {
            base.CreateAndFlush(entity, id);
        }

        void IProcessingModelWriter.UpdateAndFlush(ITaskExecutionLock entity)
        {
            base.UpdateAndFlush(entity);
        }

        void IProcessingModelWriter.Save(ITaskExecutionLock entity)
        {
            Save(entity);
        }

        void IProcessingModelWriter.SaveAndFlush(ITaskExecutionLock entity)
        {
            SaveAndFlush(entity);
        }

        ITaskExecutionLock IProcessingModelWriter.Merge(ITaskExecutionLock entity)
        {
            return Merge(entity);
        }

        /// <summary>
        /// Like Merge, this returns the base result rather than echoing the argument.
        /// </summary>
        ITaskExecutionLock IProcessingModelWriter.MergeAndFlush(ITaskExecutionLock entity)
        {
            return MergeAndFlush(entity);
        }

        void IProcessingModelWriter.DeleteAndFlush(ITaskExecutionLock entity)
        {
            base.DeleteAndFlush(entity);
        }

        void IProcessingModelWriter.DeleteTaskExecutionLockByIdAndFlush(Guid id)
        {
            DeleteByIdAndFlush<ITaskExecutionLock>(id);
        }

        /// <summary>
        /// Calls the base Lock&lt;ITaskExecutionLock&gt;() with no level; the lockLevel overload
        /// below forwards the chosen TableLockLevel.
        /// </summary>
        void IProcessingModelWriter.LockTaskExecutionLockTable()
        {
            base.Lock<ITaskExecutionLock>();
        }

        void IProcessingModelWriter.LockTaskExecutionLockTable(TableLockLevel lockLevel)
        {
            base.Lock<ITaskExecutionLock>(lockLevel);
        }

        #endregion
 
        #region TaskExecutionLog methods

        /// <summary>
        /// This is the last of the four entity regions, closed over ITaskExecutionLog. Like the
        /// others it adds no filtering, ordering or paging of its own.
        /// </summary>
        IQueryable<ITaskExecutionLog> IProcessingModelReaderBase.TaskExecutionLogs
        {
            get { return Linq<ITaskExecutionLog>(); }
        }

        ICriteria IProcessingModelReaderBase.TaskExecutionLogCriteriaQuery()
        {
            return Criteria<ITaskExecutionLog>();
        }

        /// <summary>
        /// Takes no filter argument, so narrowing the logs to a subset has to go through the Linq
        /// property or a criteria query.
        /// </summary>
        IReadOnlyList<ITaskExecutionLog> IProcessingModelReaderBase.ListTaskExecutionLogs()
        {
            return List<ITaskExecutionLog>();
        }

        bool IProcessingModelReaderBase.AnyTaskExecutionLogs()
        {
            return Any<ITaskExecutionLog>();
        }

        long IProcessingModelReaderBase.CountTaskExecutionLogs()
        {
            return Count<ITaskExecutionLog>();
        }

        ITaskExecutionLog IProcessingModelReaderBase.SingleTaskExecutionLog()
        {
            return Single<ITaskExecutionLog>();
        }

        ITaskExecutionLog IProcessingModelReaderBase.SingleTaskExecutionLog(Guid id)
        {
            return Single<ITaskExecutionLog>(id);
        }

        ITaskExecutionLog IProcessingModelReaderBase.SingleOrDefaultTaskExecutionLog(Guid id)
        {
            return SingleOrDefault<ITaskExecutionLog>(id);
        }

        ITaskExecutionLog IProcessingModelReaderBase.NewTaskExecutionLog()
        {
            return New<ITaskExecutionLog>();
        }

        ITaskExecutionLog IProcessingModelReader.TaskExecutionLogProxy(Guid id)
        {
            return GetProxy<ITaskExecutionLog>(id);
        }

        void IProcessingModelWriterBase.Create(ITaskExecutionLog entity)
        {
            base.Create(entity);
        }

        void IProcessingModelWriterBase.Update(ITaskExecutionLog entity)
        {
            base.Update(entity);
        }

        void IProcessingModelWriterBase.Delete(ITaskExecutionLog entity)
        {
            base.Delete(entity);
        }

        /// <summary>
        /// Deleting by id here and DeleteTaskExecutionLogByIdAndFlush below differ only in which
        /// base generic method is called.
        /// </summary>
        void IProcessingModelWriterBase.DeleteTaskExecutionLogById(Guid id)
        {
            DeleteById<ITaskExecutionLog>(id);
        }

        void IProcessingModelWriter.Create(ITaskExecutionLog entity, Guid id)
        {
            base.Create(entity, id);
        }

        void IProcessingModelWriter.CreateAndFlush(ITaskExecutionLog entity)
        {
            base.CreateAndFlush(entity);
        }

        void IProcessingModelWriter.CreateAndFlush(ITaskExecutionLog entity, Guid id)
        {
            base.CreateAndFlush(entity, id);
        }

        void IProcessingModelWriter.UpdateAndFlush(ITaskExecutionLog entity)
        {
            base.UpdateAndFlush(entity);
        }

        /// <summary>
        /// As in the other regions, Save and SaveAndFlush bind to the inherited methods by their
        /// simple names.
        /// </summary>
        void IProcessingModelWriter.Save(ITaskExecutionLog entity)
        {
            Save(entity);
        }

        void IProcessingModelWriter.SaveAndFlush(ITaskExecutionLog entity)
        {
            SaveAndFlush(entity);
        }

        ITaskExecutionLog IProcessingModelWriter.Merge(ITaskExecutionLog entity)
        {
            return Merge(entity);
        }

        ITaskExecutionLog IProcessingModelWriter.MergeAndFlush(ITaskExecutionLog entity)
        {
            return MergeAndFlush(entity);
        }

        void IProcessingModelWriter.DeleteAndFlush(ITaskExecutionLog entity)
        {
            base.DeleteAndFlush(entity);
        }

        void IProcessingModelWriter.DeleteTaskExecutionLogByIdAndFlush(Guid id)
        {
            DeleteByIdAndFlush<ITaskExecutionLog>(id);
        }

        /// <summary>
        /// This is the parameterless table lock for ITaskExecutionLog; the overload below passes an
        /// explicit TableLockLevel.
        /// </summary>
        void IProcessingModelWriter.LockTaskExecutionLogTable()
        {
            base.Lock<ITaskExecutionLog>();
        }

        /// <summary>
        /// Passes the caller's TableLockLevel straight to the base without checking it.
        /// </summary>
        void IProcessingModelWriter.LockTaskExecutionLogTable(TableLockLevel lockLevel)
        {
            base.Lock<ITaskExecutionLog>(lockLevel);
        }

        #endregion
    }
}
