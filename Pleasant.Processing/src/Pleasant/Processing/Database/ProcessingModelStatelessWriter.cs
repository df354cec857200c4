/*
 * Exposes the task model through typed reader and writer interfaces over a stateless writer base.
 * Every member is an explicit interface implementation that forwards to the matching generic base
 * method. Callers therefore reach these helpers only through IProcessingModelStatelessWriter and
 * its base interfaces, never through the class type. Each of the four entity interfaces gets the
 * same set of members: a LINQ queryable, a criteria query, list, any, count, single, single by id,
 * single-or-default by id, new, create, update, delete and delete by id. The context given to the
 * constructor goes to the base, and this class adds no state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Castle.ActiveRecord;
using Castle.ActiveRecord.Queries;
using NHibernate;
using MelveTec;
using MelveTec.Typed;

namespace Pleasant.Processing.Database
{
    /// <summary>
    /// Internal and sealed, so it is created only inside this assembly; the public contract is the
    /// interface it implements.
    /// </summary>
    internal sealed class ProcessingModelStatelessWriter
        : TypedStatelessWriter,
        IProcessingModelStatelessWriter
    {
        /// <summary>
        /// The context is passed through unchanged to the base.
        /// </summary>
        public ProcessingModelStatelessWriter(TypedStatelessWriterContext context) : base(context) { }
    
		/// <summary>
		/// Cache and TransactionIsolationLevel pass straight through to the base members of the
		/// same name.
		/// </summary>
		IDictionary<object, object> IReaderBase.Cache
        {
            get { return base.Cache; }
        }

        /// <summary>
        /// Nullable, so callers must handle the case where the base reports no isolation level.
        /// </summary>
        Nullable<IsolationLevel> IReaderBase.TransactionIsolationLevel
        {
            get { return base.TransactionIsolationLevel; }
        }

        IQuery IReaderBase.HqlQuery(string hqlQuery)
        {
            return base.HqlQuery(hqlQuery);
        }

        /// <summary>
        /// The two HqlMode overloads differ in binding: positional object parameters here, named
        /// QueryParam values in the next one.
        /// </summary>
        IQuery IReaderBase.HqlQuery(string hqlQuery, HqlMode mode, params object[] parameters)
        {
            return base.HqlQuery(hqlQuery, mode, parameters);
        }

        IQuery IReaderBase.HqlQuery(string hqlQuery, HqlMode mode, params QueryParam[] namedParameters)
        {
            return base.HqlQuery(hqlQuery, mode, namedParameters);
        }

        /// <summary>
        /// Commit runs on the same base instance that receives the Create, Update and Delete calls
        /// below.
        /// </summary>
        void IWriterBase.Commit()
        {
            base.Commit();
        }



    
		//helper methods for each type
		IQueryable<ITaskActionConfiguration> IProcessingModelReaderBase.TaskActionConfigurations { get { return base.Linq<ITaskActionConfiguration>(); } }
        /// <summary>
        /// The criteria object comes back unexecuted, for the caller to add restrictions and run.
        /// </summary>
        ICriteria IProcessingModelReaderBase.TaskActionConfigurationCriteriaQuery() { return base.Criteria<ITaskActionConfiguration>(); }

        IReadOnlyList<ITaskActionConfiguration> IProcessingModelReaderBase.ListTaskActionConfigurations() { return base.List<ITaskActionConfiguration>(); }

        bool IProcessingModelReaderBase.AnyTaskActionConfigurations() { return base.Any<ITaskActionConfiguration>(); }

        /// <summary>
        /// Count returns long, so very large tables do not overflow an int.
        /// </summary>
        long IProcessingModelReaderBase.CountTaskActionConfigurations() { return base.Count<ITaskActionConfiguration>(); }

        /// <summary>
        /// What Single does on zero or several rows is decided by the base method.
        /// </summary>
        ITaskActionConfiguration IProcessingModelReaderBase.SingleTaskActionConfiguration() { return base.Single<ITaskActionConfiguration>(); }

        ITaskActionConfiguration IProcessingModelReaderBase.SingleTaskActionConfiguration(Guid id){return base.Single<ITaskActionConfiguration>(id); }

        ITaskActionConfiguration IProcessingModelReaderBase.SingleOrDefaultTaskActionConfiguration(Guid id) {return base.SingleOrDefault<ITaskActionConfiguration>(id); }

        ITaskActionConfiguration IProcessingModelReaderBase.NewTaskActionConfiguration() { return base.New<ITaskActionConfiguration>(); }

        /// <summary>
        /// Create, Update and Delete are overloads picked by the entity's static interface type,
        /// one per entity type.
        /// </summary>
        void IProcessingModelWriterBase.Create(ITaskActionConfiguration entity) { base.Create(entity); }

        void IProcessingModelWriterBase.Update(ITaskActionConfiguration entity) { base.Update(entity); }

        void IProcessingModelWriterBase.Delete(ITaskActionConfiguration entity) { base.Delete(entity); }
        /// <summary>
        /// Deletion by id hands only the Guid to the base; no entity is loaded in this method.
        /// </summary>
        void IProcessingModelWriterBase.DeleteTaskActionConfigurationById(Guid id) {base.DeleteById<ITaskActionConfiguration>(id); }




		//helper methods for each type
		IQueryable<ITaskConfiguration> IProcessingModelReaderBase.TaskConfigurations { get { return base.Linq<ITaskConfiguration>(); } }
        /// <summary>
        /// Same forwarding pattern as the TaskActionConfiguration block, for task configurations.
        /// </summary>
        ICriteria IProcessingModelReaderBase.TaskConfigurationCriteriaQuery() { return base.Criteria<ITaskConfiguration>(); }

        IReadOnlyList<ITaskConfiguration> IProcessingModelReaderBase.ListTaskConfigurations() { return base.List<ITaskConfiguration>(); }

        bool IProcessingModelReaderBase.AnyTaskConfigurations() { return base.Any<ITaskConfiguration>(); }

        long IProcessingModelReaderBase.CountTaskConfigurations() { return base.Count<ITaskConfiguration>(); }

        ITaskConfiguration IProcessingModelReaderBase.SingleTaskConfiguration() { return base.Single<ITaskConfiguration>(); }

        ITaskConfiguration IProcessingModelReaderBase.SingleTaskConfiguration(Guid id){return base.Single<ITaskConfiguration>(id); }

        ITaskConfiguration IProcessingModelReaderBase.SingleOrDefaultTaskConfiguration(Guid id) {return base.SingleOrDefault<ITaskConfiguration>(id); }

        ITaskConfiguration IProcessingModelReaderBase.NewTaskConfiguration() { return base.New<ITaskConfiguration>(); }

        void IProcessingModelWriterBase.Create(ITaskConfiguration entity) { base.Create(entity); }

        void IProcessingModelWriterBase.Update(ITaskConfiguration entity) { base.Update(entity); }

        void IProcessingModelWriterBase.Delete(ITaskConfiguration entity) { base.Delete(entity); }
        void IProcessingModelWriterBase.DeleteTaskConfigurationById(Guid id) {base.DeleteById<ITaskConfiguration>(id); }




		//helper methods for each type
		IQueryable<ITaskExecutionLock> IProcessingModelReaderBase.TaskExecutionLocks { get { return base.Linq<ITaskExecutionLock>(); } }
        /// <summary>
        /// Same forwarding pattern, for execution locks.
        /// </summary>
        ICriteria IProcessingModelReaderBase.TaskExecutionLockCriteriaQuery() { return base.Criteria<ITaskExecutionLock>(); }

        IReadOnlyList<ITaskExecutionLock> IProcessingModelReaderBase.ListTaskExecutionLocks() { return base.List<ITaskExecutionLock>(); }

        bool IProcessingModelReaderBase.AnyTaskExecutionLocks() { return base.Any<ITaskExecutionLock>(); }

        long IProcessingModelReaderBase.CountTaskExecutionLocks() { return base.Count<ITaskExecutionLock>(); }

        ITaskExecutionLock IProcessingModelReaderBase.SingleTaskExecutionLock() { return base.Single<ITaskExecutionLock>(); }

        ITaskExecutionLock IProcessingModelReaderBase.SingleTaskExecutionLock(Guid id){return base.Single<ITaskExecutionLock>(id); }

        ITaskExecutionLock IProcessingModelReaderBase.SingleOrDefaultTaskExecutionLock(Guid id) {return base.SingleOrDefault<ITaskExecutionLock>(id); }

        ITaskExecutionLock IProcessingModelReaderBase.NewTaskExecutionLock() { return base.New<ITaskExecutionLock>(); }

        void IProcessingModelWriterBase.Create(ITaskExecutionLock entity) { base.Create(entity); }

        void IProcessingModelWriterBase.Update(ITaskExecutionLock entity) { base.Update(entity); }

        void IProcessingModelWriterBase.Delete(ITaskExecutionLock entity) { base.Delete(entity); }
        void IProcessingModelWriterBase.DeleteTaskExecutionLockById(Guid id) {base.DeleteById<ITaskExecutionLock>(id); }




		//helper methods for each type
		IQueryable<ITaskExecutionLog> IProcessingModelReaderBase.TaskExecutionLogs { get { return base.Linq<ITaskExecutionLog>(); } }
        /// <summary>
        /// Same forwarding pattern, for execution logs.
        /// </summary>
        ICriteria IProcessingModelReaderBase.TaskExecutionLogCriteriaQuery() { return base.Criteria<ITaskExecutionLog>(); }

        IReadOnlyList<ITaskExecutionLog> IProcessingModelReaderBase.ListTaskExecutionLogs() { return base.List<ITaskExecutionLog>(); }

        bool IProcessingModelReaderBase.AnyTaskExecutionLogs() { return base.Any<ITaskExecutionLog>(); }

        long IProcessingModelReaderBase.CountTaskExecutionLogs() { return base.Count<ITaskExecutionLog>(); }

        ITaskExecutionLog IProcessingModelReaderBase.SingleTaskExecutionLog() { return base.Single<ITaskExecutionLog>(); }

        ITaskExecutionLog IProcessingModelReaderBase.SingleTaskExecutionLog(Guid id){return base.Single<ITaskExecutionLog>(id); }

        ITaskExecutionLog IProcessingModelReaderBase.SingleOrDefaultTaskExecutionLog(Guid id) {return base.SingleOrDefault<ITaskExecutionLog>(id); }

        ITaskExecutionLog IProcessingModelReaderBase.NewTaskExecutionLog() { return base.New<ITaskExecutionLog>(); }

        void IProcessingModelWriterBase.Create(ITaskExecutionLog entity) { base.Create(entity); }

        void IProcessingModelWriterBase.Update(ITaskExecutionLog entity) { base.Update(entity); }

        void IProcessingModelWriterBase.Delete(ITaskExecutionLog entity) { base.Delete(entity); }
        /// <summary>
        /// The four blocks follow the order of GetTypes in ProcessingModelHelper.
        /// </summary>
        void IProcessingModelWriterBase.DeleteTaskExecutionLogById(Guid id) {base.DeleteById<ITaskExecutionLog>(id); }





	
    }
}
