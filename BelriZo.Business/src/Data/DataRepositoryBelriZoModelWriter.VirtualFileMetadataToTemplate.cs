/*
 * Exposes the model writer's repository operations for five entity kinds (virtual file metadata,
 * task action configurations, task configurations, task execution locks and templates) through
 * explicit interface members, each forwarding straight to the shared _repo field. Read members are
 * split between IBelriZoModelReaderBase, which holds queries, lists, counts, lookups and new
 * instances, and IBelriZoModelReader, which holds proxies. Write members are split between
 * IBelriZoModelWriterBase (create, update, delete, delete by id) and IBelriZoModelWriter (create
 * with id, flush variants, save, merge, table locks). Because every member is an explicit
 * implementation, callers reach them only through those interface types, never through a
 * DataRepositoryBelriZoModelWriter variable.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MelveTec;
using MelveTec.Typed;
using BeltaTor.Model;
using Pleasant.Processing.Database;

namespace BelriZo.Business.Data
{
	internal sealed partial class DataRepositoryBelriZoModelWriter : IBelriZoModelWriter
	{
		// Reading Operations
		IVirtualFileMetadata IBelriZoModelReaderBase.SingleVirtualFileMetadata()
		{
			// The parameterless Single takes no filter, so which row comes back, or what happens
			// when the table holds zero or several rows, is left entirely to _repo.Single.
			return _repo.Single<IVirtualFileMetadata>();
		}
		IVirtualFileMetadata IBelriZoModelReaderBase.SingleVirtualFileMetadata(Guid id)
		{
			// A missing id does not yield null: if SingleOrDefault returns null for an unknown
			// Guid, the caller silently gets a fresh instance from New instead, so a null check
			// cannot tell "not found" apart from "found".
			return _repo.SingleOrDefault<IVirtualFileMetadata>(id) ?? _repo.New<IVirtualFileMetadata>();
		}
		IVirtualFileMetadata IBelriZoModelReaderBase.SingleOrDefaultVirtualFileMetadata(Guid id)
		{
			// Unlike the overload above, this passes SingleOrDefault's result through unchanged,
			// so an unknown id comes back as null and callers must check for it.
			return _repo.SingleOrDefault<IVirtualFileMetadata>(id);
		}
		IVirtualFileMetadata IBelriZoModelReaderBase.NewVirtualFileMetadata()
		{
			// Returns whatever _repo.New builds; nothing here stores it, so it only reaches the
			// repository through a later Create, Save or similar call.
			return _repo.New<IVirtualFileMetadata>();
		}
		IVirtualFileMetadata IBelriZoModelReader.VirtualFileMetadataProxy(Guid id)
		{
			// Goes through GetProxy instead of SingleOrDefault, and no null check or New fallback
			// is applied to what GetProxy returns.
			return _repo.GetProxy<IVirtualFileMetadata>(id);
		}
		
		// Writing Operations
		void IBelriZoModelWriterBase.Create(global::Pleasant.VirtualFileSystem.IVirtualFileMetadata entity)
		{
			// Create, Update and Delete here take the type by its full global path; each hands the
			// entity straight to the same-named _repo method with no extra step and no Flush call.
			_repo.Create(entity);
		}
		void IBelriZoModelWriterBase.Update(global::Pleasant.VirtualFileSystem.IVirtualFileMetadata entity)
		{
			_repo.Update(entity);
		}
		void IBelriZoModelWriterBase.Delete(global::Pleasant.VirtualFileSystem.IVirtualFileMetadata entity)
		{
			_repo.Delete(entity);
		}
		void IBelriZoModelWriterBase.DeleteVirtualFileMetadataById(Guid id)
		{
			// The lookup uses Single rather than SingleOrDefault, so an unknown id is handled
			// however _repo.Single reacts, instead of falling back to a new blank entity that
			// would then be passed to Delete.
			IVirtualFileMetadata item = _repo.Single<IVirtualFileMetadata>(id);
			// Deletes the loaded instance, not the bare id, so the entity must first be fetched by
			// the line above.
			_repo.Delete(item);
		}
		void IBelriZoModelWriter.Create(IVirtualFileMetadata entity, Guid id)
		{
			// This overload passes the caller's Guid along with the entity, unlike the base
			// Create, which lets _repo decide the identifier.
			_repo.Create(entity, id);
		}
		void IBelriZoModelWriter.CreateAndFlush(IVirtualFileMetadata entity)
		{
			// The AndFlush variants call a single combined _repo method; they never call
			// _repo.Flush themselves.
			_repo.CreateAndFlush(entity);
		}
		void IBelriZoModelWriter.CreateAndFlush(IVirtualFileMetadata entity, Guid id)
		{
			_repo.CreateAndFlush(entity, id);
		}
		void IBelriZoModelWriter.UpdateAndFlush(IVirtualFileMetadata entity)
		{
			_repo.UpdateAndFlush(entity);
		}
		void IBelriZoModelWriter.Save(IVirtualFileMetadata entity)
		{
			_repo.Save(entity);
		}
		void IBelriZoModelWriter.SaveAndFlush(IVirtualFileMetadata entity)
		{
			_repo.SaveAndFlush(entity);
		}
		IVirtualFileMetadata IBelriZoModelWriter.Merge(IVirtualFileMetadata entity)
		{
			// Hands back _repo.Merge's result rather than the argument itself, so callers that
			// need the merged entity must use the return value.
			return _repo.Merge(entity);
		}
		IVirtualFileMetadata IBelriZoModelWriter.MergeAndFlush(IVirtualFileMetadata entity)
		{
			return _repo.MergeAndFlush(entity);
		}
		void IBelriZoModelWriter.DeleteAndFlush(IVirtualFileMetadata entity)
		{
			_repo.DeleteAndFlush(entity);
		}
		void IBelriZoModelWriter.DeleteVirtualFileMetadataByIdAndFlush(Guid id)
		{
			// Same lookup as DeleteVirtualFileMetadataById, but here followed by an explicit
			// flush.
			IVirtualFileMetadata item = _repo.Single<IVirtualFileMetadata>(id);
			_repo.Delete(item);
			// Flush runs only after Delete returns; if the lookup or the delete throws, Flush is
			// never reached.
			_repo.Flush();
		}
		void IBelriZoModelWriter.LockVirtualFileMetadataTable()
		{
			// The parameterless overload leaves the lock level to _repo; the overload below lets
			// the caller choose a TableLockLevel.
			_repo.Lock<IVirtualFileMetadata>();
		}
		void IBelriZoModelWriter.LockVirtualFileMetadataTable(TableLockLevel lockLevel)
		{
			_repo.Lock<IVirtualFileMetadata>(lockLevel);
		}
		// Reading Operations
		IQueryable<ITaskActionConfiguration> IBelriZoModelReaderBase.TaskActionConfigurations
		{
			// Each read of this property calls _repo.Linq again, so every access yields a new
			// query object rather than a cached one.
			get { return _repo.Linq<ITaskActionConfiguration>(); }
		}
		NHibernate.ICriteria IBelriZoModelReaderBase.TaskActionConfigurationCriteriaQuery()
		{
			// Returns an NHibernate ICriteria, so callers that build queries through this member
			// work with NHibernate types directly.
			return _repo.Criteria<ITaskActionConfiguration>();
		}
		IReadOnlyList<ITaskActionConfiguration> IBelriZoModelReaderBase.ListTaskActionConfigurations()
		{
			// ReadOnlyCollection wraps the list _repo.List returns without copying it, and its
			// constructor throws ArgumentNullException if that list is null.
			return new ReadOnlyCollection<ITaskActionConfiguration>(_repo.List<ITaskActionConfiguration>());
		}
		bool IBelriZoModelReaderBase.AnyTaskActionConfigurations()
		{
			// Any answers with a bool, while the Count member below returns a long, so callers
			// only checking for existence can use this one instead of comparing a count with zero.
			return _repo.Any<ITaskActionConfiguration>();
		}
		long IBelriZoModelReaderBase.CountTaskActionConfigurations()
		{
			return _repo.Count<ITaskActionConfiguration>();
		}
		ITaskActionConfiguration IBelriZoModelReaderBase.SingleTaskActionConfiguration()
		{
			return _repo.Single<ITaskActionConfiguration>();
		}
		ITaskActionConfiguration IBelriZoModelReaderBase.SingleTaskActionConfiguration(Guid id)
		{
			// Same fallback as the metadata lookup: for example, asking for a Guid with no
			// matching row returns New's empty configuration, not null.
			return _repo.SingleOrDefault<ITaskActionConfiguration>(id) ?? _repo.New<ITaskActionConfiguration>();
		}
		ITaskActionConfiguration IBelriZoModelReaderBase.SingleOrDefaultTaskActionConfiguration(Guid id)
		{
			// Returns null on a miss; use this member when absence must be detected.
			return _repo.SingleOrDefault<ITaskActionConfiguration>(id);
		}
		ITaskActionConfiguration IBelriZoModelReaderBase.NewTaskActionConfiguration()
		{
			return _repo.New<ITaskActionConfiguration>();
		}
		ITaskActionConfiguration IBelriZoModelReader.TaskActionConfigurationProxy(Guid id)
		{
			// Proxy lookup goes through IBelriZoModelReader rather than the base reader interface,
			// matching the other entity kinds.
			return _repo.GetProxy<ITaskActionConfiguration>(id);
		}
		
		// Writing Operations
		void IBelriZoModelWriterBase.Create(ITaskActionConfiguration entity)
		{
			_repo.Create(entity);
		}
		void IBelriZoModelWriterBase.Update(ITaskActionConfiguration entity)
		{
			_repo.Update(entity);
		}
		void IBelriZoModelWriterBase.Delete(ITaskActionConfiguration entity)
		{
			_repo.Delete(entity);
		}
		void IBelriZoModelWriterBase.DeleteTaskActionConfigurationById(Guid id)
		{
			// Fetches with Single before deleting, as for the other entity kinds, rather than
			// using the SingleOrDefault-plus-New path.
			ITaskActionConfiguration item = _repo.Single<ITaskActionConfiguration>(id);
			_repo.Delete(item);
		}
		void IBelriZoModelWriter.Create(ITaskActionConfiguration entity, Guid id)
		{
			// The caller-chosen Guid is forwarded unchanged to _repo.Create.
			_repo.Create(entity, id);
		}
		void IBelriZoModelWriter.CreateAndFlush(ITaskActionConfiguration entity)
		{
			_repo.CreateAndFlush(entity);
		}
		void IBelriZoModelWriter.CreateAndFlush(ITaskActionConfiguration entity, Guid id)
		{
			_repo.CreateAndFlush(entity, id);
		}
		void IBelriZoModelWriter.UpdateAndFlush(ITaskActionConfiguration entity)
		{
			_repo.UpdateAndFlush(entity);
		}
		void IBelriZoModelWriter.Save(ITaskActionConfiguration entity)
		{
			// Save and SaveAndFlush are reachable only through IBelriZoModelWriter, not through
			// the base writer interface.
			_repo.Save(entity);
		}
		void IBelriZoModelWriter.SaveAndFlush(ITaskActionConfiguration entity)
		{
			_repo.SaveAndFlush(entity);
		}
		ITaskActionConfiguration IBelriZoModelWriter.Merge(ITaskActionConfiguration entity)
		{
			// The merged instance returned by _repo is passed back to the caller unchanged.
			return _repo.Merge(entity);
		}
		ITaskActionConfiguration IBelriZoModelWriter.MergeAndFlush(ITaskActionConfiguration entity)
		{
			return _repo.MergeAndFlush(entity);
		}
		void IBelriZoModelWriter.DeleteAndFlush(ITaskActionConfiguration entity)
		{
			_repo.DeleteAndFlush(entity);
		}
		void IBelriZoModelWriter.DeleteTaskActionConfigurationByIdAndFlush(Guid id)
		{
			ITaskActionConfiguration item = _repo.Single<ITaskActionConfiguration>(id);
			_repo.Delete(item);
			// Flush is called as a separate step after Delete, unlike DeleteAndFlush, which uses
			// one combined _repo call.
			_repo.Flush();
		}
		void IBelriZoModelWriter.LockTaskActionConfigurationTable()
		{
			_repo.Lock<ITaskActionConfiguration>();
		}
		void IBelriZoModelWriter.LockTaskActionConfigurationTable(TableLockLevel lockLevel)
		{
			// The chosen lockLevel is forwarded as is; no default or check is applied here.
			_repo.Lock<ITaskActionConfiguration>(lockLevel);
		}
		// Reading Operations
		IQueryable<ITaskConfiguration> IBelriZoModelReaderBase.TaskConfigurations
		{
			get { return _repo.Linq<ITaskConfiguration>(); }
		}
		NHibernate.ICriteria IBelriZoModelReaderBase.TaskConfigurationCriteriaQuery()
		{
			return _repo.Criteria<ITaskConfiguration>();
		}
		IReadOnlyList<ITaskConfiguration> IBelriZoModelReaderBase.ListTaskConfigurations()
		{
			// The wrapper stops callers from adding or removing items through this reference, but
			// the entities inside remain the same objects _repo returned.
			return new ReadOnlyCollection<ITaskConfiguration>(_repo.List<ITaskConfiguration>());
		}
		bool IBelriZoModelReaderBase.AnyTaskConfigurations()
		{
			return _repo.Any<ITaskConfiguration>();
		}
		long IBelriZoModelReaderBase.CountTaskConfigurations()
		{
			return _repo.Count<ITaskConfiguration>();
		}
		ITaskConfiguration IBelriZoModelReaderBase.SingleTaskConfiguration()
		{
			return _repo.Single<ITaskConfiguration>();
		}
		ITaskConfiguration IBelriZoModelReaderBase.SingleTaskConfiguration(Guid id)
		{
			// A missing task configuration becomes a new one from New; code that then saves it
			// would store a fresh entity rather than update anything.
			return _repo.SingleOrDefault<ITaskConfiguration>(id) ?? _repo.New<ITaskConfiguration>();
		}
		ITaskConfiguration IBelriZoModelReaderBase.SingleOrDefaultTaskConfiguration(Guid id)
		{
			// Null result on an unknown id, with no fallback.
			return _repo.SingleOrDefault<ITaskConfiguration>(id);
		}
		ITaskConfiguration IBelriZoModelReaderBase.NewTaskConfiguration()
		{
			return _repo.New<ITaskConfiguration>();
		}
		ITaskConfiguration IBelriZoModelReader.TaskConfigurationProxy(Guid id)
		{
			return _repo.GetProxy<ITaskConfiguration>(id);
		}
		
		// Writing Operations
		void IBelriZoModelWriterBase.Create(ITaskConfiguration entity)
		{
			_repo.Create(entity);
		}
		void IBelriZoModelWriterBase.Update(ITaskConfiguration entity)
		{
			_repo.Update(entity);
		}
		void IBelriZoModelWriterBase.Delete(ITaskConfiguration entity)
		{
			_repo.Delete(entity);
		}
		void IBelriZoModelWriterBase.DeleteTaskConfigurationById(Guid id)
		{
			// Single is used, so a missing id never reaches Delete as a blank instance.
			ITaskConfiguration item = _repo.Single<ITaskConfiguration>(id);
			_repo.Delete(item);
		}
		void IBelriZoModelWriter.Create(ITaskConfiguration entity, Guid id)
		{
			_repo.Create(entity, id);
		}
		void IBelriZoModelWriter.CreateAndFlush(ITaskConfiguration entity)
		{
			_repo.CreateAndFlush(entity);
		}
		void IBelriZoModelWriter.CreateAndFlush(ITaskConfiguration entity, Guid id)
		{
			_repo.CreateAndFlush(entity, id);
		}
		void IBelriZoModelWriter.UpdateAndFlush(ITaskConfiguration entity)
		{
			_repo.UpdateAndFlush(entity);
		}
		void IBelriZoModelWriter.Save(ITaskConfiguration entity)
		{
			_repo.Save(entity);
		}
		void IBelriZoModelWriter.SaveAndFlush(ITaskConfiguration entity)
		{
			// One combined _repo call, so no separate Flush happens here.
			_repo.SaveAndFlush(entity);
		}
		ITaskConfiguration IBelriZoModelWriter.Merge(ITaskConfiguration entity)
		{
			return _repo.Merge(entity);
		}
		ITaskConfiguration IBelriZoModelWriter.MergeAndFlush(ITaskConfiguration entity)
		{
			return _repo.MergeAndFlush(entity);
		}
		void IBelriZoModelWriter.DeleteAndFlush(ITaskConfiguration entity)
		{
			_repo.DeleteAndFlush(entity);
		}
		void IBelriZoModelWriter.DeleteTaskConfigurationByIdAndFlush(Guid id)
		{
			ITaskConfiguration item = _repo.Single<ITaskConfiguration>(id);
			_repo.Delete(item);
			// Flush follows Delete so the removal is pushed within this call instead of waiting
			// for a later flush.
			_repo.Flush();
		}
		void IBelriZoModelWriter.LockTaskConfigurationTable()
		{
			// Lock is generic over the entity interface, so the same _repo method serves every
			// entity kind with only the type argument changing.
			_repo.Lock<ITaskConfiguration>();
		}
		void IBelriZoModelWriter.LockTaskConfigurationTable(TableLockLevel lockLevel)
		{
			_repo.Lock<ITaskConfiguration>(lockLevel);
		}
		// Reading Operations
		IQueryable<ITaskExecutionLock> IBelriZoModelReaderBase.TaskExecutionLocks
		{
			get { return _repo.Linq<ITaskExecutionLock>(); }
		}
		NHibernate.ICriteria IBelriZoModelReaderBase.TaskExecutionLockCriteriaQuery()
		{
			return _repo.Criteria<ITaskExecutionLock>();
		}
		IReadOnlyList<ITaskExecutionLock> IBelriZoModelReaderBase.ListTaskExecutionLocks()
		{
			// ListTaskExecutionLocks returns a read-only view; code that needs to filter or sort
			// must copy it first.
			return new ReadOnlyCollection<ITaskExecutionLock>(_repo.List<ITaskExecutionLock>());
		}
		bool IBelriZoModelReaderBase.AnyTaskExecutionLocks()
		{
			return _repo.Any<ITaskExecutionLock>();
		}
		long IBelriZoModelReaderBase.CountTaskExecutionLocks()
		{
			return _repo.Count<ITaskExecutionLock>();
		}
		ITaskExecutionLock IBelriZoModelReaderBase.SingleTaskExecutionLock()
		{
			return _repo.Single<ITaskExecutionLock>();
		}
		ITaskExecutionLock IBelriZoModelReaderBase.SingleTaskExecutionLock(Guid id)
		{
			// Even for lock records, an unknown id yields a new instance from New rather than
			// null, so "no lock found" must be checked with SingleOrDefaultTaskExecutionLock
			// instead.
			return _repo.SingleOrDefault<ITaskExecutionLock>(id) ?? _repo.New<ITaskExecutionLock>();
		}
		ITaskExecutionLock IBelriZoModelReaderBase.SingleOrDefaultTaskExecutionLock(Guid id)
		{
			// Null means no lock record with that id.
			return _repo.SingleOrDefault<ITaskExecutionLock>(id);
		}
		ITaskExecutionLock IBelriZoModelReaderBase.NewTaskExecutionLock()
		{
			return _repo.New<ITaskExecutionLock>();
		}
		ITaskExecutionLock IBelriZoModelReader.TaskExecutionLockProxy(Guid id)
		{
			return _repo.GetProxy<ITaskExecutionLock>(id);
		}
		
		// Writing Operations
		void IBelriZoModelWriterBase.Create(ITaskExecutionLock entity)
		{
			_repo.Create(entity);
		}
		void IBelriZoModelWriterBase.Update(ITaskExecutionLock entity)
		{
			_repo.Update(entity);
		}
		void IBelriZoModelWriterBase.Delete(ITaskExecutionLock entity)
		{
			_repo.Delete(entity);
		}
		void IBelriZoModelWriterBase.DeleteTaskExecutionLockById(Guid id)
		{
			ITaskExecutionLock item = _repo.Single<ITaskExecutionLock>(id);
			// Deletes the instance obtained by Single on the line above.
			_repo.Delete(item);
		}
		void IBelriZoModelWriter.Create(ITaskExecutionLock entity, Guid id)
		{
			_repo.Create(entity, id);
		}
		void IBelriZoModelWriter.CreateAndFlush(ITaskExecutionLock entity)
		{
			_repo.CreateAndFlush(entity);
		}
		void IBelriZoModelWriter.CreateAndFlush(ITaskExecutionLock entity, Guid id)
		{
			_repo.CreateAndFlush(entity, id);
		}
		void IBelriZoModelWriter.UpdateAndFlush(ITaskExecutionLock entity)
		{
			_repo.UpdateAndFlush(entity);
		}
		void IBelriZoModelWriter.Save(ITaskExecutionLock entity)
		{
			_repo.Save(entity);
		}
		void IBelriZoModelWriter.SaveAndFlush(ITaskExecutionLock entity)
		{
			_repo.SaveAndFlush(entity);
		}
		ITaskExecutionLock IBelriZoModelWriter.Merge(ITaskExecutionLock entity)
		{
			return _repo.Merge(entity);
		}
		ITaskExecutionLock IBelriZoModelWriter.MergeAndFlush(ITaskExecutionLock entity)
		{
			return _repo.MergeAndFlush(entity);
		}
		void IBelriZoModelWriter.DeleteAndFlush(ITaskExecutionLock entity)
		{
			_repo.DeleteAndFlush(entity);
		}
		void IBelriZoModelWriter.DeleteTaskExecutionLockByIdAndFlush(Guid id)
		{
			ITaskExecutionLock item = _repo.Single<ITaskExecutionLock>(id);
			_repo.Delete(item);
			// Flush runs after Delete returns, so the lock record's deletion is flushed before
			// this method returns.
			_repo.Flush();
		}
		void IBelriZoModelWriter.LockTaskExecutionLockTable()
		{
			// The lock level here is whatever _repo's parameterless Lock uses.
			_repo.Lock<ITaskExecutionLock>();
		}
		void IBelriZoModelWriter.LockTaskExecutionLockTable(TableLockLevel lockLevel)
		{
			_repo.Lock<ITaskExecutionLock>(lockLevel);
		}
		// Reading Operations
		IQueryable<ITaskExecutionLog> IBelriZoModelReaderBase.TaskExecutionLogs
		{
			get { return _repo.Linq<ITaskExecutionLog>(); }
		}
		NHibernate.ICriteria IBelriZoModelReaderBase.TaskExecutionLogCriteriaQuery()
		{
			return _repo.Criteria<ITaskExecutionLog>();
		}
		IReadOnlyList<ITaskExecutionLog> IBelriZoModelReaderBase.ListTaskExecutionLogs()
		{
			// Same read-only wrapping as the other List members; an empty table gives an empty
			// collection as long as _repo.List returns an empty list.
			return new ReadOnlyCollection<ITaskExecutionLog>(_repo.List<ITaskExecutionLog>());
		}
		bool IBelriZoModelReaderBase.AnyTaskExecutionLogs()
		{
			return _repo.Any<ITaskExecutionLog>();
		}
		long IBelriZoModelReaderBase.CountTaskExecutionLogs()
		{
			return _repo.Count<ITaskExecutionLog>();
		}
		ITaskExecutionLog IBelriZoModelReaderBase.SingleTaskExecutionLog()
		{
			return _repo.Single<ITaskExecutionLog>();
		}
		ITaskExecutionLog IBelriZoModelReaderBase.SingleTaskExecutionLog(Guid id)
		{
			// On a miss the caller receives a new, unsaved log entry from New.
			return _repo.SingleOrDefault<ITaskExecutionLog>(id) ?? _repo.New<ITaskExecutionLog>();
		}
		ITaskExecutionLog IBelriZoModelReaderBase.SingleOrDefaultTaskExecutionLog(Guid id)
		{
			return _repo.SingleOrDefault<ITaskExecutionLog>(id);
		}
		ITaskExecutionLog IBelriZoModelReaderBase.NewTaskExecutionLog()
		{
			return _repo.New<ITaskExecutionLog>();
		}
		ITaskExecutionLog IBelriZoModelReader.TaskExecutionLogProxy(Guid id)
		{
			return _repo.GetProxy<ITaskExecutionLog>(id);
		}
		
		// Writing Operations
		void IBelriZoModelWriterBase.Create(ITaskExecutionLog entity)
		{
			_repo.Create(entity);
		}
		void IBelriZoModelWriterBase.Update(ITaskExecutionLog entity)
		{
			_repo.Update(entity);
		}
		void IBelriZoModelWriterBase.Delete(ITaskExecutionLog entity)
		{
			_repo.Delete(entity);
		}
		void IBelriZoModelWriterBase.DeleteTaskExecutionLogById(Guid id)
		{
			ITaskExecutionLog item = _repo.Single<ITaskExecutionLog>(id);
			// Single-then-Delete, without Flush, as for the other entity kinds.
			_repo.Delete(item);
		}
		void IBelriZoModelWriter.Create(ITaskExecutionLog entity, Guid id)
		{
			_repo.Create(entity, id);
		}
		void IBelriZoModelWriter.CreateAndFlush(ITaskExecutionLog entity)
		{
			_repo.CreateAndFlush(entity);
		}
		void IBelriZoModelWriter.CreateAndFlush(ITaskExecutionLog entity, Guid id)
		{
			_repo.CreateAndFlush(entity, id);
		}
		void IBelriZoModelWriter.UpdateAndFlush(ITaskExecutionLog entity)
		{
			_repo.UpdateAndFlush(entity);
		}
		void IBelriZoModelWriter.Save(ITaskExecutionLog entity)
		{
			_repo.Save(entity);
		}
		void IBelriZoModelWriter.SaveAndFlush(ITaskExecutionLog entity)
		{
			_repo.SaveAndFlush(entity);
		}
		ITaskExecutionLog IBelriZoModelWriter.Merge(ITaskExecutionLog entity)
		{
			return _repo.Merge(entity);
		}
		ITaskExecutionLog IBelriZoModelWriter.MergeAndFlush(ITaskExecutionLog entity)
		{
			return _repo.MergeAndFlush(entity);
		}
		void IBelriZoModelWriter.DeleteAndFlush(ITaskExecutionLog entity)
		{
			_repo.DeleteAndFlush(entity);
		}
		void IBelriZoModelWriter.DeleteTaskExecutionLogByIdAndFlush(Guid id)
		{
			ITaskExecutionLog item = _repo.Single<ITaskExecutionLog>(id);
			_repo.Delete(item);
			// Explicit Flush after Delete, matching the other ByIdAndFlush members.
			_repo.Flush();
		}
		void IBelriZoModelWriter.LockTaskExecutionLogTable()
		{
			_repo.Lock<ITaskExecutionLog>();
		}
		void IBelriZoModelWriter.LockTaskExecutionLogTable(TableLockLevel lockLevel)
		{
			_repo.Lock<ITaskExecutionLog>(lockLevel);
		}
		// Reading Operations
		IQueryable<ITemplate> IBelriZoModelReaderBase.Templates
		{
			get { return _repo.Linq<ITemplate>(); }
		}
		NHibernate.ICriteria IBelriZoModelReaderBase.TemplateCriteriaQuery()
		{
			return _repo.Criteria<ITemplate>();
		}
		IReadOnlyList<ITemplate> IBelriZoModelReaderBase.ListTemplates()
		{
			return new ReadOnlyCollection<ITemplate>(_repo.List<ITemplate>());
		}
		bool IBelriZoModelReaderBase.AnyTemplates()
		{
			return _repo.Any<ITemplate>();
		}
		long IBelriZoModelReaderBase.CountTemplates()
		{
			return _repo.Count<ITemplate>();
		}
		ITemplate IBelriZoModelReaderBase.SingleTemplate()
		{
			return _repo.Single<ITemplate>();
		}
		ITemplate IBelriZoModelReaderBase.SingleTemplate(Guid id)
		{
			// Same New fallback for templates: an unknown id returns a blank template, not null.
			return _repo.SingleOrDefault<ITemplate>(id) ?? _repo.New<ITemplate>();
		}
		ITemplate IBelriZoModelReaderBase.SingleOrDefaultTemplate(Guid id)
		{
			// Returns null for an unknown template id.
			return _repo.SingleOrDefault<ITemplate>(id);
		}
		ITemplate IBelriZoModelReaderBase.NewTemplate()
		{
			return _repo.New<ITemplate>();
		}
		ITemplate IBelriZoModelReader.TemplateProxy(Guid id)
		{
			return _repo.GetProxy<ITemplate>(id);
		}
		
		// Writing Operations
		void IBelriZoModelWriterBase.Create(global::Pleasant.Templating.ITemplate entity)
		{
			// The base writer members take the template type by its full global path and forward
			// the entity unchanged.
			_repo.Create(entity);
		}
		void IBelriZoModelWriterBase.Update(global::Pleasant.Templating.ITemplate entity)
		{
			_repo.Update(entity);
		}
		void IBelriZoModelWriterBase.Delete(global::Pleasant.Templating.ITemplate entity)
		{
			_repo.Delete(entity);
		}
		void IBelriZoModelWriterBase.DeleteTemplateById(Guid id)
		{
			// Template lookup by id goes through Single before the delete.
			ITemplate item = _repo.Single<ITemplate>(id);
			_repo.Delete(item);
		}
		void IBelriZoModelWriter.Create(ITemplate entity, Guid id)
		{
			// The supplied Guid goes to _repo.Create together with the template.
			_repo.Create(entity, id);
		}
		void IBelriZoModelWriter.CreateAndFlush(ITemplate entity)
		{
			_repo.CreateAndFlush(entity);
		}
		void IBelriZoModelWriter.CreateAndFlush(ITemplate entity, Guid id)
		{
			_repo.CreateAndFlush(entity, id);
		}
		void IBelriZoModelWriter.UpdateAndFlush(ITemplate entity)
		{
			_repo.UpdateAndFlush(entity);
		}
		void IBelriZoModelWriter.Save(ITemplate entity)
		{
			// Save forwards the template to _repo.Save with no flush of its own.
			_repo.Save(entity);
		}
	}
}
