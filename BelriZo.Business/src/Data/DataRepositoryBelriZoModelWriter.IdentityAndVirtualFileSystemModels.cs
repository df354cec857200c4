/*
 * Implements the identity and virtual file system parts of the model reader and writer interfaces
 * for user options, user directories, virtual directories and virtual files by forwarding each
 * call to the _repo field, with the entity interface as the type argument. Readers offer LINQ and
 * Criteria queries, list, any, count, single, new and proxy lookups. Writers offer create, update,
 * save, merge and delete, each in a plain form and a form whose name ends in AndFlush, plus table
 * locks. All members are explicit interface implementations, so callers reach them only through an
 * interface reference such as IIdentityModelWriter, never through the class type itself. Every
 * member here works on the same _repo instance, so creates, deletes and flushes issued through
 * different interfaces act on shared repository state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BeltaTor.Model;
using Pleasant.VirtualFileSystem;
using MelveTec;
using MelveTec.Typed;
using Pleasant.Processing.Database;
using Pleasant.Templating;
using NHibernate;
using NHibernate.Criterion;

namespace BelriZo.Business.Data
{
    internal sealed partial class DataRepositoryBelriZoModelWriter : IBelriZoModelWriter, IWriter, IWriterBase, IReader, IReaderBase, IDisposable, IBelriZoModelWriterBase, IBelriZoModelReaderBase, IIdentityModelReaderBase, IVirtualFileSystemModelReaderBase, IProcessingModelReaderBase, ITemplatingModelReaderBase, IIdentityModelWriterBase, IVirtualFileSystemModelWriterBase, IProcessingModelWriterBase, ITemplatingModelWriterBase, IBelriZoModelReader, IIdentityModelReader, IVirtualFileSystemModelReader, IProcessingModelReader, ITemplatingModelReader, IIdentityModelWriter, IVirtualFileSystemModelWriter, IProcessingModelWriter, ITemplatingModelWriter
    {
        #region IIdentityModelReaderBase Members
        
        global::BeltaTor.Model.IUserOptions IIdentityModelReaderBase.SingleOrDefaultUserOptions(System.Guid id)
        {
            // The result of _repo.SingleOrDefault is returned unchanged, so an unknown id gives
            // the caller whatever that call yields for no match, with no fallback to a new
            // instance as in the directory and file Single(id) lookups.
            return _repo.SingleOrDefault<IUserOptions>(id);
        }
        
        global::BeltaTor.Model.IUserOptions IIdentityModelReaderBase.NewUserOptions()
        {
            // The repository supplies the instance because only the IUserOptions interface, not a
            // concrete class, is named in this code.
            return _repo.New<IUserOptions>();
        }
        
        global::BeltaTor.Model.IUserOptions IIdentityModelReader.UserOptionsProxy(System.Guid id)
        {
            // Proxy lookups belong to IIdentityModelReader rather than the base reader, and the id
            // is passed through untouched.
            return _repo.GetProxy<IUserOptions>(id);
        }
        
        void IIdentityModelWriterBase.Create(global::BeltaTor.Model.IUserOptions entity)
        {
            // This base writer overload takes no id; the IIdentityModelWriter overload further
            // down hands an explicit id to _repo.Create.
            _repo.Create(entity);
        }
        
        void IIdentityModelWriterBase.Update(global::BeltaTor.Model.IUserOptions entity)
        {
            _repo.Update(entity);
        }
        
        void IIdentityModelWriterBase.Delete(global::BeltaTor.Model.IUserOptions entity)
        {
            _repo.Delete(entity);
        }
        
        void IIdentityModelWriterBase.DeleteUserOptionsById(System.Guid id)
        {
            // The entity is loaded with Single rather than SingleOrDefault and goes straight to
            // Delete with no null check, so the outcome for an unknown id is whatever _repo.Single
            // does.
            var entity = _repo.Single<IUserOptions>(id);
            _repo.Delete(entity);
        }
        
        void IIdentityModelWriter.Create(global::BeltaTor.Model.IUserOptions entity, System.Guid id)
        {
            // Passes the caller's id to _repo.Create alongside the entity, unlike the base writer
            // overload, which sends the entity alone.
            _repo.Create(entity, id);
        }
        
        void IIdentityModelWriter.CreateAndFlush(global::BeltaTor.Model.IUserOptions entity)
        {
            // Calls the repository's combined create-and-flush method instead of Create followed
            // by a separate Flush.
            _repo.CreateAndFlush(entity);
        }
        
        void IIdentityModelWriter.CreateAndFlush(global::BeltaTor.Model.IUserOptions entity, System.Guid id)
        {
            _repo.CreateAndFlush(entity, id);
        }
        
        void IIdentityModelWriter.UpdateAndFlush(global::BeltaTor.Model.IUserOptions entity)
        {
            _repo.UpdateAndFlush(entity);
        }
        
        void IIdentityModelWriter.Save(global::BeltaTor.Model.IUserOptions entity)
        {
            _repo.Save(entity);
        }
        
        void IIdentityModelWriter.SaveAndFlush(global::BeltaTor.Model.IUserOptions entity)
        {
            _repo.SaveAndFlush(entity);
        }
        
        /// <summary>
        /// The caller gets the value that _repo.Merge returns rather than the entity argument, so
        /// code that continues to work with the merged entity should use the returned reference.
        /// </summary>
        global::BeltaTor.Model.IUserOptions IIdentityModelWriter.Merge(global::BeltaTor.Model.IUserOptions entity)
        {
            return _repo.Merge(entity);
        }
        
        global::BeltaTor.Model.IUserOptions IIdentityModelWriter.MergeAndFlush(global::BeltaTor.Model.IUserOptions entity)
        {
            return _repo.MergeAndFlush(entity);
        }
        
        void IIdentityModelWriter.DeleteAndFlush(global::BeltaTor.Model.IUserOptions entity)
        {
            _repo.DeleteAndFlush(entity);
        }
        
        void IIdentityModelWriter.DeleteUserOptionsByIdAndFlush(System.Guid id)
        {
            // Same lookup as the base writer's by-id delete, followed by an explicit Flush.
            var entity = _repo.Single<IUserOptions>(id);
            _repo.Delete(entity);
            // Flush comes after Delete so that the deletion is among the changes it pushes;
            // reversing the two would leave the delete waiting for some later flush.
            _repo.Flush();
        }
        
        void IIdentityModelWriter.LockUserOptionsTable()
        {
            // The parameterless overload always locks at TableLockLevel.Read; use the overload
            // below for any other level.
            _repo.Lock<IUserOptions>(TableLockLevel.Read);
        }
        
        void IIdentityModelWriter.LockUserOptionsTable(TableLockLevel lockLevel)
        {
            // The caller chooses the lock level; it is forwarded to _repo.Lock for the
            // IUserOptions type unchanged.
            _repo.Lock<IUserOptions>(lockLevel);
        }
        
        IQueryable<global::BeltaTor.Model.IUserDirectory> IIdentityModelReaderBase.UserDirectories
        {
            get
            {
                // A new query is requested from _repo each time the property is read, and callers
                // add Where, OrderBy and similar operators on the returned IQueryable.
                return _repo.Linq<IUserDirectory>();
            }
        }
        
        ICriteria IIdentityModelReaderBase.UserDirectoryCriteriaQuery()
        {
            // An empty ICriterion array is passed, so the returned ICriteria carries no
            // restrictions of its own and the caller adds whatever filtering it needs.
            return _repo.Criteria<IUserDirectory>(new ICriterion[0]);
        }
        
        IReadOnlyList<global::BeltaTor.Model.IUserDirectory> IIdentityModelReaderBase.ListUserDirectories()
        {
            // Wrapping the list in a ReadOnlyCollection stops callers from adding or removing
            // items through the returned IReadOnlyList.
            return new ReadOnlyCollection<IUserDirectory>(_repo.List<IUserDirectory>());
        }
        
        Boolean IIdentityModelReaderBase.AnyUserDirectories()
        {
            // Answers only whether at least one user directory exists, delegating to _repo.Any
            // instead of loading the list.
            return _repo.Any<IUserDirectory>();
        }
        
        Int64 IIdentityModelReaderBase.CountUserDirectories()
        {
            // The count comes back as Int64, matching the return type of _repo.Count.
            return _repo.Count<IUserDirectory>();
        }
        
        global::BeltaTor.Model.IUserDirectory IIdentityModelReaderBase.SingleUserDirectory()
        {
            // Takes no id and selects by type alone; what happens when there are zero or several
            // user directories is decided by _repo.Single.
            return _repo.Single<IUserDirectory>();
        }
        
        global::BeltaTor.Model.IUserDirectory IIdentityModelReaderBase.SingleUserDirectory(System.Guid id)
        {
            // When SingleOrDefault yields null, the ?? operator returns a fresh instance from New
            // instead, so for an id that matches nothing the caller gets a new user directory
            // rather than null, and must not take a non-null result as proof that the id exists.
            return _repo.SingleOrDefault<IUserDirectory>(id) ?? _repo.New<IUserDirectory>();
        }
        
        global::BeltaTor.Model.IUserDirectory IIdentityModelReaderBase.SingleOrDefaultUserDirectory(System.Guid id)
        {
            // Unlike SingleUserDirectory(id), this returns the SingleOrDefault result as is, so
            // callers that need to detect a missing id should use this one.
            return _repo.SingleOrDefault<IUserDirectory>(id);
        }
        
        global::BeltaTor.Model.IUserDirectory IIdentityModelReaderBase.NewUserDirectory()
        {
            return _repo.New<IUserDirectory>();
        }
        
        global::BeltaTor.Model.IUserDirectory IIdentityModelReader.UserDirectoryProxy(System.Guid id)
        {
            // Forwards the id to _repo.GetProxy; unlike SingleOrDefaultUserDirectory, it never
            // calls SingleOrDefault or New.
            return _repo.GetProxy<IUserDirectory>(id);
        }
        
        void IIdentityModelWriterBase.Create(global::BeltaTor.Model.IUserDirectory entity)
        {
            _repo.Create(entity);
        }
        
        void IIdentityModelWriterBase.Update(global::BeltaTor.Model.IUserDirectory entity)
        {
            _repo.Update(entity);
        }
        
        void IIdentityModelWriterBase.Delete(global::BeltaTor.Model.IUserDirectory entity)
        {
            _repo.Delete(entity);
        }
        
        void IIdentityModelWriterBase.DeleteUserDirectoryById(System.Guid id)
        {
            // As with user options, Single is used and its result is passed directly to Delete
            // without a null check.
            var entity = _repo.Single<IUserDirectory>(id);
            _repo.Delete(entity);
        }
        
        void IIdentityModelWriter.Create(global::BeltaTor.Model.IUserDirectory entity, System.Guid id)
        {
            _repo.Create(entity, id);
        }
        
        void IIdentityModelWriter.CreateAndFlush(global::BeltaTor.Model.IUserDirectory entity)
        {
            _repo.CreateAndFlush(entity);
        }
        
        void IIdentityModelWriter.CreateAndFlush(global::BeltaTor.Model.IUserDirectory entity, System.Guid id)
        {
            // The explicit-id and flushing behaviours are combined in a single repository call.
            _repo.CreateAndFlush(entity, id);
        }
        
        void IIdentityModelWriter.UpdateAndFlush(global::BeltaTor.Model.IUserDirectory entity)
        {
            _repo.UpdateAndFlush(entity);
        }
        
        void IIdentityModelWriter.Save(global::BeltaTor.Model.IUserDirectory entity)
        {
            _repo.Save(entity);
        }
        
        void IIdentityModelWriter.SaveAndFlush(global::BeltaTor.Model.IUserDirectory entity)
        {
            _repo.SaveAndFlush(entity);
        }
        
        global::BeltaTor.Model.IUserDirectory IIdentityModelWriter.Merge(global::BeltaTor.Model.IUserDirectory entity)
        {
            // Returns _repo.Merge's result, which callers should keep in place of the entity they
            // passed in.
            return _repo.Merge(entity);
        }
        
        global::BeltaTor.Model.IUserDirectory IIdentityModelWriter.MergeAndFlush(global::BeltaTor.Model.IUserDirectory entity)
        {
            return _repo.MergeAndFlush(entity);
        }
        
        void IIdentityModelWriter.DeleteAndFlush(global::BeltaTor.Model.IUserDirectory entity)
        {
            _repo.DeleteAndFlush(entity);
        }
        
        void IIdentityModelWriter.DeleteUserDirectoryByIdAndFlush(System.Guid id)
        {
            // Lookup, Delete and Flush run in this order; the same sequence is used for every
            // entity type in this class.
            var entity = _repo.Single<IUserDirectory>(id);
            _repo.Delete(entity);
            _repo.Flush();
        }
        
        void IIdentityModelWriter.LockUserDirectoryTable()
        {
            // The default lock level is Read, as it is for each Lock*Table overload without a
            // parameter.
            _repo.Lock<IUserDirectory>(TableLockLevel.Read);
        }
        
        void IIdentityModelWriter.LockUserDirectoryTable(TableLockLevel lockLevel)
        {
            _repo.Lock<IUserDirectory>(lockLevel);
        }
        #endregion
        
        #region IVirtualFileSystemModelReaderBase Members
        
        IQueryable<global::Pleasant.VirtualFileSystem.IVirtualDirectory> IVirtualFileSystemModelReaderBase.VirtualDirectories
        {
            get
            {
                // Each read returns a new query from _repo.Linq for virtual directories, to be
                // composed further by the caller.
                return _repo.Linq<IVirtualDirectory>();
            }
        }
        
        ICriteria IVirtualFileSystemModelReaderBase.VirtualDirectoryCriteriaQuery()
        {
            // Starts a Criteria query for virtual directories with no restrictions applied.
            return _repo.Criteria<IVirtualDirectory>(new ICriterion[0]);
        }
        
        IReadOnlyList<global::Pleasant.VirtualFileSystem.IVirtualDirectory> IVirtualFileSystemModelReaderBase.ListVirtualDirectories()
        {
            // The list from _repo is wrapped read-only; callers that need to change it must copy
            // it first.
            return new ReadOnlyCollection<IVirtualDirectory>(_repo.List<IVirtualDirectory>());
        }
        
        Boolean IVirtualFileSystemModelReaderBase.AnyVirtualDirectories()
        {
            return _repo.Any<IVirtualDirectory>();
        }
        
        Int64 IVirtualFileSystemModelReaderBase.CountVirtualDirectories()
        {
            return _repo.Count<IVirtualDirectory>();
        }
        
        global::Pleasant.VirtualFileSystem.IVirtualDirectory IVirtualFileSystemModelReaderBase.SingleVirtualDirectory()
        {
            // Selection is by type alone, so the result depends on how many virtual directories
            // _repo.Single finds.
            return _repo.Single<IVirtualDirectory>();
        }
        
        global::Pleasant.VirtualFileSystem.IVirtualDirectory IVirtualFileSystemModelReaderBase.SingleVirtualDirectory(System.Guid id)
        {
            // Falls back to New when no virtual directory matches the id, so the result is a new
            // object rather than null for an unknown id.
            return _repo.SingleOrDefault<IVirtualDirectory>(id) ?? _repo.New<IVirtualDirectory>();
        }
        
        global::Pleasant.VirtualFileSystem.IVirtualDirectory IVirtualFileSystemModelReaderBase.SingleOrDefaultVirtualDirectory(System.Guid id)
        {
            // Returns null-capable results unchanged, leaving the null check to the caller.
            return _repo.SingleOrDefault<IVirtualDirectory>(id);
        }
        
        global::Pleasant.VirtualFileSystem.IVirtualDirectory IVirtualFileSystemModelReaderBase.NewVirtualDirectory()
        {
            return _repo.New<IVirtualDirectory>();
        }
        
        global::Pleasant.VirtualFileSystem.IVirtualDirectory IVirtualFileSystemModelReader.VirtualDirectoryProxy(System.Guid id)
        {
            return _repo.GetProxy<IVirtualDirectory>(id);
        }
        
        void IVirtualFileSystemModelWriterBase.Create(global::Pleasant.VirtualFileSystem.IVirtualDirectory entity)
        {
            _repo.Create(entity);
        }
        
        void IVirtualFileSystemModelWriterBase.Update(global::Pleasant.VirtualFileSystem.IVirtualDirectory entity)
        {
            _repo.Update(entity);
        }
        
        void IVirtualFileSystemModelWriterBase.Delete(global::Pleasant.VirtualFileSystem.IVirtualDirectory entity)
        {
            _repo.Delete(entity);
        }
        
        void IVirtualFileSystemModelWriterBase.DeleteVirtualDirectoryById(System.Guid id)
        {
            // The entity is fetched with Single and deleted without a flush; any flushing is left
            // to the caller.
            var entity = _repo.Single<IVirtualDirectory>(id);
            _repo.Delete(entity);
        }
        
        void IVirtualFileSystemModelWriter.Create(global::Pleasant.VirtualFileSystem.IVirtualDirectory entity, System.Guid id)
        {
            _repo.Create(entity, id);
        }
        
        void IVirtualFileSystemModelWriter.CreateAndFlush(global::Pleasant.VirtualFileSystem.IVirtualDirectory entity)
        {
            _repo.CreateAndFlush(entity);
        }
        
        void IVirtualFileSystemModelWriter.CreateAndFlush(global::Pleasant.VirtualFileSystem.IVirtualDirectory entity, System.Guid id)
        {
            // Creates with a caller-supplied id and flushes in one repository call.
            _repo.CreateAndFlush(entity, id);
        }
        
        void IVirtualFileSystemModelWriter.UpdateAndFlush(global::Pleasant.VirtualFileSystem.IVirtualDirectory entity)
        {
            _repo.UpdateAndFlush(entity);
        }
        
        void IVirtualFileSystemModelWriter.Save(global::Pleasant.VirtualFileSystem.IVirtualDirectory entity)
        {
            _repo.Save(entity);
        }
        
        void IVirtualFileSystemModelWriter.SaveAndFlush(global::Pleasant.VirtualFileSystem.IVirtualDirectory entity)
        {
            _repo.SaveAndFlush(entity);
        }
        
        global::Pleasant.VirtualFileSystem.IVirtualDirectory IVirtualFileSystemModelWriter.Merge(global::Pleasant.VirtualFileSystem.IVirtualDirectory entity)
        {
            // The merged result returned by _repo is what the caller receives, not the argument.
            return _repo.Merge(entity);
        }
        
        global::Pleasant.VirtualFileSystem.IVirtualDirectory IVirtualFileSystemModelWriter.MergeAndFlush(global::Pleasant.VirtualFileSystem.IVirtualDirectory entity)
        {
            return _repo.MergeAndFlush(entity);
        }
        
        void IVirtualFileSystemModelWriter.DeleteAndFlush(global::Pleasant.VirtualFileSystem.IVirtualDirectory entity)
        {
            _repo.DeleteAndFlush(entity);
        }
        
        void IVirtualFileSystemModelWriter.DeleteVirtualDirectoryByIdAndFlush(System.Guid id)
        {
            // Deletes by id and then flushes, in the same order as the identity by-id-and-flush
            // deletes.
            var entity = _repo.Single<IVirtualDirectory>(id);
            _repo.Delete(entity);
            _repo.Flush();
        }
        
        void IVirtualFileSystemModelWriter.LockVirtualDirectoryTable()
        {
            // Locks the virtual directory table at Read when no level is given.
            _repo.Lock<IVirtualDirectory>(TableLockLevel.Read);
        }
        
        void IVirtualFileSystemModelWriter.LockVirtualDirectoryTable(TableLockLevel lockLevel)
        {
            _repo.Lock<IVirtualDirectory>(lockLevel);
        }
        
        IQueryable<global::Pleasant.VirtualFileSystem.IVirtualFile> IVirtualFileSystemModelReaderBase.VirtualFilves
        {
            get
            {
                // The property name is used as the interface declares it; each read returns a new
                // LINQ query from _repo for IVirtualFile.
                return _repo.Linq<IVirtualFile>();
            }
        }
        
        ICriteria IVirtualFileSystemModelReaderBase.VirtualFileCriteriaQuery()
        {
            // The empty criterion array leaves the virtual file Criteria query unfiltered until
            // the caller adds restrictions.
            return _repo.Criteria<IVirtualFile>(new ICriterion[0]);
        }
        
        IReadOnlyList<global::Pleasant.VirtualFileSystem.IVirtualFile> IVirtualFileSystemModelReaderBase.ListVirtualFilves()
        {
            // Callers cannot add or remove virtual files through the returned list.
            return new ReadOnlyCollection<IVirtualFile>(_repo.List<IVirtualFile>());
        }
        
        Boolean IVirtualFileSystemModelReaderBase.AnyVirtualFilves()
        {
            return _repo.Any<IVirtualFile>();
        }
        
        Int64 IVirtualFileSystemModelReaderBase.CountVirtualFilves()
        {
            // The Int64 total comes straight from _repo.Count for IVirtualFile.
            return _repo.Count<IVirtualFile>();
        }
        
        global::Pleasant.VirtualFileSystem.IVirtualFile IVirtualFileSystemModelReaderBase.SingleVirtualFile()
        {
            return _repo.Single<IVirtualFile>();
        }
        
        global::Pleasant.VirtualFileSystem.IVirtualFile IVirtualFileSystemModelReaderBase.SingleVirtualFile(System.Guid id)
        {
            // Behaves like the other Single(id) lookups: a virtual file id that matches nothing
            // returns a new IVirtualFile from New, not null.
            return _repo.SingleOrDefault<IVirtualFile>(id) ?? _repo.New<IVirtualFile>();
        }
        
        global::Pleasant.VirtualFileSystem.IVirtualFile IVirtualFileSystemModelReaderBase.SingleOrDefaultVirtualFile(System.Guid id)
        {
            // Use this rather than SingleVirtualFile(id) to tell a missing virtual file from an
            // existing one, since it can return null.
            return _repo.SingleOrDefault<IVirtualFile>(id);
        }
        
        global::Pleasant.VirtualFileSystem.IVirtualFile IVirtualFileSystemModelReaderBase.NewVirtualFile()
        {
            return _repo.New<IVirtualFile>();
        }
        
        global::Pleasant.VirtualFileSystem.IVirtualFile IVirtualFileSystemModelReader.VirtualFileProxy(System.Guid id)
        {
            return _repo.GetProxy<IVirtualFile>(id);
        }
        
        void IVirtualFileSystemModelWriterBase.Create(global::Pleasant.VirtualFileSystem.IVirtualFile entity)
        {
            _repo.Create(entity);
        }
        
        void IVirtualFileSystemModelWriterBase.Update(global::Pleasant.VirtualFileSystem.IVirtualFile entity)
        {
            _repo.Update(entity);
        }
        
        void IVirtualFileSystemModelWriterBase.Delete(global::Pleasant.VirtualFileSystem.IVirtualFile entity)
        {
            _repo.Delete(entity);
        }
        
        void IVirtualFileSystemModelWriterBase.DeleteVirtualFileById(System.Guid id)
        {
            // The file is loaded with Single and passed to Delete; no flush happens here.
            var entity = _repo.Single<IVirtualFile>(id);
            _repo.Delete(entity);
        }
        
        void IVirtualFileSystemModelWriter.Create(global::Pleasant.VirtualFileSystem.IVirtualFile entity, System.Guid id)
        {
            _repo.Create(entity, id);
        }
        
        void IVirtualFileSystemModelWriter.CreateAndFlush(global::Pleasant.VirtualFileSystem.IVirtualFile entity)
        {
            _repo.CreateAndFlush(entity);
        }
        
        void IVirtualFileSystemModelWriter.CreateAndFlush(global::Pleasant.VirtualFileSystem.IVirtualFile entity, System.Guid id)
        {
            _repo.CreateAndFlush(entity, id);
        }
        
        void IVirtualFileSystemModelWriter.UpdateAndFlush(global::Pleasant.VirtualFileSystem.IVirtualFile entity)
        {
            _repo.UpdateAndFlush(entity);
        }
        
        void IVirtualFileSystemModelWriter.Save(global::Pleasant.VirtualFileSystem.IVirtualFile entity)
        {
            _repo.Save(entity);
        }
        
        void IVirtualFileSystemModelWriter.SaveAndFlush(global::Pleasant.VirtualFileSystem.IVirtualFile entity)
        {
            _repo.SaveAndFlush(entity);
        }
        
        global::Pleasant.VirtualFileSystem.IVirtualFile IVirtualFileSystemModelWriter.Merge(global::Pleasant.VirtualFileSystem.IVirtualFile entity)
        {
            // Callers receive the virtual file that _repo.Merge returns.
            return _repo.Merge(entity);
        }
        
        global::Pleasant.VirtualFileSystem.IVirtualFile IVirtualFileSystemModelWriter.MergeAndFlush(global::Pleasant.VirtualFileSystem.IVirtualFile entity)
        {
            return _repo.MergeAndFlush(entity);
        }
        
        void IVirtualFileSystemModelWriter.DeleteAndFlush(global::Pleasant.VirtualFileSystem.IVirtualFile entity)
        {
            _repo.DeleteAndFlush(entity);
        }
        
        void IVirtualFileSystemModelWriter.DeleteVirtualFileByIdAndFlush(System.Guid id)
        {
            // The lookup and delete match DeleteVirtualFileById, with Flush added last so the
            // deletion is sent along with other pending changes.
            var entity = _repo.Single<IVirtualFile>(id);
            _repo.Delete(entity);
            _repo.Flush();
        }
        
        void IVirtualFileSystemModelWriter.LockVirtualFileTable()
        {
            // Read is the default lock level for the virtual file table.
            _repo.Lock<IVirtualFile>(TableLockLevel.Read);
        }
        
        void IVirtualFileSystemModelWriter.LockVirtualFileTable(TableLockLevel lockLevel)
        {
            // The lock level chosen by the caller goes straight to _repo.Lock for IVirtualFile.
            _repo.Lock<IVirtualFile>(lockLevel);
        }
        #endregion
    }
}
