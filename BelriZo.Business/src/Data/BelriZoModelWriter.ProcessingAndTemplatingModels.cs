/*
 * Exposes this writer's generic persistence helpers through the processing and templating model
 * interfaces, with one region per entity type. Every member is an explicit interface
 * implementation. Each body forwards to one generic helper, such as Linq, Criteria, List, Single,
 * New, GetProxy, Create, Update, Delete, Merge or Lock, with the region's entity interface as the
 * type argument. Reader members return queryables, NHibernate criteria, lists, flags, counts or
 * single instances, and writer members pass an entity or an id straight through. Nothing here
 * holds state or checks arguments, so null entities, unknown ids and empty tables behave however
 * the helpers make them behave.
 */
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
		/// This region serves task action configurations through the processing interfaces, and the
		/// later regions repeat the same forwarding pattern for other entity types. Because these
		/// members are explicit implementations, they are reachable only through an
		/// IProcessingModelReaderBase, IProcessingModelReader, IProcessingModelWriterBase or
		/// IProcessingModelWriter reference, not through a BelriZoModelWriter variable.
		/// </summary>
		global::Pleasant.Processing.Database.ITaskActionConfiguration IProcessingModelReaderBase.SingleOrDefaultTaskActionConfiguration(Guid id)
		{
			// The helper's result is returned unchanged, so what happens for an id with no row is
			// decided inside SingleOrDefault, not here.
			return SingleOrDefault<ITaskActionConfiguration>(id);
		}

		global::Pleasant.Processing.Database.ITaskActionConfiguration IProcessingModelReaderBase.NewTaskActionConfiguration()
		{
			// The instance comes from the generic New helper rather than a constructor, so the
			// concrete class behind the interface is chosen there.
			return New<ITaskActionConfiguration>();
		}

		/// <summary>
		/// GetProxy belongs to IProcessingModelReader rather than the Base reader interface, so
		/// callers holding only the Base interface cannot reach it.
		/// </summary>
		global::Pleasant.Processing.Database.ITaskActionConfiguration IProcessingModelReader.TaskActionConfigurationProxy(Guid id)
		{
			return GetProxy<ITaskActionConfiguration>(id);
		}

		/// <summary>
		/// Explicit interface members are not found by simple-name lookup. The call Create(entity)
		/// therefore binds to a class-level Create, such as one on TypedWriter, and not back to
		/// this method, so there is no recursion.
		/// </summary>
		void IProcessingModelWriterBase.Create(global::Pleasant.Processing.Database.ITaskActionConfiguration entity)
		{
			Create(entity);
		}

		/// <summary>
		/// Update is forwarded with the entity as given, with no check that it already exists.
		/// </summary>
		void IProcessingModelWriterBase.Update(global::Pleasant.Processing.Database.ITaskActionConfiguration entity)
		{
			Update(entity);
		}

		/// <summary>
		/// Delete takes the entity instance, while the next member deletes by id alone.
		/// </summary>
		void IProcessingModelWriterBase.Delete(global::Pleasant.Processing.Database.ITaskActionConfiguration entity)
		{
			Delete(entity);
		}

		/// <summary>
		/// The type argument alone picks the entity type. For example,
		/// DeleteTaskActionConfigurationById(g) becomes
		/// DeleteById&lt;ITaskActionConfiguration&gt;(g), so the argument must match the region
		/// when this pattern is copied.
		/// </summary>
		void IProcessingModelWriterBase.DeleteTaskActionConfigurationById(Guid id)
		{
			DeleteById<ITaskActionConfiguration>(id);
		}

		/// <summary>
		/// This overload lets the caller choose the id and belongs to the full writer interface,
		/// unlike the one-argument Create on the Base interface.
		/// </summary>
		void IProcessingModelWriter.Create(global::Pleasant.Processing.Database.ITaskActionConfiguration entity, Guid id)
		{
			Create(entity, id);
		}

		/// <summary>
		/// Each AndFlush member forwards to the helper of the same name. Any difference from the
		/// plain Create, Update, Delete or Merge lives in those helpers.
		/// </summary>
		void IProcessingModelWriter.CreateAndFlush(global::Pleasant.Processing.Database.ITaskActionConfiguration entity)
		{
			CreateAndFlush(entity);
		}

		/// <summary>
		/// This combines the caller-chosen id of the two-argument Create with the AndFlush helper.
		/// </summary>
		void IProcessingModelWriter.CreateAndFlush(global::Pleasant.Processing.Database.ITaskActionConfiguration entity, Guid id)
		{
			CreateAndFlush(entity, id);
		}

		void IProcessingModelWriter.UpdateAndFlush(global::Pleasant.Processing.Database.ITaskActionConfiguration entity)
		{
			UpdateAndFlush(entity);
		}

		/// <summary>
		/// Save is forwarded to its own helper, separate from Create and Update; this member adds
		/// no logic of its own.
		/// </summary>
		void IProcessingModelWriter.Save(global::Pleasant.Processing.Database.ITaskActionConfiguration entity)
		{
			Save(entity);
		}

		void IProcessingModelWriter.SaveAndFlush(global::Pleasant.Processing.Database.ITaskActionConfiguration entity)
		{
			SaveAndFlush(entity);
		}

		/// <summary>
		/// The value returned is whatever Merge returns, not the argument, so callers should use
		/// the returned instance.
		/// </summary>
		global::Pleasant.Processing.Database.ITaskActionConfiguration IProcessingModelWriter.Merge(global::Pleasant.Processing.Database.ITaskActionConfiguration entity)
		{
			return Merge(entity);
		}

		/// <summary>
		/// This behaves like Merge above, but forwards to the MergeAndFlush helper and likewise
		/// returns its result.
		/// </summary>
		global::Pleasant.Processing.Database.ITaskActionConfiguration IProcessingModelWriter.MergeAndFlush(global::Pleasant.Processing.Database.ITaskActionConfiguration entity)
		{
			return MergeAndFlush(entity);
		}

		void IProcessingModelWriter.DeleteAndFlush(global::Pleasant.Processing.Database.ITaskActionConfiguration entity)
		{
			DeleteAndFlush(entity);
		}

		/// <summary>
		/// DeleteByIdAndFlush is the id-only form, matching DeleteTaskActionConfigurationById but
		/// using the AndFlush helper.
		/// </summary>
		void IProcessingModelWriter.DeleteTaskActionConfigurationByIdAndFlush(Guid id)
		{
			DeleteByIdAndFlush<ITaskActionConfiguration>(id);
		}

		/// <summary>
		/// The parameterless overload is exactly the next overload called with
		/// TableLockLevel.Default. LockTaskActionConfigurationTable() and
		/// LockTaskActionConfigurationTable(TableLockLevel.Default) therefore do the same thing.
		/// </summary>
		void IProcessingModelWriter.LockTaskActionConfigurationTable()
		{
			Lock<ITaskActionConfiguration>(TableLockLevel.Default);
		}

		/// <summary>
		/// The lock level is passed through unvalidated, and any level the enum holds is accepted
		/// here.
		/// </summary>
		void IProcessingModelWriter.LockTaskActionConfigurationTable(TableLockLevel lockLevel)
		{
			Lock<ITaskActionConfiguration>(lockLevel);
		}

		#endregion

		#region ITaskConfiguration members

		/// <summary>
		/// This region serves task configurations with the full set of reader members, starting
		/// with a queryable. The getter calls Linq on every read and keeps no cached query in this
		/// class.
		/// </summary>
		IQueryable<global::Pleasant.Processing.Database.ITaskConfiguration> IProcessingModelReaderBase.TaskConfigurations
		{
			get
			{
				return Linq<ITaskConfiguration>();
			}
		}

		/// <summary>
		/// The ICriteria returned is NHibernate's criteria query for this entity, and callers add
		/// restrictions to it and run it themselves.
		/// </summary>
		NHibernate.ICriteria IProcessingModelReaderBase.TaskConfigurationCriteriaQuery()
		{
			return Criteria<ITaskConfiguration>();
		}

		/// <summary>
		/// The list comes straight from the List helper and is exposed as IReadOnlyList, so callers
		/// cannot add to it through this interface.
		/// </summary>
		IReadOnlyList<global::Pleasant.Processing.Database.ITaskConfiguration> IProcessingModelReaderBase.ListTaskConfigurations()
		{
			return List<ITaskConfiguration>();
		}

		/// <summary>
		/// This returns a bool from Any, which lets callers test for rows without listing them.
		/// </summary>
		bool IProcessingModelReaderBase.AnyTaskConfigurations()
		{
			return Any<ITaskConfiguration>();
		}

		/// <summary>
		/// The count is a long, matching the helper's return type.
		/// </summary>
		long IProcessingModelReaderBase.CountTaskConfigurations()
		{
			return Count<ITaskConfiguration>();
		}

		/// <summary>
		/// This overload takes no id, so which single row it yields, and what happens with zero or
		/// several rows, is left to the Single helper.
		/// </summary>
		global::Pleasant.Processing.Database.ITaskConfiguration IProcessingModelReaderBase.SingleTaskConfiguration()
		{
			return Single<ITaskConfiguration>();
		}

		/// <summary>
		/// This takes an id, unlike the overload above, while still using Single rather than
		/// SingleOrDefault.
		/// </summary>
		global::Pleasant.Processing.Database.ITaskConfiguration IProcessingModelReaderBase.SingleTaskConfiguration(Guid id)
		{
			return Single<ITaskConfiguration>(id);
		}

		global::Pleasant.Processing.Database.ITaskConfiguration IProcessingModelReaderBase.SingleOrDefaultTaskConfiguration(Guid id)
		{
			return SingleOrDefault<ITaskConfiguration>(id);
		}

		global::Pleasant.Processing.Database.ITaskConfiguration IProcessingModelReaderBase.NewTaskConfiguration()
		{
			return New<ITaskConfiguration>();
		}

		global::Pleasant.Processing.Database.ITaskConfiguration IProcessingModelReader.TaskConfigurationProxy(Guid id)
		{
			return GetProxy<ITaskConfiguration>(id);
		}

		/// <summary>
		/// This starts the writer half for task configurations. Each member forwards exactly like
		/// its task action configuration counterpart, only with ITaskConfiguration as the type
		/// argument.
		/// </summary>
		void IProcessingModelWriterBase.Create(global::Pleasant.Processing.Database.ITaskConfiguration entity)
		{
			Create(entity);
		}

		void IProcessingModelWriterBase.Update(global::Pleasant.Processing.Database.ITaskConfiguration entity)
		{
			Update(entity);
		}

		void IProcessingModelWriterBase.Delete(global::Pleasant.Processing.Database.ITaskConfiguration entity)
		{
			Delete(entity);
		}

		void IProcessingModelWriterBase.DeleteTaskConfigurationById(Guid id)
		{
			DeleteById<ITaskConfiguration>(id);
		}

		void IProcessingModelWriter.Create(global::Pleasant.Processing.Database.ITaskConfiguration entity, Guid id)
		{
			Create(entity, id);
		}

		void IProcessingModelWriter.CreateAndFlush(global::Pleasant.Processing.Database.ITaskConfiguration entity)
		{
			CreateAndFlush(entity);
		}

		void IProcessingModelWriter.CreateAndFlush(global::Pleasant.Processing.Database.ITaskConfiguration entity, Guid id)
		{
			CreateAndFlush(entity, id);
		}

		void IProcessingModelWriter.UpdateAndFlush(global::Pleasant.Processing.Database.ITaskConfiguration entity)
		{
			UpdateAndFlush(entity);
		}

		void IProcessingModelWriter.Save(global::Pleasant.Processing.Database.ITaskConfiguration entity)
		{
			Save(entity);
		}

		void IProcessingModelWriter.SaveAndFlush(global::Pleasant.Processing.Database.ITaskConfiguration entity)
		{
			SaveAndFlush(entity);
		}

		/// <summary>
		/// Merge hands back the helper's result rather than the argument, as in the other regions.
		/// </summary>
		global::Pleasant.Processing.Database.ITaskConfiguration IProcessingModelWriter.Merge(global::Pleasant.Processing.Database.ITaskConfiguration entity)
		{
			return Merge(entity);
		}

		global::Pleasant.Processing.Database.ITaskConfiguration IProcessingModelWriter.MergeAndFlush(global::Pleasant.Processing.Database.ITaskConfiguration entity)
		{
			return MergeAndFlush(entity);
		}

		void IProcessingModelWriter.DeleteAndFlush(global::Pleasant.Processing.Database.ITaskConfiguration entity)
		{
			DeleteAndFlush(entity);
		}

		void IProcessingModelWriter.DeleteTaskConfigurationByIdAndFlush(Guid id)
		{
			DeleteByIdAndFlush<ITaskConfiguration>(id);
		}

		/// <summary>
		/// The default-level table lock is the same as the next overload called with
		/// TableLockLevel.Default.
		/// </summary>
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
		/// This region serves task execution locks and follows the same reader-then-writer sequence
		/// as the task configuration region.
		/// </summary>
		IQueryable<global::Pleasant.Processing.Database.ITaskExecutionLock> IProcessingModelReaderBase.TaskExecutionLocks
		{
			get
			{
				return Linq<ITaskExecutionLock>();
			}
		}

		/// <summary>
		/// This returns an NHibernate criteria for ITaskExecutionLock for callers to refine.
		/// </summary>
		NHibernate.ICriteria IProcessingModelReaderBase.TaskExecutionLockCriteriaQuery()
		{
			return Criteria<ITaskExecutionLock>();
		}

		IReadOnlyList<global::Pleasant.Processing.Database.ITaskExecutionLock> IProcessingModelReaderBase.ListTaskExecutionLocks()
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

		/// <summary>
		/// This has no id argument, so its behaviour on empty or multi-row tables depends on the
		/// Single helper.
		/// </summary>
		global::Pleasant.Processing.Database.ITaskExecutionLock IProcessingModelReaderBase.SingleTaskExecutionLock()
		{
			return Single<ITaskExecutionLock>();
		}

		global::Pleasant.Processing.Database.ITaskExecutionLock IProcessingModelReaderBase.SingleTaskExecutionLock(Guid id)
		{
			return Single<ITaskExecutionLock>(id);
		}

		/// <summary>
		/// When a row is absent, the outcome is decided by SingleOrDefault, not by this forwarding
		/// member.
		/// </summary>
		global::Pleasant.Processing.Database.ITaskExecutionLock IProcessingModelReaderBase.SingleOrDefaultTaskExecutionLock(Guid id)
		{
			return SingleOrDefault<ITaskExecutionLock>(id);
		}

		global::Pleasant.Processing.Database.ITaskExecutionLock IProcessingModelReaderBase.NewTaskExecutionLock()
		{
			return New<ITaskExecutionLock>();
		}

		global::Pleasant.Processing.Database.ITaskExecutionLock IProcessingModelReader.TaskExecutionLockProxy(Guid id)
		{
			return GetProxy<ITaskExecutionLock>(id);
		}

		/// <summary>
		/// These writer members add, change or remove ITaskExecutionLock rows as entities. That is
		/// separate from the table locks taken further down.
		/// </summary>
		void IProcessingModelWriterBase.Create(global::Pleasant.Processing.Database.ITaskExecutionLock entity)
		{
			Create(entity);
		}

		void IProcessingModelWriterBase.Update(global::Pleasant.Processing.Database.ITaskExecutionLock entity)
		{
			Update(entity);
		}

		void IProcessingModelWriterBase.Delete(global::Pleasant.Processing.Database.ITaskExecutionLock entity)
		{
			Delete(entity);
		}

		void IProcessingModelWriterBase.DeleteTaskExecutionLockById(Guid id)
		{
			DeleteById<ITaskExecutionLock>(id);
		}

		void IProcessingModelWriter.Create(global::Pleasant.Processing.Database.ITaskExecutionLock entity, Guid id)
		{
			Create(entity, id);
		}

		void IProcessingModelWriter.CreateAndFlush(global::Pleasant.Processing.Database.ITaskExecutionLock entity)
		{
			CreateAndFlush(entity);
		}

		void IProcessingModelWriter.CreateAndFlush(global::Pleasant.Processing.Database.ITaskExecutionLock entity, Guid id)
		{
			CreateAndFlush(entity, id);
		}

		void IProcessingModelWriter.UpdateAndFlush(global::Pleasant.Processing.Database.ITaskExecutionLock entity)
		{
			UpdateAndFlush(entity);
		}

		void IProcessingModelWriter.Save(global::Pleasant.Processing.Database.ITaskExecutionLock entity)
		{
			Save(entity);
		}

		void IProcessingModelWriter.SaveAndFlush(global::Pleasant.Processing.Database.ITaskExecutionLock entity)
		{
			SaveAndFlush(entity);
		}

		/// <summary>
		/// The caller receives Merge's return value rather than its own argument.
		/// </summary>
		global::Pleasant.Processing.Database.ITaskExecutionLock IProcessingModelWriter.Merge(global::Pleasant.Processing.Database.ITaskExecutionLock entity)
		{
			return Merge(entity);
		}

		global::Pleasant.Processing.Database.ITaskExecutionLock IProcessingModelWriter.MergeAndFlush(global::Pleasant.Processing.Database.ITaskExecutionLock entity)
		{
			return MergeAndFlush(entity);
		}

		void IProcessingModelWriter.DeleteAndFlush(global::Pleasant.Processing.Database.ITaskExecutionLock entity)
		{
			DeleteAndFlush(entity);
		}

		void IProcessingModelWriter.DeleteTaskExecutionLockByIdAndFlush(Guid id)
		{
			DeleteByIdAndFlush<ITaskExecutionLock>(id);
		}

		/// <summary>
		/// This is a table lock taken with Lock&lt;ITaskExecutionLock&gt; at the default level, not
		/// an ITaskExecutionLock entity being created.
		/// </summary>
		void IProcessingModelWriter.LockTaskExecutionLockTable()
		{
			Lock<ITaskExecutionLock>(TableLockLevel.Default);
		}

		/// <summary>
		/// The caller picks the level here, while the overload above always uses
		/// TableLockLevel.Default.
		/// </summary>
		void IProcessingModelWriter.LockTaskExecutionLockTable(TableLockLevel lockLevel)
		{
			Lock<ITaskExecutionLock>(lockLevel);
		}

		#endregion

		#region ITaskExecutionLog members

		/// <summary>
		/// This region serves task execution logs with the same member sequence, and the getter
		/// calls Linq on every read.
		/// </summary>
		IQueryable<global::Pleasant.Processing.Database.ITaskExecutionLog> IProcessingModelReaderBase.TaskExecutionLogs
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

		/// <summary>
		/// The log list is returned as the helper built it, with no paging or ordering added here.
		/// </summary>
		IReadOnlyList<global::Pleasant.Processing.Database.ITaskExecutionLog> IProcessingModelReaderBase.ListTaskExecutionLogs()
		{
			return List<ITaskExecutionLog>();
		}

		bool IProcessingModelReaderBase.AnyTaskExecutionLogs()
		{
			return Any<ITaskExecutionLog>();
		}

		long IProcessingModelReaderBase.CountTaskExecutionLogs()
		{
			// The count is a long, the same helper result as in the other regions.
			return Count<ITaskExecutionLog>();
		}

		global::Pleasant.Processing.Database.ITaskExecutionLog IProcessingModelReaderBase.SingleTaskExecutionLog()
		{
			return Single<ITaskExecutionLog>();
		}

		global::Pleasant.Processing.Database.ITaskExecutionLog IProcessingModelReaderBase.SingleTaskExecutionLog(Guid id)
		{
			return Single<ITaskExecutionLog>(id);
		}

		global::Pleasant.Processing.Database.ITaskExecutionLog IProcessingModelReaderBase.SingleOrDefaultTaskExecutionLog(Guid id)
		{
			// Whether an unknown id gives an empty result or an error depends on SingleOrDefault.
			return SingleOrDefault<ITaskExecutionLog>(id);
		}

		global::Pleasant.Processing.Database.ITaskExecutionLog IProcessingModelReaderBase.NewTaskExecutionLog()
		{
			return New<ITaskExecutionLog>();
		}

		global::Pleasant.Processing.Database.ITaskExecutionLog IProcessingModelReader.TaskExecutionLogProxy(Guid id)
		{
			return GetProxy<ITaskExecutionLog>(id);
		}

		/// <summary>
		/// These writer members forward ITaskExecutionLog entities without any check, like the
		/// other regions.
		/// </summary>
		void IProcessingModelWriterBase.Create(global::Pleasant.Processing.Database.ITaskExecutionLog entity)
		{
			Create(entity);
		}

		void IProcessingModelWriterBase.Update(global::Pleasant.Processing.Database.ITaskExecutionLog entity)
		{
			Update(entity);
		}

		void IProcessingModelWriterBase.Delete(global::Pleasant.Processing.Database.ITaskExecutionLog entity)
		{
			Delete(entity);
		}

		void IProcessingModelWriterBase.DeleteTaskExecutionLogById(Guid id)
		{
			DeleteById<ITaskExecutionLog>(id);
		}

		void IProcessingModelWriter.Create(global::Pleasant.Processing.Database.ITaskExecutionLog entity, Guid id)
		{
			Create(entity, id);
		}

		void IProcessingModelWriter.CreateAndFlush(global::Pleasant.Processing.Database.ITaskExecutionLog entity)
		{
			CreateAndFlush(entity);
		}

		void IProcessingModelWriter.CreateAndFlush(global::Pleasant.Processing.Database.ITaskExecutionLog entity, Guid id)
		{
			CreateAndFlush(entity, id);
		}

		void IProcessingModelWriter.UpdateAndFlush(global::Pleasant.Processing.Database.ITaskExecutionLog entity)
		{
			UpdateAndFlush(entity);
		}

		void IProcessingModelWriter.Save(global::Pleasant.Processing.Database.ITaskExecutionLog entity)
		{
			Save(entity);
		}

		void IProcessingModelWriter.SaveAndFlush(global::Pleasant.Processing.Database.ITaskExecutionLog entity)
		{
			SaveAndFlush(entity);
		}

		global::Pleasant.Processing.Database.ITaskExecutionLog IProcessingModelWriter.Merge(global::Pleasant.Processing.Database.ITaskExecutionLog entity)
		{
			// This returns the merged instance from the helper, which callers should use in place
			// of their argument.
			return Merge(entity);
		}

		global::Pleasant.Processing.Database.ITaskExecutionLog IProcessingModelWriter.MergeAndFlush(global::Pleasant.Processing.Database.ITaskExecutionLog entity)
		{
			return MergeAndFlush(entity);
		}

		void IProcessingModelWriter.DeleteAndFlush(global::Pleasant.Processing.Database.ITaskExecutionLog entity)
		{
			DeleteAndFlush(entity);
		}

		void IProcessingModelWriter.DeleteTaskExecutionLogByIdAndFlush(Guid id)
		{
			DeleteByIdAndFlush<ITaskExecutionLog>(id);
		}

		/// <summary>
		/// This is a default-level table lock on the log entity, equivalent to the next overload
		/// called with TableLockLevel.Default.
		/// </summary>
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
		/// From here on the members implement the templating interfaces,
		/// ITemplatingModelReaderBase, ITemplatingModelReader, ITemplatingModelWriterBase and
		/// ITemplatingModelWriter. They still forward to the same generic helpers, now with
		/// ITemplate as the type argument.
		/// </summary>
		IQueryable<global::Pleasant.Templating.ITemplate> ITemplatingModelReaderBase.Templates
		{
			get
			{
				return Linq<ITemplate>();
			}
		}

		/// <summary>
		/// This returns an NHibernate criteria for templates that callers refine and execute.
		/// </summary>
		NHibernate.ICriteria ITemplatingModelReaderBase.TemplateCriteriaQuery()
		{
			return Criteria<ITemplate>();
		}

		IReadOnlyList<global::Pleasant.Templating.ITemplate> ITemplatingModelReaderBase.ListTemplates()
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

		/// <summary>
		/// With no id given, the single template returned is whatever the Single helper selects.
		/// </summary>
		global::Pleasant.Templating.ITemplate ITemplatingModelReaderBase.SingleTemplate()
		{
			return Single<ITemplate>();
		}

		global::Pleasant.Templating.ITemplate ITemplatingModelReaderBase.SingleTemplate(Guid id)
		{
			return Single<ITemplate>(id);
		}

		global::Pleasant.Templating.ITemplate ITemplatingModelReaderBase.SingleOrDefaultTemplate(Guid id)
		{
			return SingleOrDefault<ITemplate>(id);
		}

		/// <summary>
		/// This creates a template instance through New rather than a constructor.
		/// </summary>
		global::Pleasant.Templating.ITemplate ITemplatingModelReaderBase.NewTemplate()
		{
			return New<ITemplate>();
		}

		/// <summary>
		/// The proxy call is on ITemplatingModelReader, not its Base interface.
		/// </summary>
		global::Pleasant.Templating.ITemplate ITemplatingModelReader.TemplateProxy(Guid id)
		{
			return GetProxy<ITemplate>(id);
		}

		/// <summary>
		/// Simple-name lookup skips explicit implementations, so this resolves to the class-level
		/// Create and not to itself.
		/// </summary>
		void ITemplatingModelWriterBase.Create(global::Pleasant.Templating.ITemplate entity)
		{
			Create(entity);
		}

		void ITemplatingModelWriterBase.Update(global::Pleasant.Templating.ITemplate entity)
		{
			Update(entity);
		}

		void ITemplatingModelWriterBase.Delete(global::Pleasant.Templating.ITemplate entity)
		{
			Delete(entity);
		}

		void ITemplatingModelWriterBase.DeleteTemplateById(Guid id)
		{
			DeleteById<ITemplate>(id);
		}

		/// <summary>
		/// The caller supplies the template's id, which distinguishes this overload from the
		/// one-argument Create.
		/// </summary>
		void ITemplatingModelWriter.Create(global::Pleasant.Templating.ITemplate entity, Guid id)
		{
			Create(entity, id);
		}

		void ITemplatingModelWriter.CreateAndFlush(global::Pleasant.Templating.ITemplate entity)
		{
			CreateAndFlush(entity);
		}

		void ITemplatingModelWriter.CreateAndFlush(global::Pleasant.Templating.ITemplate entity, Guid id)
		{
			CreateAndFlush(entity, id);
		}

		void ITemplatingModelWriter.UpdateAndFlush(global::Pleasant.Templating.ITemplate entity)
		{
			UpdateAndFlush(entity);
		}

		void ITemplatingModelWriter.Save(global::Pleasant.Templating.ITemplate entity)
		{
			Save(entity);
		}

		void ITemplatingModelWriter.SaveAndFlush(global::Pleasant.Templating.ITemplate entity)
		{
			SaveAndFlush(entity);
		}

		/// <summary>
		/// Callers should keep the instance Merge returns.
		/// </summary>
		global::Pleasant.Templating.ITemplate ITemplatingModelWriter.Merge(global::Pleasant.Templating.ITemplate entity)
		{
			return Merge(entity);
		}

		global::Pleasant.Templating.ITemplate ITemplatingModelWriter.MergeAndFlush(global::Pleasant.Templating.ITemplate entity)
		{
			return MergeAndFlush(entity);
		}

		void ITemplatingModelWriter.DeleteAndFlush(global::Pleasant.Templating.ITemplate entity)
		{
			DeleteAndFlush(entity);
		}

		void ITemplatingModelWriter.DeleteTemplateByIdAndFlush(Guid id)
		{
			DeleteByIdAndFlush<ITemplate>(id);
		}

		/// <summary>
		/// The parameterless overload locks the template table at TableLockLevel.Default.
		/// </summary>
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
		/// This region serves template contents through the templating interfaces. Its getter calls
		/// Linq on every read, like the other queryable properties.
		/// </summary>
		IQueryable<global::Pleasant.Templating.ITemplateContent> ITemplatingModelReaderBase.TemplateContents
		{
			get
			{
				return Linq<ITemplateContent>();
			}
		}

		/// <summary>
		/// This returns an NHibernate criteria for ITemplateContent.
		/// </summary>
		NHibernate.ICriteria ITemplatingModelReaderBase.TemplateContentCriteriaQuery()
		{
			return Criteria<ITemplateContent>();
		}

		IReadOnlyList<global::Pleasant.Templating.ITemplateContent> ITemplatingModelReaderBase.ListTemplateContents()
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

		/// <summary>
		/// Which single row this returns when no id is given, and how it handles several rows, is
		/// left to the helper.
		/// </summary>
		global::Pleasant.Templating.ITemplateContent ITemplatingModelReaderBase.SingleTemplateContent()
		{
			return Single<ITemplateContent>();
		}

		global::Pleasant.Templating.ITemplateContent ITemplatingModelReaderBase.SingleTemplateContent(Guid id)
		{
			return Single<ITemplateContent>(id);
		}

		/// <summary>
		/// The case where no row matches is decided inside SingleOrDefault.
		/// </summary>
		global::Pleasant.Templating.ITemplateContent ITemplatingModelReaderBase.SingleOrDefaultTemplateContent(Guid id)
		{
			return SingleOrDefault<ITemplateContent>(id);
		}

		global::Pleasant.Templating.ITemplateContent ITemplatingModelReaderBase.NewTemplateContent()
		{
			return New<ITemplateContent>();
		}

		/// <summary>
		/// This proxy member is on ITemplatingModelReader only, not on the Base reader interface.
		/// </summary>
		global::Pleasant.Templating.ITemplateContent ITemplatingModelReader.TemplateContentProxy(Guid id)
		{
			return GetProxy<ITemplateContent>(id);
		}

		/// <summary>
		/// The entity is forwarded to the class-level Create without checks, like every other
		/// Create in this class.
		/// </summary>
		void ITemplatingModelWriterBase.Create(global::Pleasant.Templating.ITemplateContent entity)
		{
			Create(entity);
		}

		/// <summary>
		/// Update forwards the template content as given, the last member of this region.
		/// </summary>
		void ITemplatingModelWriterBase.Update(global::Pleasant.Templating.ITemplateContent entity)
		{
			Update(entity);
		}

		#endregion
	}
}
