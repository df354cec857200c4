/*
 * Exposes the repository held in _repo through the processing and templating model interfaces,
 * covering task configurations, task execution locks, task execution logs, templates and template
 * contents. Each member is a one-line forward or a short sequence of calls on _repo, typed to the
 * entity interface, and the members here touch no state but that shared repository. Reads come as
 * LINQ queryables, NHibernate criteria, read-only lists, existence checks, counts, single lookups
 * and proxies. Writes come as create, update, save, merge, delete and table-lock calls, many
 * paired with an AndFlush form. Because every member is an explicit interface implementation,
 * callers reach it only through a reference typed as one of these interfaces.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NHibernate.Criterion;
using MelveTec;
using MelveTec.Typed;

using BeltaTor.Model;
using Pleasant.VirtualFileSystem;
using Pleasant.Processing.Database;
using Pleasant.Templating;

namespace BelriZo.Business.Data
{
    sealed partial class DataRepositoryBelriZoModelWriter
        : IBelriZoModelWriter
    {
        #region IProcessingModelWriterBase Implementation

                /// <summary>
                /// Deletes by id in two steps: Single fetches the configuration, then that same
                /// instance goes to Delete. No Flush is called here, unlike
                /// DeleteTaskConfigurationByIdAndFlush.
                /// </summary>
                void IProcessingModelWriterBase.DeleteTaskConfigurationById(Guid id)
                {
                    // Single is used rather than SingleOrDefault, so a null is never handed to
                    // Delete from this line; whatever Single does for an unknown id happens before
                    // Delete is reached.
                    ITaskConfiguration item = this._repo.Single<ITaskConfiguration>(id);
                    this._repo.Delete<ITaskConfiguration>(item);
                }

        #endregion

        #region IProcessingModelWriter Implementation
                /// <summary>
                /// Id-supplying Create overload: the caller picks the identifier, and it is passed
                /// with the entity to the repository's Create.
                /// </summary>
                void IProcessingModelWriter.Create(global::Pleasant.Processing.Database.ITaskConfiguration entity, Guid id)
                {
                    this._repo.Create<global::Pleasant.Processing.Database.ITaskConfiguration>(entity, id);
                }
        
                /// <summary>
                /// Id-less flushing create; the identifier is left for the repository to assign.
                /// </summary>
                void IProcessingModelWriter.CreateAndFlush(global::Pleasant.Processing.Database.ITaskConfiguration entity)
                {
                    this._repo.CreateAndFlush<global::Pleasant.Processing.Database.ITaskConfiguration>(entity);
                }
        
                /// <summary>
                /// Flushing create with the identifier supplied by the caller, the counterpart of
                /// the overload above.
                /// </summary>
                void IProcessingModelWriter.CreateAndFlush(global::Pleasant.Processing.Database.ITaskConfiguration entity, Guid id)
                {
                    this._repo.CreateAndFlush<global::Pleasant.Processing.Database.ITaskConfiguration>(entity, id);
                }
        
                /// <summary>
                /// Forwards to the repository's UpdateAndFlush for the configuration; there is no
                /// non-flushing Update on this writer interface.
                /// </summary>
                void IProcessingModelWriter.UpdateAndFlush(global::Pleasant.Processing.Database.ITaskConfiguration entity)
                {
                    this._repo.UpdateAndFlush<global::Pleasant.Processing.Database.ITaskConfiguration>(entity);
                }
        
                /// <summary>
                /// Plain Save, with no flush called here; SaveAndFlush below is the flushing form.
                /// </summary>
                void IProcessingModelWriter.Save(global::Pleasant.Processing.Database.ITaskConfiguration entity)
                {
                    this._repo.Save<global::Pleasant.Processing.Database.ITaskConfiguration>(entity);
                }
        
                /// <summary>
                /// Forwards to the repository's SaveAndFlush typed as ITaskConfiguration.
                /// </summary>
                void IProcessingModelWriter.SaveAndFlush(global::Pleasant.Processing.Database.ITaskConfiguration entity)
                {
                    this._repo.SaveAndFlush<global::Pleasant.Processing.Database.ITaskConfiguration>(entity);
                }
        
                /// <summary>
                /// Returns exactly what the repository's Merge returns, with no change or
                /// substitution, so the caller should work with the returned reference.
                /// </summary>
                global::Pleasant.Processing.Database.ITaskConfiguration IProcessingModelWriter.Merge(global::Pleasant.Processing.Database.ITaskConfiguration entity)
                {
                    return this._repo.Merge<global::Pleasant.Processing.Database.ITaskConfiguration>(entity);
                }
        
                /// <summary>
                /// Same as Merge but through the repository's MergeAndFlush call; the result is
                /// passed back unchanged.
                /// </summary>
                global::Pleasant.Processing.Database.ITaskConfiguration IProcessingModelWriter.MergeAndFlush(global::Pleasant.Processing.Database.ITaskConfiguration entity)
                {
                    return this._repo.MergeAndFlush<global::Pleasant.Processing.Database.ITaskConfiguration>(entity);
                }
        
                /// <summary>
                /// Deletes a configuration the caller already holds, so no lookup by id takes
                /// place.
                /// </summary>
                void IProcessingModelWriter.DeleteAndFlush(global::Pleasant.Processing.Database.ITaskConfiguration entity)
                {
                    this._repo.DeleteAndFlush<global::Pleasant.Processing.Database.ITaskConfiguration>(entity);
                }
                /// <summary>
                /// Order matters: the entity must be fetched before it can be deleted, and Flush
                /// comes last so it runs after the delete has been issued; flushing first would
                /// leave the delete unflushed.
                /// </summary>
                void IProcessingModelWriter.DeleteTaskConfigurationByIdAndFlush(Guid id)
                {
                    ITaskConfiguration item = this._repo.Single<ITaskConfiguration>(id);
                    this._repo.Delete<ITaskConfiguration>(item);
                    this._repo.Flush();
                }
        
                /// <summary>
                /// Parameterless lock defaults to TableLockLevel.ReadWrite; use the overload below
                /// to pick another level.
                /// </summary>
                void IProcessingModelWriter.LockTaskConfigurationTable()
                {
                    this._repo.Lock<ITaskConfiguration>(TableLockLevel.ReadWrite);
                }
        
                /// <summary>
                /// Passes the caller's lock level through unchanged to the repository's Lock for
                /// the configuration table.
                /// </summary>
                void IProcessingModelWriter.LockTaskConfigurationTable(TableLockLevel lockLevel)
                {
                    this._repo.Lock<ITaskConfiguration>(lockLevel);
                }
        #endregion

        #region IProcessingModelReaderBase Implementation
                /// <summary>
                /// Each read of this property calls _repo.Linq again; nothing is cached in this
                /// class, so every access starts a fresh query root that callers compose with LINQ
                /// operators.
                /// </summary>
                IQueryable<global::Pleasant.Processing.Database.ITaskExecutionLock> IProcessingModelReaderBase.TaskExecutionLocks
                {
                    get
                    {
                        return this._repo.Linq<ITaskExecutionLock>();
                    }
                }
        
                /// <summary>
                /// Passes an empty ICriterion array, so this method adds no restriction; callers
                /// attach their own before executing the NHibernate criteria.
                /// </summary>
                NHibernate.ICriteria IProcessingModelReaderBase.TaskExecutionLockCriteriaQuery()
                {
                    return this._repo.Criteria<ITaskExecutionLock>(new ICriterion[0]);
                }
        
                /// <summary>
                /// ReadOnlyCollection wraps the list from _repo.List rather than copying it, and
                /// its constructor throws ArgumentNullException if that list is null.
                /// </summary>
                IReadOnlyList<global::Pleasant.Processing.Database.ITaskExecutionLock> IProcessingModelReaderBase.ListTaskExecutionLocks()
                {
                    return new ReadOnlyCollection<ITaskExecutionLock>(this._repo.List<ITaskExecutionLock>());
                }
        
                /// <summary>
                /// Existence check forwarded to the repository's Any for execution locks.
                /// </summary>
                bool IProcessingModelReaderBase.AnyTaskExecutionLocks()
                {
                    return this._repo.Any<ITaskExecutionLock>();
                }
        
                /// <summary>
                /// Count is returned as long, matching the repository's Count result type.
                /// </summary>
                long IProcessingModelReaderBase.CountTaskExecutionLocks()
                {
                    return this._repo.Count<ITaskExecutionLock>();
                }
        
                /// <summary>
                /// Id-less Single: the repository decides which lock is returned and what happens
                /// when there are none or several.
                /// </summary>
                global::Pleasant.Processing.Database.ITaskExecutionLock IProcessingModelReaderBase.SingleTaskExecutionLock()
                {
                    return this._repo.Single<ITaskExecutionLock>();
                }
        
                /// <summary>
                /// Falls back to a new object when the id is not found: for an unknown id,
                /// SingleOrDefault yields null, so ?? calls New and that fresh lock is returned.
                /// The new object is not created or saved by this method.
                /// </summary>
                global::Pleasant.Processing.Database.ITaskExecutionLock IProcessingModelReaderBase.SingleTaskExecutionLock(Guid id)
                {
                    return this._repo.SingleOrDefault<ITaskExecutionLock>(id) ?? this._repo.New<ITaskExecutionLock>();
                }
        
                /// <summary>
                /// Unlike SingleTaskExecutionLock(id), this passes a null result from
                /// SingleOrDefault straight to the caller.
                /// </summary>
                global::Pleasant.Processing.Database.ITaskExecutionLock IProcessingModelReaderBase.SingleOrDefaultTaskExecutionLock(Guid id)
                {
                    return this._repo.SingleOrDefault<ITaskExecutionLock>(id);
                }
        
                /// <summary>
                /// Only asks the repository for a new instance; persisting it takes a separate
                /// Create, Save or Merge call.
                /// </summary>
                global::Pleasant.Processing.Database.ITaskExecutionLock IProcessingModelReaderBase.NewTaskExecutionLock()
                {
                    return this._repo.New<ITaskExecutionLock>();
                }
        #endregion

        #region IProcessingModelReader Implementation
                /// <summary>
                /// Returns the repository's GetProxy result for the id without calling Single or
                /// SingleOrDefault first.
                /// </summary>
                global::Pleasant.Processing.Database.ITaskExecutionLock IProcessingModelReader.TaskExecutionLockProxy(Guid id)
                {
                    return this._repo.GetProxy<ITaskExecutionLock>(id);
                }
        #endregion

        #region IProcessingModelWriterBase Implementation
                /// <summary>
                /// Id-less Create, forwarded to the repository typed as ITaskExecutionLock.
                /// </summary>
                void IProcessingModelWriterBase.Create(global::Pleasant.Processing.Database.ITaskExecutionLock entity)
                {
                    this._repo.Create<global::Pleasant.Processing.Database.ITaskExecutionLock>(entity);
                }
        
                /// <summary>
                /// Update with no flush called here; UpdateAndFlush is the flushing form.
                /// </summary>
                void IProcessingModelWriterBase.Update(global::Pleasant.Processing.Database.ITaskExecutionLock entity)
                {
                    this._repo.Update<global::Pleasant.Processing.Database.ITaskExecutionLock>(entity);
                }
        
                /// <summary>
                /// Deletes an already loaded lock with no flush called here.
                /// </summary>
                void IProcessingModelWriterBase.Delete(global::Pleasant.Processing.Database.ITaskExecutionLock entity)
                {
                    this._repo.Delete<global::Pleasant.Processing.Database.ITaskExecutionLock>(entity);
                }
                /// <summary>
                /// Same two-step lookup and delete as DeleteTaskConfigurationById, with no Flush.
                /// </summary>
                void IProcessingModelWriterBase.DeleteTaskExecutionLockById(Guid id)
                {
                    // Fetched with Single, so no null is passed on to Delete from this line.
                    ITaskExecutionLock item = this._repo.Single<ITaskExecutionLock>(id);
                    this._repo.Delete<ITaskExecutionLock>(item);
                }
        #endregion

        #region IProcessingModelWriter Implementation
                /// <summary>
                /// Create with the identifier supplied by the caller instead of left to the
                /// repository.
                /// </summary>
                void IProcessingModelWriter.Create(global::Pleasant.Processing.Database.ITaskExecutionLock entity, Guid id)
                {
                    this._repo.Create<global::Pleasant.Processing.Database.ITaskExecutionLock>(entity, id);
                }
        
                /// <summary>
                /// Flushing create without an explicit identifier.
                /// </summary>
                void IProcessingModelWriter.CreateAndFlush(global::Pleasant.Processing.Database.ITaskExecutionLock entity)
                {
                    this._repo.CreateAndFlush<global::Pleasant.Processing.Database.ITaskExecutionLock>(entity);
                }
        
                /// <summary>
                /// Flushing create with the caller's identifier.
                /// </summary>
                void IProcessingModelWriter.CreateAndFlush(global::Pleasant.Processing.Database.ITaskExecutionLock entity, Guid id)
                {
                    this._repo.CreateAndFlush<global::Pleasant.Processing.Database.ITaskExecutionLock>(entity, id);
                }
        
                /// <summary>
                /// Forwards the lock to the repository's UpdateAndFlush.
                /// </summary>
                void IProcessingModelWriter.UpdateAndFlush(global::Pleasant.Processing.Database.ITaskExecutionLock entity)
                {
                    this._repo.UpdateAndFlush<global::Pleasant.Processing.Database.ITaskExecutionLock>(entity);
                }
        
                /// <summary>
                /// Save without calling Flush here.
                /// </summary>
                void IProcessingModelWriter.Save(global::Pleasant.Processing.Database.ITaskExecutionLock entity)
                {
                    this._repo.Save<global::Pleasant.Processing.Database.ITaskExecutionLock>(entity);
                }
        
                /// <summary>
                /// Save forwarded to the repository's SaveAndFlush form.
                /// </summary>
                void IProcessingModelWriter.SaveAndFlush(global::Pleasant.Processing.Database.ITaskExecutionLock entity)
                {
                    this._repo.SaveAndFlush<global::Pleasant.Processing.Database.ITaskExecutionLock>(entity);
                }
        
                /// <summary>
                /// Merge result is handed back unchanged; use the returned reference rather than
                /// the argument.
                /// </summary>
                global::Pleasant.Processing.Database.ITaskExecutionLock IProcessingModelWriter.Merge(global::Pleasant.Processing.Database.ITaskExecutionLock entity)
                {
                    return this._repo.Merge<global::Pleasant.Processing.Database.ITaskExecutionLock>(entity);
                }
        
                /// <summary>
                /// MergeAndFlush variant; the repository's result is returned as is.
                /// </summary>
                global::Pleasant.Processing.Database.ITaskExecutionLock IProcessingModelWriter.MergeAndFlush(global::Pleasant.Processing.Database.ITaskExecutionLock entity)
                {
                    return this._repo.MergeAndFlush<global::Pleasant.Processing.Database.ITaskExecutionLock>(entity);
                }
        
                /// <summary>
                /// Deletes the given lock through the repository's DeleteAndFlush, with no lookup.
                /// </summary>
                void IProcessingModelWriter.DeleteAndFlush(global::Pleasant.Processing.Database.ITaskExecutionLock entity)
                {
                    this._repo.DeleteAndFlush<global::Pleasant.Processing.Database.ITaskExecutionLock>(entity);
                }
                /// <summary>
                /// Lookup, delete, then Flush, in that order, so the flush covers the delete just
                /// issued.
                /// </summary>
                void IProcessingModelWriter.DeleteTaskExecutionLockByIdAndFlush(Guid id)
                {
                    ITaskExecutionLock item = this._repo.Single<ITaskExecutionLock>(id);
                    this._repo.Delete<ITaskExecutionLock>(item);
                    this._repo.Flush();
                }
        
                /// <summary>
                /// Locks the execution lock table at the default TableLockLevel.ReadWrite.
                /// </summary>
                void IProcessingModelWriter.LockTaskExecutionLockTable()
                {
                    this._repo.Lock<ITaskExecutionLock>(TableLockLevel.ReadWrite);
                }
        
                /// <summary>
                /// Locks the execution lock table at whatever level the caller passes.
                /// </summary>
                void IProcessingModelWriter.LockTaskExecutionLockTable(TableLockLevel lockLevel)
                {
                    this._repo.Lock<ITaskExecutionLock>(lockLevel);
                }
        #endregion

        #region IProcessingModelReaderBase Implementation
                /// <summary>
                /// Fresh LINQ root over execution logs on every get; nothing is cached between
                /// reads.
                /// </summary>
                IQueryable<global::Pleasant.Processing.Database.ITaskExecutionLog> IProcessingModelReaderBase.TaskExecutionLogs
                {
                    get
                    {
                        return this._repo.Linq<ITaskExecutionLog>();
                    }
                }
        
                /// <summary>
                /// Empty criterion array, so the returned criteria carries no restriction from this
                /// method.
                /// </summary>
                NHibernate.ICriteria IProcessingModelReaderBase.TaskExecutionLogCriteriaQuery()
                {
                    return this._repo.Criteria<ITaskExecutionLog>(new ICriterion[0]);
                }
        
                /// <summary>
                /// Read-only wrapper over the repository's list; a null list makes the
                /// ReadOnlyCollection constructor throw.
                /// </summary>
                IReadOnlyList<global::Pleasant.Processing.Database.ITaskExecutionLog> IProcessingModelReaderBase.ListTaskExecutionLogs()
                {
                    return new ReadOnlyCollection<ITaskExecutionLog>(this._repo.List<ITaskExecutionLog>());
                }
        
                /// <summary>
                /// Existence check for execution logs.
                /// </summary>
                bool IProcessingModelReaderBase.AnyTaskExecutionLogs()
                {
                    return this._repo.Any<ITaskExecutionLog>();
                }
        
                /// <summary>
                /// Log count as a long.
                /// </summary>
                long IProcessingModelReaderBase.CountTaskExecutionLogs()
                {
                    return this._repo.Count<ITaskExecutionLog>();
                }
        
                /// <summary>
                /// Id-less Single for logs; the repository handles zero or several matches.
                /// </summary>
                global::Pleasant.Processing.Database.ITaskExecutionLog IProcessingModelReaderBase.SingleTaskExecutionLog()
                {
                    return this._repo.Single<ITaskExecutionLog>();
                }
        
                /// <summary>
                /// For an id with no log, SingleOrDefault gives null and ?? returns New instead;
                /// that object is not persisted here.
                /// </summary>
                global::Pleasant.Processing.Database.ITaskExecutionLog IProcessingModelReaderBase.SingleTaskExecutionLog(Guid id)
                {
                    return this._repo.SingleOrDefault<ITaskExecutionLog>(id) ?? this._repo.New<ITaskExecutionLog>();
                }
        
                /// <summary>
                /// Returns null for an unknown id instead of a new object.
                /// </summary>
                global::Pleasant.Processing.Database.ITaskExecutionLog IProcessingModelReaderBase.SingleOrDefaultTaskExecutionLog(Guid id)
                {
                    return this._repo.SingleOrDefault<ITaskExecutionLog>(id);
                }
        
                /// <summary>
                /// New log instance from the repository, not yet created or saved by this call.
                /// </summary>
                global::Pleasant.Processing.Database.ITaskExecutionLog IProcessingModelReaderBase.NewTaskExecutionLog()
                {
                    return this._repo.New<ITaskExecutionLog>();
                }
        #endregion

        #region IProcessingModelReader Implementation
                /// <summary>
                /// Proxy lookup through GetProxy with no existence check in this method.
                /// </summary>
                global::Pleasant.Processing.Database.ITaskExecutionLog IProcessingModelReader.TaskExecutionLogProxy(Guid id)
                {
                    return this._repo.GetProxy<ITaskExecutionLog>(id);
                }
        #endregion

        #region IProcessingModelWriterBase Implementation
                /// <summary>
                /// Id-less Create for an execution log.
                /// </summary>
                void IProcessingModelWriterBase.Create(global::Pleasant.Processing.Database.ITaskExecutionLog entity)
                {
                    this._repo.Create<global::Pleasant.Processing.Database.ITaskExecutionLog>(entity);
                }
        
                /// <summary>
                /// Update without calling Flush.
                /// </summary>
                void IProcessingModelWriterBase.Update(global::Pleasant.Processing.Database.ITaskExecutionLog entity)
                {
                    this._repo.Update<global::Pleasant.Processing.Database.ITaskExecutionLog>(entity);
                }
        
                /// <summary>
                /// Delete of an already loaded log without calling Flush.
                /// </summary>
                void IProcessingModelWriterBase.Delete(global::Pleasant.Processing.Database.ITaskExecutionLog entity)
                {
                    this._repo.Delete<global::Pleasant.Processing.Database.ITaskExecutionLog>(entity);
                }
                /// <summary>
                /// Looks the log up by id with Single and deletes that instance; no Flush.
                /// </summary>
                void IProcessingModelWriterBase.DeleteTaskExecutionLogById(Guid id)
                {
                    ITaskExecutionLog item = this._repo.Single<ITaskExecutionLog>(id);
                    this._repo.Delete<ITaskExecutionLog>(item);
                }
        #endregion

        #region IProcessingModelWriter Implementation
                /// <summary>
                /// Create with the identifier chosen by the caller.
                /// </summary>
                void IProcessingModelWriter.Create(global::Pleasant.Processing.Database.ITaskExecutionLog entity, Guid id)
                {
                    this._repo.Create<global::Pleasant.Processing.Database.ITaskExecutionLog>(entity, id);
                }
        
                /// <summary>
                /// Flushing create without an explicit identifier.
                /// </summary>
                void IProcessingModelWriter.CreateAndFlush(global::Pleasant.Processing.Database.ITaskExecutionLog entity)
                {
                    this._repo.CreateAndFlush<global::Pleasant.Processing.Database.ITaskExecutionLog>(entity);
                }
        
                /// <summary>
                /// Flushing create with the caller's identifier.
                /// </summary>
                void IProcessingModelWriter.CreateAndFlush(global::Pleasant.Processing.Database.ITaskExecutionLog entity, Guid id)
                {
                    this._repo.CreateAndFlush<global::Pleasant.Processing.Database.ITaskExecutionLog>(entity, id);
                }
        
                /// <summary>
                /// Forwards the log to UpdateAndFlush.
                /// </summary>
                void IProcessingModelWriter.UpdateAndFlush(global::Pleasant.Processing.Database.ITaskExecutionLog entity)
                {
                    this._repo.UpdateAndFlush<global::Pleasant.Processing.Database.ITaskExecutionLog>(entity);
                }
        
                /// <summary>
                /// Save without calling Flush here.
                /// </summary>
                void IProcessingModelWriter.Save(global::Pleasant.Processing.Database.ITaskExecutionLog entity)
                {
                    this._repo.Save<global::Pleasant.Processing.Database.ITaskExecutionLog>(entity);
                }
        
                /// <summary>
                /// Save forwarded to the repository's SaveAndFlush form.
                /// </summary>
                void IProcessingModelWriter.SaveAndFlush(global::Pleasant.Processing.Database.ITaskExecutionLog entity)
                {
                    this._repo.SaveAndFlush<global::Pleasant.Processing.Database.ITaskExecutionLog>(entity);
                }
        
                /// <summary>
                /// Returns the repository's Merge result unchanged.
                /// </summary>
                global::Pleasant.Processing.Database.ITaskExecutionLog IProcessingModelWriter.Merge(global::Pleasant.Processing.Database.ITaskExecutionLog entity)
                {
                    return this._repo.Merge<global::Pleasant.Processing.Database.ITaskExecutionLog>(entity);
                }
        
                /// <summary>
                /// Returns the repository's MergeAndFlush result unchanged.
                /// </summary>
                global::Pleasant.Processing.Database.ITaskExecutionLog IProcessingModelWriter.MergeAndFlush(global::Pleasant.Processing.Database.ITaskExecutionLog entity)
                {
                    return this._repo.MergeAndFlush<global::Pleasant.Processing.Database.ITaskExecutionLog>(entity);
                }
        
                /// <summary>
                /// Deletes the given log through DeleteAndFlush.
                /// </summary>
                void IProcessingModelWriter.DeleteAndFlush(global::Pleasant.Processing.Database.ITaskExecutionLog entity)
                {
                    this._repo.DeleteAndFlush<global::Pleasant.Processing.Database.ITaskExecutionLog>(entity);
                }
                /// <summary>
                /// Fetch, delete and then Flush, so the flush comes after the delete is issued.
                /// </summary>
                void IProcessingModelWriter.DeleteTaskExecutionLogByIdAndFlush(Guid id)
                {
                    ITaskExecutionLog item = this._repo.Single<ITaskExecutionLog>(id);
                    this._repo.Delete<ITaskExecutionLog>(item);
                    this._repo.Flush();
                }
        
                /// <summary>
                /// Default lock level for the log table is ReadWrite.
                /// </summary>
                void IProcessingModelWriter.LockTaskExecutionLogTable()
                {
                    this._repo.Lock<ITaskExecutionLog>(TableLockLevel.ReadWrite);
                }
        
                /// <summary>
                /// Caller-chosen lock level for the log table.
                /// </summary>
                void IProcessingModelWriter.LockTaskExecutionLogTable(TableLockLevel lockLevel)
                {
                    this._repo.Lock<ITaskExecutionLog>(lockLevel);
                }
        #endregion

        #region ITemplatingModelReaderBase Implementation
                /// <summary>
                /// Query root over templates, rebuilt on each get.
                /// </summary>
                IQueryable<global::Pleasant.Templating.ITemplate> ITemplatingModelReaderBase.Templates
                {
                    get
                    {
                        return this._repo.Linq<ITemplate>();
                    }
                }
        
                /// <summary>
                /// Criteria over templates with no restriction supplied here.
                /// </summary>
                NHibernate.ICriteria ITemplatingModelReaderBase.TemplateCriteriaQuery()
                {
                    return this._repo.Criteria<ITemplate>(new ICriterion[0]);
                }
        
                /// <summary>
                /// Templates as a read-only wrapper, not a copy, over the repository's list.
                /// </summary>
                IReadOnlyList<global::Pleasant.Templating.ITemplate> ITemplatingModelReaderBase.ListTemplates()
                {
                    return new ReadOnlyCollection<ITemplate>(this._repo.List<ITemplate>());
                }
        
                /// <summary>
                /// Existence check for templates.
                /// </summary>
                bool ITemplatingModelReaderBase.AnyTemplates()
                {
                    return this._repo.Any<ITemplate>();
                }
        
                /// <summary>
                /// Template count as a long.
                /// </summary>
                long ITemplatingModelReaderBase.CountTemplates()
                {
                    return this._repo.Count<ITemplate>();
                }
        
                /// <summary>
                /// Id-less Single for templates.
                /// </summary>
                global::Pleasant.Templating.ITemplate ITemplatingModelReaderBase.SingleTemplate()
                {
                    return this._repo.Single<ITemplate>();
                }
        
                /// <summary>
                /// Unknown id gives a new template from New instead of null; it is not saved here.
                /// </summary>
                global::Pleasant.Templating.ITemplate ITemplatingModelReaderBase.SingleTemplate(Guid id)
                {
                    return this._repo.SingleOrDefault<ITemplate>(id) ?? this._repo.New<ITemplate>();
                }
        
                /// <summary>
                /// Returns null rather than a new template when the id is not found.
                /// </summary>
                global::Pleasant.Templating.ITemplate ITemplatingModelReaderBase.SingleOrDefaultTemplate(Guid id)
                {
                    return this._repo.SingleOrDefault<ITemplate>(id);
                }
        
                /// <summary>
                /// New template instance only; persisting it is a separate call.
                /// </summary>
                global::Pleasant.Templating.ITemplate ITemplatingModelReaderBase.NewTemplate()
                {
                    return this._repo.New<ITemplate>();
                }
        #endregion

        #region ITemplatingModelReader Implementation
                /// <summary>
                /// Template proxy from GetProxy, with no prior lookup here.
                /// </summary>
                global::Pleasant.Templating.ITemplate ITemplatingModelReader.TemplateProxy(Guid id)
                {
                    return this._repo.GetProxy<ITemplate>(id);
                }
        #endregion

        #region ITemplatingModelWriterBase Implementation
                /// <summary>
                /// Id-less Create for a template.
                /// </summary>
                void ITemplatingModelWriterBase.Create(global::Pleasant.Templating.ITemplate entity)
                {
                    this._repo.Create<global::Pleasant.Templating.ITemplate>(entity);
                }
        
                /// <summary>
                /// Update without calling Flush.
                /// </summary>
                void ITemplatingModelWriterBase.Update(global::Pleasant.Templating.ITemplate entity)
                {
                    this._repo.Update<global::Pleasant.Templating.ITemplate>(entity);
                }
        
                /// <summary>
                /// Delete of a loaded template without calling Flush.
                /// </summary>
                void ITemplatingModelWriterBase.Delete(global::Pleasant.Templating.ITemplate entity)
                {
                    this._repo.Delete<global::Pleasant.Templating.ITemplate>(entity);
                }
                /// <summary>
                /// Two-step delete by id: Single then Delete on the same instance, no Flush.
                /// </summary>
                void ITemplatingModelWriterBase.DeleteTemplateById(Guid id)
                {
                    ITemplate item = this._repo.Single<ITemplate>(id);
                    this._repo.Delete<ITemplate>(item);
                }
        #endregion

        #region ITemplatingModelWriter Implementation
                /// <summary>
                /// Create with the caller's identifier.
                /// </summary>
                void ITemplatingModelWriter.Create(global::Pleasant.Templating.ITemplate entity, Guid id)
                {
                    this._repo.Create<global::Pleasant.Templating.ITemplate>(entity, id);
                }
        
                /// <summary>
                /// Flushing create without an explicit identifier.
                /// </summary>
                void ITemplatingModelWriter.CreateAndFlush(global::Pleasant.Templating.ITemplate entity)
                {
                    this._repo.CreateAndFlush<global::Pleasant.Templating.ITemplate>(entity);
                }
        
                /// <summary>
                /// Flushing create with the caller's identifier.
                /// </summary>
                void ITemplatingModelWriter.CreateAndFlush(global::Pleasant.Templating.ITemplate entity, Guid id)
                {
                    this._repo.CreateAndFlush<global::Pleasant.Templating.ITemplate>(entity, id);
                }
        
                /// <summary>
                /// Forwards the template to UpdateAndFlush.
                /// </summary>
                void ITemplatingModelWriter.UpdateAndFlush(global::Pleasant.Templating.ITemplate entity)
                {
                    this._repo.UpdateAndFlush<global::Pleasant.Templating.ITemplate>(entity);
                }
        
                /// <summary>
                /// Save without calling Flush here.
                /// </summary>
                void ITemplatingModelWriter.Save(global::Pleasant.Templating.ITemplate entity)
                {
                    this._repo.Save<global::Pleasant.Templating.ITemplate>(entity);
                }
        
                /// <summary>
                /// Save forwarded to the repository's SaveAndFlush form.
                /// </summary>
                void ITemplatingModelWriter.SaveAndFlush(global::Pleasant.Templating.ITemplate entity)
                {
                    this._repo.SaveAndFlush<global::Pleasant.Templating.ITemplate>(entity);
                }
        
                /// <summary>
                /// Returns the repository's Merge result unchanged.
                /// </summary>
                global::Pleasant.Templating.ITemplate ITemplatingModelWriter.Merge(global::Pleasant.Templating.ITemplate entity)
                {
                    return this._repo.Merge<global::Pleasant.Templating.ITemplate>(entity);
                }
        
                /// <summary>
                /// Returns the repository's MergeAndFlush result unchanged.
                /// </summary>
                global::Pleasant.Templating.ITemplate ITemplatingModelWriter.MergeAndFlush(global::Pleasant.Templating.ITemplate entity)
                {
                    return this._repo.MergeAndFlush<global::Pleasant.Templating.ITemplate>(entity);
                }
        
                /// <summary>
                /// Deletes the given template through DeleteAndFlush.
                /// </summary>
                void ITemplatingModelWriter.DeleteAndFlush(global::Pleasant.Templating.ITemplate entity)
                {
                    this._repo.DeleteAndFlush<global::Pleasant.Templating.ITemplate>(entity);
                }
                /// <summary>
                /// Fetch, delete, then Flush; Flush must stay last to cover the delete.
                /// </summary>
                void ITemplatingModelWriter.DeleteTemplateByIdAndFlush(Guid id)
                {
                    ITemplate item = this._repo.Single<ITemplate>(id);
                    this._repo.Delete<ITemplate>(item);
                    this._repo.Flush();
                }
        
                /// <summary>
                /// Locks the template table at TableLockLevel.ReadWrite.
                /// </summary>
                void ITemplatingModelWriter.LockTemplateTable()
                {
                    this._repo.Lock<ITemplate>(TableLockLevel.ReadWrite);
                }
        
                /// <summary>
                /// Locks the template table at the caller's level.
                /// </summary>
                void ITemplatingModelWriter.LockTemplateTable(TableLockLevel lockLevel)
                {
                    this._repo.Lock<ITemplate>(lockLevel);
                }
        #endregion

        #region ITemplatingModelReaderBase Implementation
                /// <summary>
                /// Query root over template contents, rebuilt on each get.
                /// </summary>
                IQueryable<global::Pleasant.Templating.ITemplateContent> ITemplatingModelReaderBase.TemplateContents
                {
                    get
                    {
                        return this._repo.Linq<ITemplateContent>();
                    }
                }
        
                /// <summary>
                /// Criteria over template contents with no restriction supplied here.
                /// </summary>
                NHibernate.ICriteria ITemplatingModelReaderBase.TemplateContentCriteriaQuery()
                {
                    return this._repo.Criteria<ITemplateContent>(new ICriterion[0]);
                }
        
                /// <summary>
                /// Read-only wrapper over the repository's list of template contents.
                /// </summary>
                IReadOnlyList<global::Pleasant.Templating.ITemplateContent> ITemplatingModelReaderBase.ListTemplateContents()
                {
                    return new ReadOnlyCollection<ITemplateContent>(this._repo.List<ITemplateContent>());
                }
        
                /// <summary>
                /// Existence check for template contents.
                /// </summary>
                bool ITemplatingModelReaderBase.AnyTemplateContents()
                {
                    return this._repo.Any<ITemplateContent>();
                }
        
                /// <summary>
                /// Template content count as a long.
                /// </summary>
                long ITemplatingModelReaderBase.CountTemplateContents()
                {
                    return this._repo.Count<ITemplateContent>();
                }
        
                /// <summary>
                /// Id-less Single for template contents.
                /// </summary>
                global::Pleasant.Templating.ITemplateContent ITemplatingModelReaderBase.SingleTemplateContent()
                {
                    return this._repo.Single<ITemplateContent>();
                }
        
                /// <summary>
                /// An unknown id yields a new unsaved template content from New instead of null.
                /// </summary>
                global::Pleasant.Templating.ITemplateContent ITemplatingModelReaderBase.SingleTemplateContent(Guid id)
                {
                    return this._repo.SingleOrDefault<ITemplateContent>(id) ?? this._repo.New<ITemplateContent>();
                }
        
                /// <summary>
                /// Returns null when no template content has the id.
                /// </summary>
                global::Pleasant.Templating.ITemplateContent ITemplatingModelReaderBase.SingleOrDefaultTemplateContent(Guid id)
                {
                    return this._repo.SingleOrDefault<ITemplateContent>(id);
                }
        
                /// <summary>
                /// New template content instance; persisting it needs a separate call.
                /// </summary>
                global::Pleasant.Templating.ITemplateContent ITemplatingModelReaderBase.NewTemplateContent()
                {
                    return this._repo.New<ITemplateContent>();
                }
        #endregion

        #region ITemplatingModelReader Implementation
                /// <summary>
                /// Template content proxy from GetProxy, with no lookup done here.
                /// </summary>
                global::Pleasant.Templating.ITemplateContent ITemplatingModelReader.TemplateContentProxy(Guid id)
                {
                    return this._repo.GetProxy<ITemplateContent>(id);
                }
        #endregion

        #region ITemplatingModelWriterBase Implementation
                /// <summary>
                /// Id-less Create for template content.
                /// </summary>
                void ITemplatingModelWriterBase.Create(global::Pleasant.Templating.ITemplateContent entity)
                {
                    this._repo.Create<global::Pleasant.Templating.ITemplateContent>(entity);
                }
        
                /// <summary>
                /// Update for template content without calling Flush.
                /// </summary>
                void ITemplatingModelWriterBase.Update(global::Pleasant.Templating.ITemplateContent entity)
                {
                    this._repo.Update<global::Pleasant.Templating.ITemplateContent>(entity);
                }
        #endregion

    }
}
