/*
 * Declares the typed data-access contracts for four persisted entities: task configurations, their
 * action configurations, execution locks and execution logs. The single session factory hands out
 * sessions, readers and writers, plus stateless variants, and each overload pair differs only in
 * whether the caller gives an IsolationLevel; a session hands out readers and writers the same
 * way. Readers expose per-entity LINQ queryables, NHibernate criteria, listing, counting,
 * single-record lookups and id-based proxies. Writers add create, update, save, merge, delete and
 * table-lock operations, many in an extra flushing form. Action configurations, locks and logs
 * each point to one task configuration, which lists them back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using NHibernate;
using NHibernate.Bytecode;
using NHibernate.Criterion;
using NHibernate.Proxy;
using NHibernate.Type;
using MelveTec;
using MelveTec.Typed;
using Pleasant.DependencyInjection;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using IModellerRecordBase = MelveTec.IModellerRecordBase; // Provided by Modeler


// Manually included ------------------------------------------------
using Pleasant.Processing.Model;

// End manually included --------------------------------------------

namespace Pleasant.Processing.Database
{
    /// <summary>
    /// Marked injectable with ManyObjectScopes cardinality, unlike the factory's ExactlyOne; being
    /// IDisposable, a session is released by whoever obtained it.
    /// </summary>
    [Injectable(Cardinality = InjectableCardinality.ManyObjectScopes)]
    public interface IProcessingModelSession : IDisposable
    {
        /// <summary>
        /// The parameterless overloads give no isolation level; the IsolationLevel overloads take
        /// one of System.Data's levels, such as ReadCommitted or Serializable, for the reader or
        /// writer they create.
        /// </summary>
        IProcessingModelReader CreateReader();
        IProcessingModelReader CreateReader(IsolationLevel isolationLevel);        
        IProcessingModelWriter CreateWriter();
        IProcessingModelWriter CreateWriter(IsolationLevel isolationLevel);
    }
}

namespace Pleasant.Processing.Database
{
    /// <summary>
    /// Adds the Proxy lookups to the query members of IProcessingModelReaderBase;
    /// IProcessingModelWriter also inherits this interface, so any writer can stand in for a
    /// reader.
    /// </summary>
    [Injectable(Cardinality = InjectableCardinality.ManyObjectScopes)]
    public interface IProcessingModelReader : IReader, IProcessingModelReaderBase
    {
        // Typed interface
        // Qualified Typed interface methods
        #region TaskActionConfiguration DataProxies
        ITaskActionConfiguration TaskActionConfigurationProxy(Guid id);
        #endregion
        #region TaskConfiguration DataProxies
        /// <summary>
        /// Each Proxy method takes only the Guid key and returns the entity interface, one per
        /// entity, with the same shape as TaskActionConfigurationProxy.
        /// </summary>
        ITaskConfiguration TaskConfigurationProxy(Guid id);
        #endregion
        #region TaskExecutionLock DataProxies
        ITaskExecutionLock TaskExecutionLockProxy(Guid id);
        #endregion
        #region TaskExecutionLog DataProxies
        ITaskExecutionLog TaskExecutionLogProxy(Guid id);
        #endregion

        // End Qualified Typed interface methods
        // End Typed interface methods
    }
}

namespace Pleasant.Processing.Database
{
    /// <summary>
    /// Each entity gets the same nine read members, differing only in type and name; the
    /// TaskActionConfiguration block is described member by member and the others follow it.
    /// </summary>
    [Injectable(Cardinality = InjectableCardinality.ManyObjectScopes)]
    public interface IProcessingModelReaderBase : IReaderBase
    {
        // Typed interface methods
        #region TaskActionConfiguration CRUD extensions
        IQueryable<ITaskActionConfiguration> TaskActionConfigurations { get; }
        /// <summary>
        /// Starts an NHibernate ICriteria query for this entity, for queries built with
        /// NHibernate.Criterion rather than LINQ.
        /// </summary>
        ICriteria TaskActionConfigurationCriteriaQuery();
        /// <summary>
        /// Returns the rows as an IReadOnlyList, whose interface exposes no add or remove members.
        /// </summary>
        IReadOnlyList<ITaskActionConfiguration> ListTaskActionConfigurations();
        bool AnyTaskActionConfigurations();
        /// <summary>
        /// The count comes back as a long, not an int.
        /// </summary>
        long CountTaskActionConfigurations();
        /// <summary>
        /// Single and SingleOrDefault are named after their LINQ counterparts; the parameterless
        /// Single takes no filter, and the Guid overloads look up one record by its Id key.
        /// </summary>
        ITaskActionConfiguration SingleTaskActionConfiguration();
        ITaskActionConfiguration SingleTaskActionConfiguration(Guid id);
        ITaskActionConfiguration SingleOrDefaultTaskActionConfiguration(Guid id);
        /// <summary>
        /// Callers see only the entity interfaces, so New is how they get an instance typed as one.
        /// </summary>
        ITaskActionConfiguration NewTaskActionConfiguration();
        #endregion
        #region TaskConfiguration CRUD extensions
        /// <summary>
        /// Same nine members as the block above, for task configurations.
        /// </summary>
        IQueryable<ITaskConfiguration> TaskConfigurations { get; }
        ICriteria TaskConfigurationCriteriaQuery();
        IReadOnlyList<ITaskConfiguration> ListTaskConfigurations();
        bool AnyTaskConfigurations();
        long CountTaskConfigurations();
        ITaskConfiguration SingleTaskConfiguration();
        ITaskConfiguration SingleTaskConfiguration(Guid id);
        ITaskConfiguration SingleOrDefaultTaskConfiguration(Guid id);
        ITaskConfiguration NewTaskConfiguration();
        #endregion
        #region TaskExecutionLock CRUD extensions
        /// <summary>
        /// Same nine members, for execution locks.
        /// </summary>
        IQueryable<ITaskExecutionLock> TaskExecutionLocks { get; }
        ICriteria TaskExecutionLockCriteriaQuery();
        IReadOnlyList<ITaskExecutionLock> ListTaskExecutionLocks();
        bool AnyTaskExecutionLocks();
        long CountTaskExecutionLocks();
        ITaskExecutionLock SingleTaskExecutionLock();
        ITaskExecutionLock SingleTaskExecutionLock(Guid id);
        ITaskExecutionLock SingleOrDefaultTaskExecutionLock(Guid id);
        ITaskExecutionLock NewTaskExecutionLock();
        #endregion
        #region TaskExecutionLog CRUD extensions
        /// <summary>
        /// Same nine members, for execution logs.
        /// </summary>
        IQueryable<ITaskExecutionLog> TaskExecutionLogs { get; }
        ICriteria TaskExecutionLogCriteriaQuery();
        IReadOnlyList<ITaskExecutionLog> ListTaskExecutionLogs();
        bool AnyTaskExecutionLogs();
        long CountTaskExecutionLogs();
        ITaskExecutionLog SingleTaskExecutionLog();
        ITaskExecutionLog SingleTaskExecutionLog(Guid id);
        ITaskExecutionLog SingleOrDefaultTaskExecutionLog(Guid id);
        ITaskExecutionLog NewTaskExecutionLog();
        #endregion

        // End Typed interface methods
    }
}

namespace Pleasant.Processing.Database
{
    /// <summary>
    /// Combines the writer-side create, update, save, merge, delete and lock members with every
    /// reader member; overloads are resolved by entity type, so calling Create or Save with an
    /// ITaskConfiguration picks that entity's member.
    /// </summary>
    [Injectable(Cardinality = InjectableCardinality.ManyObjectScopes)]
    public interface IProcessingModelWriter : IWriter, IProcessingModelWriterBase, IProcessingModelReaderBase, IProcessingModelReader
    {
        // Typed interface methods
        #region TaskActionConfiguration CRUD extensions
        void Create(ITaskActionConfiguration entity, Guid id);
        /// <summary>
        /// The AndFlush members are, by name, the flushing forms of the plain Create, Update,
        /// Delete and Save members; the Guid overloads of Create and CreateAndFlush take a key
        /// alongside the entity.
        /// </summary>
        void CreateAndFlush(ITaskActionConfiguration entity);
        void CreateAndFlush(ITaskActionConfiguration entity, Guid id);
        void UpdateAndFlush(ITaskActionConfiguration entity);
        void Save(ITaskActionConfiguration entity);
        void SaveAndFlush(ITaskActionConfiguration entity);
        /// <summary>
        /// Merge and MergeAndFlush return an entity of the same interface, unlike the void members,
        /// so callers can carry on with the returned instance.
        /// </summary>
        ITaskActionConfiguration Merge(ITaskActionConfiguration entity);
        ITaskActionConfiguration MergeAndFlush(ITaskActionConfiguration entity);
        void DeleteAndFlush(ITaskActionConfiguration entity);
        /// <summary>
        /// Deletes by Guid key, for callers that hold only the id and not an entity.
        /// </summary>
        void DeleteTaskActionConfigurationByIdAndFlush(Guid id);
        /// <summary>
        /// Table locks come in two forms: with no argument, or with a TableLockLevel naming the
        /// level to take.
        /// </summary>
        void LockTaskActionConfigurationTable();
        void LockTaskActionConfigurationTable(TableLockLevel lockLevel);
        #endregion
        #region TaskConfiguration CRUD extensions
        /// <summary>
        /// Same twelve writer members as above, for task configurations.
        /// </summary>
        void Create(ITaskConfiguration entity, Guid id);
        void CreateAndFlush(ITaskConfiguration entity);
        void CreateAndFlush(ITaskConfiguration entity, Guid id);
        void UpdateAndFlush(ITaskConfiguration entity);
        void Save(ITaskConfiguration entity);
        void SaveAndFlush(ITaskConfiguration entity);
        ITaskConfiguration Merge(ITaskConfiguration entity);
        ITaskConfiguration MergeAndFlush(ITaskConfiguration entity);
        void DeleteAndFlush(ITaskConfiguration entity);
        void DeleteTaskConfigurationByIdAndFlush(Guid id);
        void LockTaskConfigurationTable();
        void LockTaskConfigurationTable(TableLockLevel lockLevel);
        #endregion
        #region TaskExecutionLock CRUD extensions
        /// <summary>
        /// Same twelve members, for execution locks.
        /// </summary>
        void Create(ITaskExecutionLock entity, Guid id);
        void CreateAndFlush(ITaskExecutionLock entity);
        void CreateAndFlush(ITaskExecutionLock entity, Guid id);
        void UpdateAndFlush(ITaskExecutionLock entity);
        void Save(ITaskExecutionLock entity);
        void SaveAndFlush(ITaskExecutionLock entity);
        ITaskExecutionLock Merge(ITaskExecutionLock entity);
        ITaskExecutionLock MergeAndFlush(ITaskExecutionLock entity);
        void DeleteAndFlush(ITaskExecutionLock entity);
        void DeleteTaskExecutionLockByIdAndFlush(Guid id);
        void LockTaskExecutionLockTable();
        void LockTaskExecutionLockTable(TableLockLevel lockLevel);
        #endregion
        #region TaskExecutionLog CRUD extensions
        /// <summary>
        /// Same twelve members, for execution logs.
        /// </summary>
        void Create(ITaskExecutionLog entity, Guid id);
        void CreateAndFlush(ITaskExecutionLog entity);
        void CreateAndFlush(ITaskExecutionLog entity, Guid id);
        void UpdateAndFlush(ITaskExecutionLog entity);
        void Save(ITaskExecutionLog entity);
        void SaveAndFlush(ITaskExecutionLog entity);
        ITaskExecutionLog Merge(ITaskExecutionLog entity);
        ITaskExecutionLog MergeAndFlush(ITaskExecutionLog entity);
        void DeleteAndFlush(ITaskExecutionLog entity);
        void DeleteTaskExecutionLogByIdAndFlush(Guid id);
        void LockTaskExecutionLogTable();
        void LockTaskExecutionLogTable(TableLockLevel lockLevel);
        #endregion

        // End Typed interface methods
    }
}

namespace Pleasant.Processing.Database
{
    /// <summary>
    /// Holds the non-flushing Create, Update and Delete members plus delete-by-id for each entity;
    /// IProcessingModelWriter extends it with the flushing, saving, merging and locking forms.
    /// </summary>
    [Injectable(Cardinality = InjectableCardinality.ManyObjectScopes)]
    public interface IProcessingModelWriterBase : IWriterBase, IProcessingModelReaderBase
    {
        // Typed interface methods
        #region TaskActionConfiguration CRUD extensions
        void Create(ITaskActionConfiguration entity);
        void Update(ITaskActionConfiguration entity);
        void Delete(ITaskActionConfiguration entity);
        void DeleteTaskActionConfigurationById(Guid id);
        #endregion
        #region TaskConfiguration CRUD extensions
        void Create(ITaskConfiguration entity);
        void Update(ITaskConfiguration entity);
        void Delete(ITaskConfiguration entity);
        void DeleteTaskConfigurationById(Guid id);
        #endregion
        #region TaskExecutionLock CRUD extensions
        void Create(ITaskExecutionLock entity);
        void Update(ITaskExecutionLock entity);
        void Delete(ITaskExecutionLock entity);
        void DeleteTaskExecutionLockById(Guid id);
        #endregion
        #region TaskExecutionLog CRUD extensions
        void Create(ITaskExecutionLog entity);
        void Update(ITaskExecutionLog entity);
        void Delete(ITaskExecutionLog entity);
        void DeleteTaskExecutionLogById(Guid id);
        #endregion

        // End Typed interface methods
    }
}




namespace Pleasant.Processing.Database
{
    /// <summary>
    /// Marked injectable with ExactlyOne cardinality, unlike the ManyObjectScopes sessions, readers
    /// and writers it produces, and disposable by its owner.
    /// </summary>
    [Injectable(Cardinality = InjectableCardinality.ExactlyOne)]
    public interface IProcessingModelSessionFactory : IDisposable
    {
        IProcessingModelSession CreateSession();
        IProcessingModelReader CreateReader();
        IProcessingModelReader CreateReader(IsolationLevel isolationLevel);        
        IProcessingModelWriter CreateWriter();
        IProcessingModelWriter CreateWriter(IsolationLevel isolationLevel);
        /// <summary>
        /// Stateless readers and writers are separate interfaces, not the session-based reader and
        /// writer returned above.
        /// </summary>
        IProcessingModelStatelessReader CreateStatelessReader();
        IProcessingModelStatelessReader CreateStatelessReader(IsolationLevel isolationLevel);      
        IProcessingModelStatelessWriter CreateStatelessWriter();
        IProcessingModelStatelessWriter CreateStatelessWriter(IsolationLevel isolationLevel);
    }
}

namespace Pleasant.Processing.Database
{
    /// <summary>
    /// An action configuration belongs to one task configuration through Task, and holds its
    /// processor type, parameter type and parameters as text rather than as Type and object values.
    /// </summary>
    public interface ITaskActionConfiguration : IModellerRecordBase
    {
        // Referenced entity types
        ITaskConfiguration Task { get; set; }

        // Referenced value types

        // Primitive properties
        #region Property: Id
        new Guid Id { get; set; }
        #endregion
        #region Property: RecordCreatedAt
        new DateTimeOffset? RecordCreatedAt { get; set; }
        #endregion
        #region Property: RecordModifiedAt
        new DateTimeOffset? RecordModifiedAt { get; set; }
        #endregion
        #region Property: RecordVersion
        new int RecordVersion { get; set; }
        #endregion
        #region Property: ParametersSerialized
        /// <summary>
        /// Parameters in serialized string form; ProcessorParameterTypeName names their type.
        /// </summary>
        string ParametersSerialized { get; set; }
        #endregion
        #region Property: ProcessorParameterTypeName
        string ProcessorParameterTypeName { get; set; }
        #endregion
        #region Property: ProcessorTypeName
        /// <summary>
        /// The processor's type as a name string rather than a Type.
        /// </summary>
        string ProcessorTypeName { get; set; }
        #endregion


        // Referencing properties

        #region SetOperations
        void SetTask(ITaskConfiguration value, SetOptions options);
        #endregion

    }
}

namespace Pleasant.Processing.Database
{
    /// <summary>
    /// A task configuration is the parent record: it holds the scheduling fields and exposes its
    /// action configurations, locks and execution logs as get-only observable lists, the reverse
    /// side of each child's Task property.
    /// </summary>
    public interface ITaskConfiguration : IModellerRecordBase
    {
        // Referenced entity types


        // Referenced value types

        // Primitive properties
        #region Property: Id
        new Guid Id { get; set; }
        #endregion
        #region Property: RecordCreatedAt
        new DateTimeOffset? RecordCreatedAt { get; set; }
        #endregion
        #region Property: RecordModifiedAt
        new DateTimeOffset? RecordModifiedAt { get; set; }
        #endregion
        #region Property: RecordVersion
        new int RecordVersion { get; set; }
        #endregion
        #region Property: CronExpression
        /// <summary>
        /// The schedule as a cron expression string.
        /// </summary>
        string CronExpression { get; set; }
        #endregion
        #region Property: Enabled
        bool Enabled { get; set; }
        #endregion
        #region Property: Name
        string Name { get; set; }
        #endregion
        #region Property: TriggerMode
        /// <summary>
        /// Scheduled or Triggered; Scheduled is the enum's zero value.
        /// </summary>
        AutomatedTaskTriggerMode TriggerMode { get; set; }
        #endregion
        #region Property: TriggerTypeName
        /// <summary>
        /// The trigger's type held as a name string rather than a Type.
        /// </summary>
        string TriggerTypeName { get; set; }
        #endregion


        // Referencing properties
        #region Property: Actions
        IObservableList<ITaskActionConfiguration> Actions { get; }
        #endregion
        #region Property: Locks
        /// <summary>
        /// Locks that reference this task; like Actions and ExecutionLogs, this list has no setter.
        /// </summary>
        IObservableList<ITaskExecutionLock> Locks { get; }
        #endregion
        #region Property: ExecutionLogs
        IObservableList<ITaskExecutionLog> ExecutionLogs { get; }
        #endregion
    }
}

namespace Pleasant.Processing.Database
{
    /// <summary>
    /// A lock record carries nothing beyond the shared record fields and its Task reference.
    /// </summary>
    public interface ITaskExecutionLock : IModellerRecordBase
    {
        // Referenced entity types
        ITaskConfiguration Task { get; set; }

        // Referenced value types

        // Primitive properties
        #region Property: Id
        new Guid Id { get; set; }
        #endregion
        #region Property: RecordCreatedAt
        new DateTimeOffset? RecordCreatedAt { get; set; }
        #endregion
        #region Property: RecordModifiedAt
        new DateTimeOffset? RecordModifiedAt { get; set; }
        #endregion
        #region Property: RecordVersion
        new int RecordVersion { get; set; }
        #endregion

        // Referencing properties

        #region SetOperations
        void SetTask(ITaskConfiguration value, SetOptions options);
        #endregion

    }
}

namespace Pleasant.Processing.Database
{
    /// <summary>
    /// A stored run record with the same StartDate, CompleteDate and HasError shape as the
    /// in-memory RunningExecutionLog, but with its entries kept as one serialized string instead of
    /// a list.
    /// </summary>
    public interface ITaskExecutionLog : IModellerRecordBase
    {
        // Referenced entity types
        ITaskConfiguration Task { get; set; }

        // Referenced value types

        // Primitive properties
        #region Property: Id
        new Guid Id { get; set; }
        #endregion
        #region Property: RecordCreatedAt
        new DateTimeOffset? RecordCreatedAt { get; set; }
        #endregion
        #region Property: RecordModifiedAt
        new DateTimeOffset? RecordModifiedAt { get; set; }
        #endregion
        #region Property: RecordVersion
        new int RecordVersion { get; set; }
        #endregion
        #region Property: CompleteDate
        /// <summary>
        /// Null while the run has no completion time.
        /// </summary>
        DateTimeOffset? CompleteDate { get; set; }
        #endregion
        #region Property: EntriesSerialized
        string EntriesSerialized { get; set; }
        #endregion
        #region Property: HasError
        bool HasError { get; set; }
        #endregion
        #region Property: StartDate
        /// <summary>
        /// Not nullable, unlike CompleteDate, so every log has a start.
        /// </summary>
        DateTimeOffset StartDate { get; set; }
        #endregion


        // Referencing properties

        #region SetOperations
        void SetTask(ITaskConfiguration value, SetOptions options);
        #endregion

    }
}
