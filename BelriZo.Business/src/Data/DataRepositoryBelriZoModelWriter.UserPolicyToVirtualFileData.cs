/*
 * Exposes one shared repository object, _repo, through four interfaces (IBelriZoModelReaderBase,
 * IBelriZoModelReader, IBelriZoModelWriterBase and IBelriZoModelWriter) for seven entity types,
 * from IUserPolicy through IVirtualFileMetadata. Every member is an explicit interface
 * implementation, so callers reach it only through a reference typed as one of those interfaces.
 * Most members pass their arguments to the generic _repo method of the same role, with the entity
 * interface as the type argument. The exceptions are the List members, which wrap the result in a
 * read-only view; the id-based Single lookups, which fall back to a new instance; the ById
 * deletes, which look up before deleting and, in the AndFlush form, flush afterwards; and the
 * parameterless table locks, which supply a default level. No state is kept here beyond _repo.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using NHibernate.SqlCommand;
using Pleasant.Activation;
using MelveTec;
using BeltaTor.Model;
using Pleasant.Licensing;
using Pleasant.Templating;
using Pleasant.VirtualFileSystem;

namespace BelriZo.Business.Data
{
    internal sealed partial class DataRepositoryBelriZoModelWriter : IBelriZoModelWriter
    {
        #region UserPolicy
        /// <summary>
        /// Builds an unsaved instance through _repo.New. Nothing in this method persists it; the
        /// Create and Save members below are the ones that hand an entity back to _repo for
        /// storage.
        /// </summary>
        IUserPolicy IBelriZoModelReaderBase.NewUserPolicy()
        {
            return _repo.New<IUserPolicy>();
        }
        /// <summary>
        /// Returns whatever _repo.GetProxy gives for the id, with no null check or New fallback,
        /// unlike SingleUserOptions(Guid) and the other id-based Single members further down.
        /// </summary>
        IUserPolicy IBelriZoModelReader.UserPolicyProxy(Guid id)
        {
            return _repo.GetProxy<IUserPolicy>(id);
        }
        /// <summary>
        /// Reached through IBelriZoModelWriterBase. No id is passed here, so any identity comes
        /// from _repo; the IBelriZoModelWriter overload below forwards a caller-chosen id instead.
        /// </summary>
        void IBelriZoModelWriterBase.Create(IUserPolicy entity)
        {
            _repo.Create(entity);
        }
        void IBelriZoModelWriterBase.Update(IUserPolicy entity)
        {
            _repo.Update(entity);
        }
        void IBelriZoModelWriterBase.Delete(IUserPolicy entity)
        {
            _repo.Delete(entity);
        }
        /// <summary>
        /// Two steps: fetch by id with _repo.Single, then Delete that instance. The lookup result
        /// goes straight to Delete, so an id that matches nothing is handled by _repo's Single and
        /// Delete, not here. No Flush is called, in contrast to DeleteUserPolicyByIdAndFlush.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteUserPolicyById(Guid id)
        {
            var item = _repo.Single<IUserPolicy>(id);
            _repo.Delete(item);
        }
        /// <summary>
        /// Same as Create but forwards the caller's id to _repo.Create, for example to store the
        /// entity under an id the caller already holds.
        /// </summary>
        void IBelriZoModelWriter.Create(IUserPolicy entity,Guid id)
        {
            _repo.Create(entity, id);
        }
        /// <summary>
        /// The AndFlush forms hand creation and flushing to a single _repo call, whereas the ById
        /// deletes call Flush themselves after Delete.
        /// </summary>
        void IBelriZoModelWriter.CreateAndFlush(IUserPolicy entity)
        {
            _repo.CreateAndFlush(entity);
        }
        void IBelriZoModelWriter.CreateAndFlush(IUserPolicy entity, Guid id)
        {
            _repo.CreateAndFlush(entity, id);
        }
        void IBelriZoModelWriter.UpdateAndFlush(IUserPolicy entity)
        {
            _repo.UpdateAndFlush(entity);
        }
        void IBelriZoModelWriter.Save(IUserPolicy entity)
        {
            _repo.Save(entity);
        }
        void IBelriZoModelWriter.SaveAndFlush(IUserPolicy entity)
        {
            _repo.SaveAndFlush(entity);
        }
        /// <summary>
        /// Returns _repo.Merge's result unchanged. If _repo hands back a different instance than
        /// the argument, that instance is what the caller receives and should keep using.
        /// </summary>
        IUserPolicy IBelriZoModelWriter.Merge(IUserPolicy entity)
        {
            return _repo.Merge(entity);
        }
        IUserPolicy IBelriZoModelWriter.MergeAndFlush(IUserPolicy entity)
        {
            return _repo.MergeAndFlush(entity);
        }
        void IBelriZoModelWriter.DeleteAndFlush(IUserPolicy entity)
        {
            _repo.DeleteAndFlush(entity);
        }
        /// <summary>
        /// Order matters: Flush comes after Delete so the deletion is among what gets flushed, and
        /// calling Flush first would leave this delete unflushed when the method returns. Flush
        /// takes no argument, so nothing in this code limits it to this entity.
        /// </summary>
        void IBelriZoModelWriter.DeleteUserPolicyByIdAndFlush(Guid id)
        {
            var item = _repo.Single<IUserPolicy>(id);
            _repo.Delete(item);
            _repo.Flush();
        }
        /// <summary>
        /// Defaults to TableLockLevel.IntentShared. Callers that need another level use the
        /// overload below, which passes its argument through unchanged.
        /// </summary>
        void IBelriZoModelWriter.LockUserPolicyTable()
        {
            _repo.Lock<IUserPolicy>(TableLockLevel.IntentShared);
        }
        void IBelriZoModelWriter.LockUserPolicyTable(TableLockLevel lockLevel)
        {
            _repo.Lock<IUserPolicy>(lockLevel);
        }
        #endregion
        #region UserOptions
        /// <summary>
        /// Each read of this property calls _repo.Linq again and returns that queryable, so callers
        /// can add Where or Select clauses before the query is enumerated.
        /// </summary>
        IQueryable<IUserOptions> IBelriZoModelReaderBase.UserOptions
        {
            get
            {
                return _repo.Linq<IUserOptions>();
            }
        }
        /// <summary>
        /// Fully qualified because only NHibernate.SqlCommand is imported, not the NHibernate
        /// namespace itself. The returned ICriteria lets callers build a query with NHibernate's
        /// criteria API.
        /// </summary>
        NHibernate.ICriteria IBelriZoModelReaderBase.UserOptionsCriteriaQuery()
        {
            return _repo.Criteria<IUserOptions>();
        }
        /// <summary>
        /// ReadOnlyCollection wraps the list from _repo.List without copying it, so callers cannot
        /// add or remove items through the IReadOnlyList. A null list would make the constructor
        /// throw ArgumentNullException.
        /// </summary>
        IReadOnlyList<IUserOptions> IBelriZoModelReaderBase.ListUserOptions()
        {
            return new System.Collections.ObjectModel.ReadOnlyCollection<IUserOptions>(_repo.List<IUserOptions>());
        }
        /// <summary>
        /// Any answers whether rows exist and Count below answers how many. Count returns long, so
        /// totals beyond int.MaxValue fit.
        /// </summary>
        bool IBelriZoModelReaderBase.AnyUserOptions()
        {
            return _repo.Any<IUserOptions>();
        }
        long IBelriZoModelReaderBase.CountUserOptions()
        {
            return _repo.Count<IUserOptions>();
        }
        /// <summary>
        /// Takes no id or filter. Which single row it means, and what happens with zero or several
        /// rows, is decided by _repo.Single.
        /// </summary>
        IUserOptions IBelriZoModelReaderBase.SingleUserOptions()
        {
            return _repo.Single<IUserOptions>();
        }
        /// <summary>
        /// A null from SingleOrDefault is replaced with _repo.New's result through ??. For example,
        /// an id with no stored row returns a fresh unsaved IUserOptions, so callers cannot test
        /// for null to detect a miss; SingleOrDefaultUserOptions is the member for that.
        /// </summary>
        IUserOptions IBelriZoModelReaderBase.SingleUserOptions(Guid id)
        {
            return _repo.SingleOrDefault<IUserOptions>(id) ?? _repo.New<IUserOptions>();
        }
        /// <summary>
        /// Plain pass-through: a miss comes back as whatever _repo.SingleOrDefault returns, with no
        /// New fallback.
        /// </summary>
        IUserOptions IBelriZoModelReaderBase.SingleOrDefaultUserOptions(Guid id)
        {
            return _repo.SingleOrDefault<IUserOptions>(id);
        }
        IUserOptions IBelriZoModelReaderBase.NewUserOptions()
        {
            return _repo.New<IUserOptions>();
        }
        IUserOptions IBelriZoModelReader.UserOptionsProxy(Guid id)
        {
            return _repo.GetProxy<IUserOptions>(id);
        }
        void IBelriZoModelWriterBase.Create(IUserOptions entity)
        {
            _repo.Create(entity);
        }
        void IBelriZoModelWriterBase.Update(IUserOptions entity)
        {
            _repo.Update(entity);
        }
        void IBelriZoModelWriterBase.Delete(IUserOptions entity)
        {
            _repo.Delete(entity);
        }
        void IBelriZoModelWriterBase.DeleteUserOptionsById(Guid id)
        {
            var item = _repo.Single<IUserOptions>(id);
            _repo.Delete(item);
        }
        void IBelriZoModelWriter.Create(IUserOptions entity,Guid id)
        {
            _repo.Create(entity, id);
        }
        void IBelriZoModelWriter.CreateAndFlush(IUserOptions entity)
        {
            _repo.CreateAndFlush(entity);
        }
        void IBelriZoModelWriter.CreateAndFlush(IUserOptions entity, Guid id)
        {
            _repo.CreateAndFlush(entity, id);
        }
        void IBelriZoModelWriter.UpdateAndFlush(IUserOptions entity)
        {
            _repo.UpdateAndFlush(entity);
        }
        void IBelriZoModelWriter.Save(IUserOptions entity)
        {
            _repo.Save(entity);
        }
        void IBelriZoModelWriter.SaveAndFlush(IUserOptions entity)
        {
            _repo.SaveAndFlush(entity);
        }
        IUserOptions IBelriZoModelWriter.Merge(IUserOptions entity)
        {
            return _repo.Merge(entity);
        }
        IUserOptions IBelriZoModelWriter.MergeAndFlush(IUserOptions entity)
        {
            return _repo.MergeAndFlush(entity);
        }
        void IBelriZoModelWriter.DeleteAndFlush(IUserOptions entity)
        {
            _repo.DeleteAndFlush(entity);
        }
        void IBelriZoModelWriter.DeleteUserOptionsByIdAndFlush(Guid id)
        {
            var item = _repo.Single<IUserOptions>(id);
            _repo.Delete(item);
            _repo.Flush();
        }
        void IBelriZoModelWriter.LockUserOptionsTable()
        {
            _repo.Lock<IUserOptions>(TableLockLevel.IntentShared);
        }
        void IBelriZoModelWriter.LockUserOptionsTable(TableLockLevel lockLevel)
        {
            _repo.Lock<IUserOptions>(lockLevel);
        }
        #endregion
        #region UserDirectory
        /// <summary>
        /// Same shape as the UserOptions members above, but for IUserDirectory; each access again
        /// builds a fresh queryable from _repo.Linq.
        /// </summary>
        IQueryable<IUserDirectory> IBelriZoModelReaderBase.UserDirectories
        {
            get
            {
                return _repo.Linq<IUserDirectory>();
            }
        }
        NHibernate.ICriteria IBelriZoModelReaderBase.UserDirectoryCriteriaQuery()
        {
            return _repo.Criteria<IUserDirectory>();
        }
        IReadOnlyList<IUserDirectory> IBelriZoModelReaderBase.ListUserDirectories()
        {
            return new System.Collections.ObjectModel.ReadOnlyCollection<IUserDirectory>(_repo.List<IUserDirectory>());
        }
        bool IBelriZoModelReaderBase.AnyUserDirectories()
        {
            return _repo.Any<IUserDirectory>();
        }
        long IBelriZoModelReaderBase.CountUserDirectories()
        {
            return _repo.Count<IUserDirectory>();
        }
        IUserDirectory IBelriZoModelReaderBase.SingleUserDirectory()
        {
            return _repo.Single<IUserDirectory>();
        }
        IUserDirectory IBelriZoModelReaderBase.SingleUserDirectory(Guid id)
        {
            // Worked case: with an id that exists, SingleOrDefault returns that directory and ??
            // never evaluates New. With an unknown id, New runs, and because New receives no id,
            // nothing here ties the returned directory to the requested one.
            return _repo.SingleOrDefault<IUserDirectory>(id) ?? _repo.New<IUserDirectory>();
        }
        IUserDirectory IBelriZoModelReaderBase.SingleOrDefaultUserDirectory(Guid id)
        {
            return _repo.SingleOrDefault<IUserDirectory>(id);
        }
        IUserDirectory IBelriZoModelReaderBase.NewUserDirectory()
        {
            return _repo.New<IUserDirectory>();
        }
        IUserDirectory IBelriZoModelReader.UserDirectoryProxy(Guid id)
        {
            return _repo.GetProxy<IUserDirectory>(id);
        }
        void IBelriZoModelWriterBase.Create(IUserDirectory entity)
        {
            _repo.Create(entity);
        }
        void IBelriZoModelWriterBase.Update(IUserDirectory entity)
        {
            _repo.Update(entity);
        }
        void IBelriZoModelWriterBase.Delete(IUserDirectory entity)
        {
            _repo.Delete(entity);
        }
        void IBelriZoModelWriterBase.DeleteUserDirectoryById(Guid id)
        {
            var item = _repo.Single<IUserDirectory>(id);
            _repo.Delete(item);
        }
        void IBelriZoModelWriter.Create(IUserDirectory entity,Guid id)
        {
            _repo.Create(entity, id);
        }
        void IBelriZoModelWriter.CreateAndFlush(IUserDirectory entity)
        {
            _repo.CreateAndFlush(entity);
        }
        void IBelriZoModelWriter.CreateAndFlush(IUserDirectory entity, Guid id)
        {
            _repo.CreateAndFlush(entity, id);
        }
        void IBelriZoModelWriter.UpdateAndFlush(IUserDirectory entity)
        {
            _repo.UpdateAndFlush(entity);
        }
        void IBelriZoModelWriter.Save(IUserDirectory entity)
        {
            _repo.Save(entity);
        }
        void IBelriZoModelWriter.SaveAndFlush(IUserDirectory entity)
        {
            _repo.SaveAndFlush(entity);
        }
        IUserDirectory IBelriZoModelWriter.Merge(IUserDirectory entity)
        {
            return _repo.Merge(entity);
        }
        IUserDirectory IBelriZoModelWriter.MergeAndFlush(IUserDirectory entity)
        {
            return _repo.MergeAndFlush(entity);
        }
        void IBelriZoModelWriter.DeleteAndFlush(IUserDirectory entity)
        {
            _repo.DeleteAndFlush(entity);
        }
        void IBelriZoModelWriter.DeleteUserDirectoryByIdAndFlush(Guid id)
        {
            // Lookup, Delete, then Flush, as in the other ByIdAndFlush members. If the lookup
            // throws, neither Delete nor Flush runs.
            var item = _repo.Single<IUserDirectory>(id);
            _repo.Delete(item);
            _repo.Flush();
        }
        void IBelriZoModelWriter.LockUserDirectoryTable()
        {
            _repo.Lock<IUserDirectory>(TableLockLevel.IntentShared);
        }
        void IBelriZoModelWriter.LockUserDirectoryTable(TableLockLevel lockLevel)
        {
            _repo.Lock<IUserDirectory>(lockLevel);
        }
        #endregion
        #region VirtualDirectory
        IQueryable<IVirtualDirectory> IBelriZoModelReaderBase.VirtualDirectories
        {
            get
            {
                return _repo.Linq<IVirtualDirectory>();
            }
        }
        NHibernate.ICriteria IBelriZoModelReaderBase.VirtualDirectoryCriteriaQuery()
        {
            return _repo.Criteria<IVirtualDirectory>();
        }
        IReadOnlyList<IVirtualDirectory> IBelriZoModelReaderBase.ListVirtualDirectories()
        {
            return new System.Collections.ObjectModel.ReadOnlyCollection<IVirtualDirectory>(_repo.List<IVirtualDirectory>());
        }
        bool IBelriZoModelReaderBase.AnyVirtualDirectories()
        {
            return _repo.Any<IVirtualDirectory>();
        }
        long IBelriZoModelReaderBase.CountVirtualDirectories()
        {
            return _repo.Count<IVirtualDirectory>();
        }
        IVirtualDirectory IBelriZoModelReaderBase.SingleVirtualDirectory()
        {
            return _repo.Single<IVirtualDirectory>();
        }
        IVirtualDirectory IBelriZoModelReaderBase.SingleVirtualDirectory(Guid id)
        {
            return _repo.SingleOrDefault<IVirtualDirectory>(id) ?? _repo.New<IVirtualDirectory>();
        }
        IVirtualDirectory IBelriZoModelReaderBase.SingleOrDefaultVirtualDirectory(Guid id)
        {
            return _repo.SingleOrDefault<IVirtualDirectory>(id);
        }
        IVirtualDirectory IBelriZoModelReaderBase.NewVirtualDirectory()
        {
            return _repo.New<IVirtualDirectory>();
        }
        IVirtualDirectory IBelriZoModelReader.VirtualDirectoryProxy(Guid id)
        {
            return _repo.GetProxy<IVirtualDirectory>(id);
        }
        /// <summary>
        /// The global:: prefix resolves the parameter type from the root namespace to
        /// Pleasant.VirtualFileSystem.IVirtualDirectory, whatever the other using directives
        /// import.
        /// </summary>
        void IBelriZoModelWriterBase.Create(global::Pleasant.VirtualFileSystem.IVirtualDirectory entity)
        {
            _repo.Create(entity);
        }
        void IBelriZoModelWriterBase.Update(global::Pleasant.VirtualFileSystem.IVirtualDirectory entity)
        {
            _repo.Update(entity);
        }
        void IBelriZoModelWriterBase.Delete(global::Pleasant.VirtualFileSystem.IVirtualDirectory entity)
        {
            _repo.Delete(entity);
        }
        void IBelriZoModelWriterBase.DeleteVirtualDirectoryById(Guid id)
        {
            var item = _repo.Single<IVirtualDirectory>(id);
            _repo.Delete(item);
        }
        /// <summary>
        /// Here the short name IVirtualDirectory is used, resolved through the using directives at
        /// the top of the file.
        /// </summary>
        void IBelriZoModelWriter.Create(IVirtualDirectory entity,Guid id)
        {
            _repo.Create(entity, id);
        }
        void IBelriZoModelWriter.CreateAndFlush(IVirtualDirectory entity)
        {
            _repo.CreateAndFlush(entity);
        }
        void IBelriZoModelWriter.CreateAndFlush(IVirtualDirectory entity, Guid id)
        {
            _repo.CreateAndFlush(entity, id);
        }
        void IBelriZoModelWriter.UpdateAndFlush(IVirtualDirectory entity)
        {
            _repo.UpdateAndFlush(entity);
        }
        void IBelriZoModelWriter.Save(IVirtualDirectory entity)
        {
            _repo.Save(entity);
        }
        void IBelriZoModelWriter.SaveAndFlush(IVirtualDirectory entity)
        {
            _repo.SaveAndFlush(entity);
        }
        IVirtualDirectory IBelriZoModelWriter.Merge(IVirtualDirectory entity)
        {
            return _repo.Merge(entity);
        }
        IVirtualDirectory IBelriZoModelWriter.MergeAndFlush(IVirtualDirectory entity)
        {
            return _repo.MergeAndFlush(entity);
        }
        void IBelriZoModelWriter.DeleteAndFlush(IVirtualDirectory entity)
        {
            _repo.DeleteAndFlush(entity);
        }
        void IBelriZoModelWriter.DeleteVirtualDirectoryByIdAndFlush(Guid id)
        {
            var item = _repo.Single<IVirtualDirectory>(id);
            _repo.Delete(item);
            _repo.Flush();
        }
        void IBelriZoModelWriter.LockVirtualDirectoryTable()
        {
            _repo.Lock<IVirtualDirectory>(TableLockLevel.IntentShared);
        }
        void IBelriZoModelWriter.LockVirtualDirectoryTable(TableLockLevel lockLevel)
        {
            // lockLevel reaches _repo.Lock unchanged; no level is checked or restricted here.
            _repo.Lock<IVirtualDirectory>(lockLevel);
        }
        #endregion
        #region VirtualFile
        /// <summary>
        /// Returns a new queryable over IVirtualFile on each get, so composing many queries costs
        /// one _repo.Linq call per access.
        /// </summary>
        IQueryable<IVirtualFile> IBelriZoModelReaderBase.VirtualFilves
        {
            get
            {
                return _repo.Linq<IVirtualFile>();
            }
        }
        NHibernate.ICriteria IBelriZoModelReaderBase.VirtualFileCriteriaQuery()
        {
            return _repo.Criteria<IVirtualFile>();
        }
        IReadOnlyList<IVirtualFile> IBelriZoModelReaderBase.ListVirtualFilves()
        {
            return new System.Collections.ObjectModel.ReadOnlyCollection<IVirtualFile>(_repo.List<IVirtualFile>());
        }
        bool IBelriZoModelReaderBase.AnyVirtualFilves()
        {
            return _repo.Any<IVirtualFile>();
        }
        long IBelriZoModelReaderBase.CountVirtualFilves()
        {
            return _repo.Count<IVirtualFile>();
        }
        IVirtualFile IBelriZoModelReaderBase.SingleVirtualFile()
        {
            return _repo.Single<IVirtualFile>();
        }
        IVirtualFile IBelriZoModelReaderBase.SingleVirtualFile(Guid id)
        {
            // An unknown id yields _repo.New's instance. For example, an id removed earlier by
            // DeleteVirtualFileByIdAndFlush now returns a new, unsaved IVirtualFile rather than
            // null.
            return _repo.SingleOrDefault<IVirtualFile>(id) ?? _repo.New<IVirtualFile>();
        }
        IVirtualFile IBelriZoModelReaderBase.SingleOrDefaultVirtualFile(Guid id)
        {
            return _repo.SingleOrDefault<IVirtualFile>(id);
        }
        IVirtualFile IBelriZoModelReaderBase.NewVirtualFile()
        {
            return _repo.New<IVirtualFile>();
        }
        IVirtualFile IBelriZoModelReader.VirtualFileProxy(Guid id)
        {
            return _repo.GetProxy<IVirtualFile>(id);
        }
        /// <summary>
        /// The global:: qualification again resolves the parameter type to
        /// Pleasant.VirtualFileSystem.IVirtualFile from the root namespace.
        /// </summary>
        void IBelriZoModelWriterBase.Create(global::Pleasant.VirtualFileSystem.IVirtualFile entity)
        {
            _repo.Create(entity);
        }
        void IBelriZoModelWriterBase.Update(global::Pleasant.VirtualFileSystem.IVirtualFile entity)
        {
            _repo.Update(entity);
        }
        void IBelriZoModelWriterBase.Delete(global::Pleasant.VirtualFileSystem.IVirtualFile entity)
        {
            _repo.Delete(entity);
        }
        void IBelriZoModelWriterBase.DeleteVirtualFileById(Guid id)
        {
            var item = _repo.Single<IVirtualFile>(id);
            _repo.Delete(item);
        }
        void IBelriZoModelWriter.Create(IVirtualFile entity,Guid id)
        {
            _repo.Create(entity, id);
        }
        void IBelriZoModelWriter.CreateAndFlush(IVirtualFile entity)
        {
            _repo.CreateAndFlush(entity);
        }
        void IBelriZoModelWriter.CreateAndFlush(IVirtualFile entity, Guid id)
        {
            _repo.CreateAndFlush(entity, id);
        }
        void IBelriZoModelWriter.UpdateAndFlush(IVirtualFile entity)
        {
            _repo.UpdateAndFlush(entity);
        }
        void IBelriZoModelWriter.Save(IVirtualFile entity)
        {
            _repo.Save(entity);
        }
        void IBelriZoModelWriter.SaveAndFlush(IVirtualFile entity)
        {
            _repo.SaveAndFlush(entity);
        }
        IVirtualFile IBelriZoModelWriter.Merge(IVirtualFile entity)
        {
            return _repo.Merge(entity);
        }
        IVirtualFile IBelriZoModelWriter.MergeAndFlush(IVirtualFile entity)
        {
            return _repo.MergeAndFlush(entity);
        }
        void IBelriZoModelWriter.DeleteAndFlush(IVirtualFile entity)
        {
            _repo.DeleteAndFlush(entity);
        }
        void IBelriZoModelWriter.DeleteVirtualFileByIdAndFlush(Guid id)
        {
            // Same three-step order. Moving Flush ahead of Delete would leave this file's deletion
            // unflushed on return.
            var item = _repo.Single<IVirtualFile>(id);
            _repo.Delete(item);
            _repo.Flush();
        }
        void IBelriZoModelWriter.LockVirtualFileTable()
        {
            _repo.Lock<IVirtualFile>(TableLockLevel.IntentShared);
        }
        void IBelriZoModelWriter.LockVirtualFileTable(TableLockLevel lockLevel)
        {
            _repo.Lock<IVirtualFile>(lockLevel);
        }
        #endregion
        #region VirtualFileData
        /// <summary>
        /// A queryable over IVirtualFileData, rebuilt from _repo.Linq on every get.
        /// </summary>
        IQueryable<IVirtualFileData> IBelriZoModelReaderBase.VirtualFileDatves
        {
            get
            {
                return _repo.Linq<IVirtualFileData>();
            }
        }
        NHibernate.ICriteria IBelriZoModelReaderBase.VirtualFileDataCriteriaQuery()
        {
            return _repo.Criteria<IVirtualFileData>();
        }
        IReadOnlyList<IVirtualFileData> IBelriZoModelReaderBase.ListVirtualFileDatves()
        {
            // Read-only wrapper over _repo.List's result. The element order is whatever _repo.List
            // produced, since nothing here sorts.
            return new System.Collections.ObjectModel.ReadOnlyCollection<IVirtualFileData>(_repo.List<IVirtualFileData>());
        }
        bool IBelriZoModelReaderBase.AnyVirtualFileDatves()
        {
            return _repo.Any<IVirtualFileData>();
        }
        long IBelriZoModelReaderBase.CountVirtualFileDatves()
        {
            return _repo.Count<IVirtualFileData>();
        }
        IVirtualFileData IBelriZoModelReaderBase.SingleVirtualFileData()
        {
            return _repo.Single<IVirtualFileData>();
        }
        IVirtualFileData IBelriZoModelReaderBase.SingleVirtualFileData(Guid id)
        {
            // For a missing id the caller receives _repo.New's IVirtualFileData. When a miss must
            // be told apart from a hit, test SingleOrDefaultVirtualFileData's result for null
            // instead.
            return _repo.SingleOrDefault<IVirtualFileData>(id) ?? _repo.New<IVirtualFileData>();
        }
        IVirtualFileData IBelriZoModelReaderBase.SingleOrDefaultVirtualFileData(Guid id)
        {
            return _repo.SingleOrDefault<IVirtualFileData>(id);
        }
        IVirtualFileData IBelriZoModelReaderBase.NewVirtualFileData()
        {
            return _repo.New<IVirtualFileData>();
        }
        IVirtualFileData IBelriZoModelReader.VirtualFileDataProxy(Guid id)
        {
            return _repo.GetProxy<IVirtualFileData>(id);
        }
        /// <summary>
        /// Qualified with global:: like the other IBelriZoModelWriterBase members that take
        /// Pleasant.VirtualFileSystem types.
        /// </summary>
        void IBelriZoModelWriterBase.Create(global::Pleasant.VirtualFileSystem.IVirtualFileData entity)
        {
            _repo.Create(entity);
        }
        void IBelriZoModelWriterBase.Update(global::Pleasant.VirtualFileSystem.IVirtualFileData entity)
        {
            _repo.Update(entity);
        }
        void IBelriZoModelWriterBase.Delete(global::Pleasant.VirtualFileSystem.IVirtualFileData entity)
        {
            _repo.Delete(entity);
        }
        void IBelriZoModelWriterBase.DeleteVirtualFileDataById(Guid id)
        {
            // The lookup result is deleted without a Flush. DeleteVirtualFileDataByIdAndFlush is
            // the variant that flushes before returning.
            var item = _repo.Single<IVirtualFileData>(id);
            _repo.Delete(item);
        }
        void IBelriZoModelWriter.Create(IVirtualFileData entity,Guid id)
        {
            _repo.Create(entity, id);
        }
        void IBelriZoModelWriter.CreateAndFlush(IVirtualFileData entity)
        {
            _repo.CreateAndFlush(entity);
        }
        void IBelriZoModelWriter.CreateAndFlush(IVirtualFileData entity, Guid id)
        {
            _repo.CreateAndFlush(entity, id);
        }
        void IBelriZoModelWriter.UpdateAndFlush(IVirtualFileData entity)
        {
            _repo.UpdateAndFlush(entity);
        }
        void IBelriZoModelWriter.Save(IVirtualFileData entity)
        {
            _repo.Save(entity);
        }
        void IBelriZoModelWriter.SaveAndFlush(IVirtualFileData entity)
        {
            _repo.SaveAndFlush(entity);
        }
        IVirtualFileData IBelriZoModelWriter.Merge(IVirtualFileData entity)
        {
            return _repo.Merge(entity);
        }
        IVirtualFileData IBelriZoModelWriter.MergeAndFlush(IVirtualFileData entity)
        {
            return _repo.MergeAndFlush(entity);
        }
        void IBelriZoModelWriter.DeleteAndFlush(IVirtualFileData entity)
        {
            _repo.DeleteAndFlush(entity);
        }
        void IBelriZoModelWriter.DeleteVirtualFileDataByIdAndFlush(Guid id)
        {
            var item = _repo.Single<IVirtualFileData>(id);
            _repo.Delete(item);
            _repo.Flush();
        }
        void IBelriZoModelWriter.LockVirtualFileDataTable()
        {
            // IntentShared is the default here too, as in every other parameterless Lock member in
            // this class.
            _repo.Lock<IVirtualFileData>(TableLockLevel.IntentShared);
        }
        void IBelriZoModelWriter.LockVirtualFileDataTable(TableLockLevel lockLevel)
        {
            _repo.Lock<IVirtualFileData>(lockLevel);
        }
        #endregion
        #region VirtualFileMetadata
        /// <summary>
        /// This region has only the read members. The class still compiles only if
        /// IBelriZoModelReaderBase declares nothing else for this type.
        /// </summary>
        IQueryable<IVirtualFileMetadata> IBelriZoModelReaderBase.VirtualFileMetadatves
        {
            get
            {
                // A fresh queryable from _repo.Linq on each get, as in the other regions.
                return _repo.Linq<IVirtualFileMetadata>();
            }
        }
        /// <summary>
        /// Criteria entry point for IVirtualFileMetadata, returned untouched so callers can add
        /// NHibernate restrictions.
        /// </summary>
        NHibernate.ICriteria IBelriZoModelReaderBase.VirtualFileMetadataCriteriaQuery()
        {
            return _repo.Criteria<IVirtualFileMetadata>();
        }
        IReadOnlyList<IVirtualFileMetadata> IBelriZoModelReaderBase.ListVirtualFileMetadatves()
        {
            // Same read-only wrapping as the other List members. A null from _repo.List would make
            // ReadOnlyCollection throw.
            return new System.Collections.ObjectModel.ReadOnlyCollection<IVirtualFileMetadata>(_repo.List<IVirtualFileMetadata>());
        }
        bool IBelriZoModelReaderBase.AnyVirtualFileMetadatves()
        {
            return _repo.Any<IVirtualFileMetadata>();
        }
        long IBelriZoModelReaderBase.CountVirtualFileMetadatves()
        {
            // Returns the count as a long from _repo.Count. AnyVirtualFileMetadatves above answers
            // whether any rows exist without needing a total.
            return _repo.Count<IVirtualFileMetadata>();
        }
        #endregion
    }
}
