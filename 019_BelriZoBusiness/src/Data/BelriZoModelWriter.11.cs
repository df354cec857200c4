namespace BelriZo.Business.Data
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using NHibernate.Criterion;
	using MelveTec;
	using MelveTec.Typed;
	using BeltaTor.Model;
	using Pleasant.Processing.Database;
	using Pleasant.Templating;
	using Pleasant.VirtualFileSystem;

	internal sealed partial class BelriZoModelWriter : TypedWriter, IBelriZoModelWriter
	{
		#region ITaskActionConfiguration members

		/// <summary>
		/// Explicit interface members here only forward to the generic TypedWriter helpers, so
		/// behaviour per entity type is defined there; this region starts at SingleOrDefault
		/// because the list, count and query members for this type are not part of this class.
		/// </summary>
		ITaskActionConfiguration IProcessingModelReaderBase.SingleOrDefaultTaskActionConfiguration(Guid id)
		{
			return SingleOrDefault<ITaskActionConfiguration>(id);
		}

		ITaskActionConfiguration IProcessingModelReaderBase.NewTaskActionConfiguration()
		{
			return New<ITaskActionConfiguration>();
		}

		/// <summary>
		/// Unlike SingleOrDefault, a proxy is meant to stand in for the record by id without a load
		/// up front, so it does not tell whether the id exists; use it to set references, not to
		/// test presence.
		/// </summary>
		ITaskActionConfiguration IProcessingModelReader.TaskActionConfigurationProxy(Guid id)
		{
			return GetProxy<ITaskActionConfiguration>(id);
		}

		void IProcessingModelWriterBase.Create(ITaskActionConfiguration entity)
		{
			Create(entity);
		}

		void IProcessingModelWriterBase.Update(ITaskActionConfiguration entity)
		{
			Update(entity);
		}

		void IProcessingModelWriterBase.Delete(ITaskActionConfiguration entity)
		{
			Delete(entity);
		}

		void IProcessingModelWriterBase.DeleteTaskActionConfigurationById(Guid id)
		{
			DeleteById<ITaskActionConfiguration>(id);
		}

		/// <summary>
		/// This overload fixes the identifier from outside instead of letting one be assigned, so
		/// the caller is responsible for a Guid that is not already taken in this table.
		/// </summary>
		void IProcessingModelWriter.Create(ITaskActionConfiguration entity, Guid id)
		{
			Create(entity, id);
		}

		/// <summary>
		/// The AndFlush variants push pending changes to the database at once, so constraint errors
		/// surface here rather than at commit; the plain variants leave the write queued in the
		/// unit of work.
		/// </summary>
		void IProcessingModelWriter.CreateAndFlush(ITaskActionConfiguration entity)
		{
			CreateAndFlush(entity);
		}

		void IProcessingModelWriter.CreateAndFlush(ITaskActionConfiguration entity, Guid id)
		{
			CreateAndFlush(entity, id);
		}

		void IProcessingModelWriter.UpdateAndFlush(ITaskActionConfiguration entity)
		{
			UpdateAndFlush(entity);
		}

		/// <summary>
		/// Save is listed next to Create and Update as a separate operation; pick Create or Update
		/// when the caller knows whether the record is new.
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
		/// Merge returns the instance the unit of work tracks, which may differ from the argument;
		/// keep working with the returned object, since later edits to the passed entity may not be
		/// written.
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
			DeleteAndFlush(entity);
		}

		void IProcessingModelWriter.DeleteTaskActionConfigurationByIdAndFlush(Guid id)
		{
			DeleteByIdAndFlush<ITaskActionConfiguration>(id);
		}

		/// <summary>
		/// The parameterless lock applies TableLockLevel.Default; the overload below lets the
		/// caller choose a level. Either locks the whole table for this type, so take it before
		/// reading rows whose state the following writes depend on.
		/// </summary>
		void IProcessingModelWriter.LockTaskActionConfigurationTable()
		{
			Lock<ITaskActionConfiguration>(TableLockLevel.Default);
		}

		void IProcessingModelWriter.LockTaskActionConfigurationTable(TableLockLevel lockLevel)
		{
			Lock<ITaskActionConfiguration>(lockLevel);
		}

		#endregion

		#region ITaskConfiguration members

		/// <summary>
		/// Each access returns a fresh query over the table; nothing runs against the database
		/// until the query is enumerated.
		/// </summary>
		IQueryable<ITaskConfiguration> IProcessingModelReaderBase.TaskConfigurations
		{
			get
			{
				return Linq<ITaskConfiguration>();
			}
		}

		NHibernate.ICriteria IProcessingModelReaderBase.TaskConfigurationCriteriaQuery()
		{
			return Criteria<ITaskConfiguration>();
		}

		/// <summary>
		/// Loads every row of the table into one list; on large tables prefer the IQueryable or
		/// criteria forms with a filter.
		/// </summary>
		IReadOnlyList<ITaskConfiguration> IProcessingModelReaderBase.ListTaskConfigurations()
		{
			return List<ITaskConfiguration>();
		}

		/// <summary>
		/// Any and Count answer from the database without loading rows, so use them instead of
		/// listing when only presence or size is needed.
		/// </summary>
		bool IProcessingModelReaderBase.AnyTaskConfigurations()
		{
			return Any<ITaskConfiguration>();
		}

		long IProcessingModelReaderBase.CountTaskConfigurations()
		{
			return Count<ITaskConfiguration>();
		}

		/// <summary>
		/// The parameterless Single is for a table expected to hold exactly one row; with zero or
		/// several rows it is not meant to return a value.
		/// </summary>
		ITaskConfiguration IProcessingModelReaderBase.SingleTaskConfiguration()
		{
			return Single<ITaskConfiguration>();
		}

		/// <summary>
		/// Single by id is for ids that must exist, while SingleOrDefault below is for ids that may
		/// be absent and should yield null.
		/// </summary>
		ITaskConfiguration IProcessingModelReaderBase.SingleTaskConfiguration(Guid id)
		{
			return Single<ITaskConfiguration>(id);
		}

		ITaskConfiguration IProcessingModelReaderBase.SingleOrDefaultTaskConfiguration(Guid id)
		{
			return SingleOrDefault<ITaskConfiguration>(id);
		}

		/// <summary>
		/// New only builds an instance of the mapped type; it reaches the database only after
		/// Create, Save or Merge.
		/// </summary>
		ITaskConfiguration IProcessingModelReaderBase.NewTaskConfiguration()
		{
			return New<ITaskConfiguration>();
		}

		ITaskConfiguration IProcessingModelReader.TaskConfigurationProxy(Guid id)
		{
			return GetProxy<ITaskConfiguration>(id);
		}

		void IProcessingModelWriterBase.Create(ITaskConfiguration entity)
		{
			Create(entity);
		}

		void IProcessingModelWriterBase.Update(ITaskConfiguration entity)
		{
			Update(entity);
		}

		void IProcessingModelWriterBase.Delete(ITaskConfiguration entity)
		{
			Delete(entity);
		}

		/// <summary>
		/// Delete by id targets the row by key, so the caller does not need to load the entity
		/// first.
		/// </summary>
		void IProcessingModelWriterBase.DeleteTaskConfigurationById(Guid id)
		{
			DeleteById<ITaskConfiguration>(id);
		}

		void IProcessingModelWriter.Create(ITaskConfiguration entity, Guid id)
		{
			Create(entity, id);
		}

		void IProcessingModelWriter.CreateAndFlush(ITaskConfiguration entity)
		{
			CreateAndFlush(entity);
		}

		void IProcessingModelWriter.CreateAndFlush(ITaskConfiguration entity, Guid id)
		{
			CreateAndFlush(entity, id);
		}

		void IProcessingModelWriter.UpdateAndFlush(ITaskConfiguration entity)
		{
			UpdateAndFlush(entity);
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
			DeleteAndFlush(entity);
		}

		void IProcessingModelWriter.DeleteTaskConfigurationByIdAndFlush(Guid id)
		{
			DeleteByIdAndFlush<ITaskConfiguration>(id);
		}

		void IProcessingModelWriter.LockTaskConfigurationTable()
		{
			Lock<ITaskConfiguration>(TableLockLevel.Default);
		}

		void IProcessingModelWriter.LockTaskConfigurationTable(TableLockLevel lockLevel)
		{
			Lock<ITaskConfiguration>(lockLevel);
		}

		#endregion

		#region ITaskExecutionLock members

		/// <summary>
		/// Execution locks are ordinary rows of this type; writing or deleting one goes through the
		/// same unit of work as the other tables, so it only takes effect for others once flushed
		/// or committed.
		/// </summary>
		IQueryable<ITaskExecutionLock> IProcessingModelReaderBase.TaskExecutionLocks
		{
			get
			{
				return Linq<ITaskExecutionLock>();
			}
		}

		NHibernate.ICriteria IProcessingModelReaderBase.TaskExecutionLockCriteriaQuery()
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

		ITaskExecutionLock IProcessingModelReaderBase.NewTaskExecutionLock()
		{
			return New<ITaskExecutionLock>();
		}

		ITaskExecutionLock IProcessingModelReader.TaskExecutionLockProxy(Guid id)
		{
			return GetProxy<ITaskExecutionLock>(id);
		}

		void IProcessingModelWriterBase.Create(ITaskExecutionLock entity)
		{
			Create(entity);
		}

		void IProcessingModelWriterBase.Update(ITaskExecutionLock entity)
		{
			Update(entity);
		}

		void IProcessingModelWriterBase.Delete(ITaskExecutionLock entity)
		{
			Delete(entity);
		}

		void IProcessingModelWriterBase.DeleteTaskExecutionLockById(Guid id)
		{
			DeleteById<ITaskExecutionLock>(id);
		}

		void IProcessingModelWriter.Create(ITaskExecutionLock entity, Guid id)
		{
			Create(entity, id);
		}

		void IProcessingModelWriter.CreateAndFlush(ITaskExecutionLock entity)
		{
			CreateAndFlush(entity);
		}

		void IProcessingModelWriter.CreateAndFlush(ITaskExecutionLock entity, Guid id)
		{
			CreateAndFlush(entity, id);
		}

		void IProcessingModelWriter.UpdateAndFlush(ITaskExecutionLock entity)
		{
			UpdateAndFlush(entity);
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

		ITaskExecutionLock IProcessingModelWriter.MergeAndFlush(ITaskExecutionLock entity)
		{
			return MergeAndFlush(entity);
		}

		void IProcessingModelWriter.DeleteAndFlush(ITaskExecutionLock entity)
		{
			DeleteAndFlush(entity);
		}

		void IProcessingModelWriter.DeleteTaskExecutionLockByIdAndFlush(Guid id)
		{
			DeleteByIdAndFlush<ITaskExecutionLock>(id);
		}

		/// <summary>
		/// When several tasks race for the same execution lock row, locking this table first keeps
		/// the check for an existing lock and the insert of a new one from interleaving.
		/// </summary>
		void IProcessingModelWriter.LockTaskExecutionLockTable()
		{
			Lock<ITaskExecutionLock>(TableLockLevel.Default);
		}

		void IProcessingModelWriter.LockTaskExecutionLockTable(TableLockLevel lockLevel)
		{
			Lock<ITaskExecutionLock>(lockLevel);
		}

		#endregion

		#region ITaskExecutionLog members

		/// <summary>
		/// Execution log rows accumulate over time, so the full List and Count calls here can grow
		/// costly; filter through the query forms where possible.
		/// </summary>
		IQueryable<ITaskExecutionLog> IProcessingModelReaderBase.TaskExecutionLogs
		{
			get
			{
				return Linq<ITaskExecutionLog>();
			}
		}

		NHibernate.ICriteria IProcessingModelReaderBase.TaskExecutionLogCriteriaQuery()
		{
			return Criteria<ITaskExecutionLog>();
		}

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
			Create(entity);
		}

		void IProcessingModelWriterBase.Update(ITaskExecutionLog entity)
		{
			Update(entity);
		}

		void IProcessingModelWriterBase.Delete(ITaskExecutionLog entity)
		{
			Delete(entity);
		}

		void IProcessingModelWriterBase.DeleteTaskExecutionLogById(Guid id)
		{
			DeleteById<ITaskExecutionLog>(id);
		}

		void IProcessingModelWriter.Create(ITaskExecutionLog entity, Guid id)
		{
			Create(entity, id);
		}

		void IProcessingModelWriter.CreateAndFlush(ITaskExecutionLog entity)
		{
			CreateAndFlush(entity);
		}

		void IProcessingModelWriter.CreateAndFlush(ITaskExecutionLog entity, Guid id)
		{
			CreateAndFlush(entity, id);
		}

		void IProcessingModelWriter.UpdateAndFlush(ITaskExecutionLog entity)
		{
			UpdateAndFlush(entity);
		}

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
			DeleteAndFlush(entity);
		}

		void IProcessingModelWriter.DeleteTaskExecutionLogByIdAndFlush(Guid id)
		{
			DeleteByIdAndFlush<ITaskExecutionLog>(id);
		}

		void IProcessingModelWriter.LockTaskExecutionLogTable()
		{
			Lock<ITaskExecutionLog>(TableLockLevel.Default);
		}

		void IProcessingModelWriter.LockTaskExecutionLogTable(TableLockLevel lockLevel)
		{
			Lock<ITaskExecutionLog>(lockLevel);
		}

		#endregion

		#region ITemplate members

		/// <summary>
		/// Template members implement the templating reader and writer interfaces rather than the
		/// processing ones, so the same unit of work serves both models and their changes share one
		/// flush.
		/// </summary>
		IQueryable<ITemplate> ITemplatingModelReaderBase.Templates
		{
			get
			{
				return Linq<ITemplate>();
			}
		}

		NHibernate.ICriteria ITemplatingModelReaderBase.TemplateCriteriaQuery()
		{
			return Criteria<ITemplate>();
		}

		IReadOnlyList<ITemplate> ITemplatingModelReaderBase.ListTemplates()
		{
			return List<ITemplate>();
		}

		bool ITemplatingModelReaderBase.AnyTemplates()
		{
			return Any<ITemplate>();
		}

		long ITemplatingModelReaderBase.CountTemplates()
		{
			return Count<ITemplate>();
		}

		ITemplate ITemplatingModelReaderBase.SingleTemplate()
		{
			return Single<ITemplate>();
		}

		ITemplate ITemplatingModelReaderBase.SingleTemplate(Guid id)
		{
			return Single<ITemplate>(id);
		}

		ITemplate ITemplatingModelReaderBase.SingleOrDefaultTemplate(Guid id)
		{
			return SingleOrDefault<ITemplate>(id);
		}

		ITemplate ITemplatingModelReaderBase.NewTemplate()
		{
			return New<ITemplate>();
		}

		ITemplate ITemplatingModelReader.TemplateProxy(Guid id)
		{
			return GetProxy<ITemplate>(id);
		}

		void ITemplatingModelWriterBase.Create(ITemplate entity)
		{
			Create(entity);
		}

		void ITemplatingModelWriterBase.Update(ITemplate entity)
		{
			Update(entity);
		}

		void ITemplatingModelWriterBase.Delete(ITemplate entity)
		{
			Delete(entity);
		}

		void ITemplatingModelWriterBase.DeleteTemplateById(Guid id)
		{
			DeleteById<ITemplate>(id);
		}

		void ITemplatingModelWriter.Create(ITemplate entity, Guid id)
		{
			Create(entity, id);
		}

		void ITemplatingModelWriter.CreateAndFlush(ITemplate entity)
		{
			CreateAndFlush(entity);
		}

		void ITemplatingModelWriter.CreateAndFlush(ITemplate entity, Guid id)
		{
			CreateAndFlush(entity, id);
		}

		void ITemplatingModelWriter.UpdateAndFlush(ITemplate entity)
		{
			UpdateAndFlush(entity);
		}

		void ITemplatingModelWriter.Save(ITemplate entity)
		{
			Save(entity);
		}

		void ITemplatingModelWriter.SaveAndFlush(ITemplate entity)
		{
			SaveAndFlush(entity);
		}

		ITemplate ITemplatingModelWriter.Merge(ITemplate entity)
		{
			return Merge(entity);
		}

		ITemplate ITemplatingModelWriter.MergeAndFlush(ITemplate entity)
		{
			return MergeAndFlush(entity);
		}

		void ITemplatingModelWriter.DeleteAndFlush(ITemplate entity)
		{
			DeleteAndFlush(entity);
		}

		void ITemplatingModelWriter.DeleteTemplateByIdAndFlush(Guid id)
		{
			DeleteByIdAndFlush<ITemplate>(id);
		}

		void ITemplatingModelWriter.LockTemplateTable()
		{
			Lock<ITemplate>(TableLockLevel.Default);
		}

		void ITemplatingModelWriter.LockTemplateTable(TableLockLevel lockLevel)
		{
			Lock<ITemplate>(lockLevel);
		}

		#endregion

		#region ITemplateContent members

		/// <summary>
		/// Template content exposes only reads, Create and Update in this region; content is not
		/// deleted, merged, flushed or locked through this class.
		/// </summary>
		IQueryable<ITemplateContent> ITemplatingModelReaderBase.TemplateContents
		{
			get
			{
				return Linq<ITemplateContent>();
			}
		}

		NHibernate.ICriteria ITemplatingModelReaderBase.TemplateContentCriteriaQuery()
		{
			return Criteria<ITemplateContent>();
		}

		IReadOnlyList<ITemplateContent> ITemplatingModelReaderBase.ListTemplateContents()
		{
			return List<ITemplateContent>();
		}

		bool ITemplatingModelReaderBase.AnyTemplateContents()
		{
			return Any<ITemplateContent>();
		}

		long ITemplatingModelReaderBase.CountTemplateContents()
		{
			return Count<ITemplateContent>();
		}

		ITemplateContent ITemplatingModelReaderBase.SingleTemplateContent()
		{
			return Single<ITemplateContent>();
		}

		ITemplateContent ITemplatingModelReaderBase.SingleTemplateContent(Guid id)
		{
			return Single<ITemplateContent>(id);
		}

		ITemplateContent ITemplatingModelReaderBase.SingleOrDefaultTemplateContent(Guid id)
		{
			return SingleOrDefault<ITemplateContent>(id);
		}

		ITemplateContent ITemplatingModelReaderBase.NewTemplateContent()
		{
			return New<ITemplateContent>();
		}

		ITemplateContent ITemplatingModelReader.TemplateContentProxy(Guid id)
		{
			return GetProxy<ITemplateContent>(id);
		}

		/// <summary>
		/// Create and Update here queue the change without flushing, so a content row written here
		/// reaches the database with the next flush or commit of this unit of work.
		/// </summary>
		void ITemplatingModelWriterBase.Create(ITemplateContent entity)
		{
			Create(entity);
		}

		void ITemplatingModelWriterBase.Update(ITemplateContent entity)
		{
			Update(entity);
		}

		#endregion
	}
}
