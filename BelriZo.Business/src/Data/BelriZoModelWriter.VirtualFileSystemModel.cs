/*
 * Maps each entity-specific member of the identity, virtual file system and processing reader and
 * writer interfaces onto the generic TypedWriter base. This gives callers typed operations for
 * user directories, virtual directories, files, file data, file metadata and task action
 * configurations. Every member is an explicit interface implementation whose body is a single base
 * call, with the entity interface either given as the type argument or inferred from the
 * parameter. No state is held in this part of the class, so session, flushing, locking and query
 * behaviour all come from the base methods. Each entity gets the same block of members, differing
 * only in the type used.
 */
namespace BelriZo.Business.Data
{
    using NHibernate.Criterion;
    using MelveTec;
    using MelveTec.Typed;
    using BeltaTor.Model;
    using Pleasant.Processing.Database;
    using Pleasant.Templating;
    using Pleasant.VirtualFileSystem;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    internal sealed partial class BelriZoModelWriter : TypedWriter, IBelriZoModelWriter
    {
		#region IIdentityModelWriter Members

		/// <summary>
		/// As an explicit implementation, this is reachable only through an IIdentityModelWriter
		/// reference, not through BelriZoModelWriter directly. The type argument is spelled out, so
		/// the base Merge is bound to IUserDirectory even if the object's runtime class implements
		/// other entity interfaces too. Whether the returned object is the argument itself is
		/// decided by the base.
		/// </summary>
		global::BeltaTor.Model.IUserDirectory IIdentityModelWriter.Merge(global::BeltaTor.Model.IUserDirectory entity)
        {
            return base.Merge<global::BeltaTor.Model.IUserDirectory>(entity);
        }

        /// <summary>
        /// Differs from Merge only in calling base.MergeAndFlush, so any difference in when changes
        /// reach the database comes from the base method, not from this wrapper.
        /// </summary>
        global::BeltaTor.Model.IUserDirectory IIdentityModelWriter.MergeAndFlush(global::BeltaTor.Model.IUserDirectory entity)
        {
            return base.MergeAndFlush<global::BeltaTor.Model.IUserDirectory>(entity);
        }

        /// <summary>
        /// The type argument is inferred from the IUserDirectory parameter, so the static type of
        /// the argument, not its runtime type, selects the generic instantiation.
        /// </summary>
        void IIdentityModelWriter.DeleteAndFlush(global::BeltaTor.Model.IUserDirectory entity)
        {
            base.DeleteAndFlush(entity);
        }

        /// <summary>
        /// IUserDirectory must be named explicitly because a Guid gives the compiler nothing to
        /// infer an entity type from; the call would not compile without it.
        /// </summary>
        void IIdentityModelWriter.DeleteUserDirectoryByIdAndFlush(Guid id)
        {
            base.DeleteByIdAndFlush<IUserDirectory>(id);
        }

        /// <summary>
        /// Both lock overloads lock the IUserDirectory mapping. With this one, the lock level used
        /// is whatever base.Lock applies when no level is given.
        /// </summary>
        void IIdentityModelWriter.LockUserDirectoryTable()
        {
            base.Lock<IUserDirectory>();
        }

        /// <summary>
        /// Passes the caller's TableLockLevel through unchanged; any checking of the value happens
        /// in the base.
        /// </summary>
        void IIdentityModelWriter.LockUserDirectoryTable(TableLockLevel lockLevel)
        {
            base.Lock<IUserDirectory>(lockLevel);
        }
		#endregion

		#region IVirtualFileSystemModelReader Members

        /// <summary>
        /// Returns the base LINQ source for IVirtualDirectory on every access, and nothing is
        /// cached in this class. Because it is an IQueryable, filters and projections a caller adds
        /// are composed before enumeration, so the provider can translate them into the query
        /// instead of applying them in memory.
        /// </summary>
        IQueryable<global::Pleasant.VirtualFileSystem.IVirtualDirectory> IVirtualFileSystemModelReaderBase.VirtualDirectories
        {
            get
            {
                return base.Linq<IVirtualDirectory>();
            }
        }

        /// <summary>
        /// Returns an NHibernate ICriteria for the directory mapping. The caller adds restrictions
        /// and ordering, and nothing runs until List or UniqueResult is called on the result.
        /// </summary>
        NHibernate.ICriteria IVirtualFileSystemModelReaderBase.VirtualDirectoryCriteriaQuery()
        {
            return base.Criteria<IVirtualDirectory>();
        }

        /// <summary>
        /// Materialises the directories as an IReadOnlyList, so callers cannot add or remove items
        /// through the returned interface. No filter is applied here, so the list holds everything
        /// base.List returns.
        /// </summary>
        IReadOnlyList<global::Pleasant.VirtualFileSystem.IVirtualDirectory> IVirtualFileSystemModelReaderBase.ListVirtualDirectories()
        {
            return base.List<IVirtualDirectory>();
        }

        /// <summary>
        /// Answers existence directly from the base, without listing rows through this class, which
        /// is cheaper in intent than comparing CountVirtualDirectories with zero.
        /// </summary>
        bool IVirtualFileSystemModelReaderBase.AnyVirtualDirectories()
        {
            return base.Any<IVirtualDirectory>();
        }

        /// <summary>
        /// Returns long, so totals larger than int.MaxValue can be represented.
        /// </summary>
        long IVirtualFileSystemModelReaderBase.CountVirtualDirectories()
        {
            return base.Count<IVirtualDirectory>();
        }

        /// <summary>
        /// The parameterless Single takes no id, so which directory it yields, and what happens
        /// with zero or several rows, is decided by base.Single alone.
        /// </summary>
        global::Pleasant.VirtualFileSystem.IVirtualDirectory IVirtualFileSystemModelReaderBase.SingleVirtualDirectory()
        {
            return base.Single<IVirtualDirectory>();
        }

        global::Pleasant.VirtualFileSystem.IVirtualDirectory IVirtualFileSystemModelReaderBase.SingleVirtualDirectory(Guid id)
        {
            return base.Single<IVirtualDirectory>(id);
        }

        /// <summary>
        /// Differs from SingleVirtualDirectory(id) only in calling SingleOrDefault. Any difference
        /// in behaviour for an id with no row comes from the base, so check TypedWriter before
        /// relying on a particular result.
        /// </summary>
        global::Pleasant.VirtualFileSystem.IVirtualDirectory IVirtualFileSystemModelReaderBase.SingleOrDefaultVirtualDirectory(Guid id)
        {
            return base.SingleOrDefault<IVirtualDirectory>(id);
        }

        /// <summary>
        /// Returns whatever base.New produces, typed as IVirtualDirectory. This wrapper adds no
        /// registration or persistence of its own.
        /// </summary>
        global::Pleasant.VirtualFileSystem.IVirtualDirectory IVirtualFileSystemModelReaderBase.NewVirtualDirectory()
        {
            return base.New<IVirtualDirectory>();
        }

        /// <summary>
        /// Unlike the other reader members in this block, this proxy lookup belongs to
        /// IVirtualFileSystemModelReader rather than the Base interface. It returns whatever
        /// base.GetProxy builds for the id.
        /// </summary>
        global::Pleasant.VirtualFileSystem.IVirtualDirectory IVirtualFileSystemModelReader.VirtualDirectoryProxy(Guid id)
        {
            return base.GetProxy<IVirtualDirectory>(id);
        }
		#endregion

        #region IVirtualFileSystemModelWriter Members

        /// <summary>
        /// IVirtualFileSystemModelWriterBase also declares Create for IVirtualFile,
        /// IVirtualFileData and IVirtualFileMetadata. The compiler picks among these overloads by
        /// the argument's static type, so an argument whose static type matches more than one of
        /// these interfaces makes the call ambiguous.
        /// </summary>
        void IVirtualFileSystemModelWriterBase.Create(global::Pleasant.VirtualFileSystem.IVirtualDirectory entity)
        {
            base.Create(entity);
        }

        /// <summary>
        /// The caller supplies a Guid alongside the entity. How the base applies it, and what
        /// happens if the id is already in use, is up to base.Create.
        /// </summary>
        void IVirtualFileSystemModelWriter.Create(global::Pleasant.VirtualFileSystem.IVirtualDirectory entity, Guid id)
        {
            base.Create(entity, id);
        }

        /// <summary>
        /// The four Create forms split along two axes: with or without a caller-given id, and with
        /// or without the flushing base call. Only plain Create(entity) sits on the Base writer
        /// interface.
        /// </summary>
        void IVirtualFileSystemModelWriter.CreateAndFlush(global::Pleasant.VirtualFileSystem.IVirtualDirectory entity)
        {
            base.CreateAndFlush(entity);
        }

        void IVirtualFileSystemModelWriter.CreateAndFlush(global::Pleasant.VirtualFileSystem.IVirtualDirectory entity, Guid id)
        {
            base.CreateAndFlush(entity, id);
        }

        /// <summary>
        /// Update is on the Base interface and UpdateAndFlush is on the derived one, the same split
        /// as Create and Delete. In every block, the Base writer interface carries only
        /// non-flushing calls.
        /// </summary>
        void IVirtualFileSystemModelWriterBase.Update(global::Pleasant.VirtualFileSystem.IVirtualDirectory entity)
        {
            base.Update(entity);
        }

        void IVirtualFileSystemModelWriter.UpdateAndFlush(global::Pleasant.VirtualFileSystem.IVirtualDirectory entity)
        {
            base.UpdateAndFlush(entity);
        }

        /// <summary>
        /// Save and SaveAndFlush call base methods separate from Create and Update. Which one a
        /// caller needs depends on the base's rules, not on anything here.
        /// </summary>
        void IVirtualFileSystemModelWriter.Save(global::Pleasant.VirtualFileSystem.IVirtualDirectory entity)
        {
            base.Save(entity);
        }

        void IVirtualFileSystemModelWriter.SaveAndFlush(global::Pleasant.VirtualFileSystem.IVirtualDirectory entity)
        {
            base.SaveAndFlush(entity);
        }

        /// <summary>
        /// Deletes by entity reference, with the type inferred from the parameter.
        /// DeleteVirtualDirectoryById covers the case where only the Guid is known.
        /// </summary>
        void IVirtualFileSystemModelWriterBase.Delete(global::Pleasant.VirtualFileSystem.IVirtualDirectory entity)
        {
            base.Delete(entity);
        }

        /// <summary>
        /// Unlike Save, Update and Delete, Merge returns a value. The IVirtualDirectory the base
        /// returns is passed back unchanged.
        /// </summary>
        global::Pleasant.VirtualFileSystem.IVirtualDirectory IVirtualFileSystemModelWriter.Merge(global::Pleasant.VirtualFileSystem.IVirtualDirectory entity)
        {
            return base.Merge<global::Pleasant.VirtualFileSystem.IVirtualDirectory>(entity);
        }

        global::Pleasant.VirtualFileSystem.IVirtualDirectory IVirtualFileSystemModelWriter.MergeAndFlush(global::Pleasant.VirtualFileSystem.IVirtualDirectory entity)
        {
            return base.MergeAndFlush<global::Pleasant.VirtualFileSystem.IVirtualDirectory>(entity);
        }

        void IVirtualFileSystemModelWriter.DeleteAndFlush(global::Pleasant.VirtualFileSystem.IVirtualDirectory entity)
        {
            base.DeleteAndFlush(entity);
        }

        /// <summary>
        /// Names IVirtualDirectory explicitly, for the same reason as
        /// DeleteUserDirectoryByIdAndFlush: a bare Guid gives nothing to infer from.
        /// </summary>
        void IVirtualFileSystemModelWriterBase.DeleteVirtualDirectoryById(Guid id)
        {
            base.DeleteById<IVirtualDirectory>(id);
        }

        void IVirtualFileSystemModelWriter.DeleteVirtualDirectoryByIdAndFlush(Guid id)
        {
            base.DeleteByIdAndFlush<IVirtualDirectory>(id);
        }

        /// <summary>
        /// There are two lock overloads per entity. This one leaves the level to the base, while
        /// the TableLockLevel overload forwards the caller's choice.
        /// </summary>
        void IVirtualFileSystemModelWriter.LockVirtualDirectoryTable()
        {
            base.Lock<IVirtualDirectory>();
        }

        /// <summary>
        /// The level is forwarded as given, and it applies to the IVirtualDirectory mapping only.
        /// </summary>
        void IVirtualFileSystemModelWriter.LockVirtualDirectoryTable(TableLockLevel lockLevel)
        {
            base.Lock<IVirtualDirectory>(lockLevel);
        }
		#endregion

		#region IVirtualFileSystemModelReader Members

        /// <summary>
        /// Follows the same pattern as VirtualDirectories, for IVirtualFile. The member name
        /// VirtualFilves is fixed by the interface, so renaming it here alone would break the
        /// explicit implementation.
        /// </summary>
        IQueryable<global::Pleasant.VirtualFileSystem.IVirtualFile> IVirtualFileSystemModelReaderBase.VirtualFilves
        {
            get
            {
                return base.Linq<IVirtualFile>();
            }
        }

        NHibernate.ICriteria IVirtualFileSystemModelReaderBase.VirtualFileCriteriaQuery()
        {
            return base.Criteria<IVirtualFile>();
        }

        /// <summary>
        /// Returns every IVirtualFile the base lists, with no filtering or paging here. For large
        /// tables, a filtered query through VirtualFilves or VirtualFileCriteriaQuery avoids
        /// materialising them all.
        /// </summary>
        IReadOnlyList<global::Pleasant.VirtualFileSystem.IVirtualFile> IVirtualFileSystemModelReaderBase.ListVirtualFilves()
        {
            return base.List<IVirtualFile>();
        }

        bool IVirtualFileSystemModelReaderBase.AnyVirtualFilves()
        {
            return base.Any<IVirtualFile>();
        }

        long IVirtualFileSystemModelReaderBase.CountVirtualFilves()
        {
            return base.Count<IVirtualFile>();
        }

        global::Pleasant.VirtualFileSystem.IVirtualFile IVirtualFileSystemModelReaderBase.SingleVirtualFile()
        {
            return base.Single<IVirtualFile>();
        }

        global::Pleasant.VirtualFileSystem.IVirtualFile IVirtualFileSystemModelReaderBase.SingleVirtualFile(Guid id)
        {
            return base.Single<IVirtualFile>(id);
        }

        global::Pleasant.VirtualFileSystem.IVirtualFile IVirtualFileSystemModelReaderBase.SingleOrDefaultVirtualFile(Guid id)
        {
            return base.SingleOrDefault<IVirtualFile>(id);
        }

        global::Pleasant.VirtualFileSystem.IVirtualFile IVirtualFileSystemModelReaderBase.NewVirtualFile()
        {
            return base.New<IVirtualFile>();
        }

        /// <summary>
        /// Like VirtualDirectoryProxy, this sits on IVirtualFileSystemModelReader rather than the
        /// Base reader interface.
        /// </summary>
        global::Pleasant.VirtualFileSystem.IVirtualFile IVirtualFileSystemModelReader.VirtualFileProxy(Guid id)
        {
            return base.GetProxy<IVirtualFile>(id);
        }
		#endregion

        #region IVirtualFileSystemModelWriter Members

        /// <summary>
        /// One of the four Create overloads on the Base writer interface; overload choice works as
        /// described for the directory block.
        /// </summary>
        void IVirtualFileSystemModelWriterBase.Create(global::Pleasant.VirtualFileSystem.IVirtualFile entity)
        {
            base.Create(entity);
        }

        void IVirtualFileSystemModelWriter.Create(global::Pleasant.VirtualFileSystem.IVirtualFile entity, Guid id)
        {
            base.Create(entity, id);
        }

        void IVirtualFileSystemModelWriter.CreateAndFlush(global::Pleasant.VirtualFileSystem.IVirtualFile entity)
        {
            base.CreateAndFlush(entity);
        }

        void IVirtualFileSystemModelWriter.CreateAndFlush(global::Pleasant.VirtualFileSystem.IVirtualFile entity, Guid id)
        {
            base.CreateAndFlush(entity, id);
        }

        void IVirtualFileSystemModelWriterBase.Update(global::Pleasant.VirtualFileSystem.IVirtualFile entity)
        {
            base.Update(entity);
        }

        void IVirtualFileSystemModelWriter.UpdateAndFlush(global::Pleasant.VirtualFileSystem.IVirtualFile entity)
        {
            base.UpdateAndFlush(entity);
        }

        void IVirtualFileSystemModelWriter.Save(global::Pleasant.VirtualFileSystem.IVirtualFile entity)
        {
            base.Save(entity);
        }

        void IVirtualFileSystemModelWriter.SaveAndFlush(global::Pleasant.VirtualFileSystem.IVirtualFile entity)
        {
            base.SaveAndFlush(entity);
        }

        void IVirtualFileSystemModelWriterBase.Delete(global::Pleasant.VirtualFileSystem.IVirtualFile entity)
        {
            base.Delete(entity);
        }

        /// <summary>
        /// Names the type argument explicitly, while Create, Update and Delete let it be inferred.
        /// For an argument typed IVirtualFile, both reach the same generic instantiation.
        /// </summary>
        global::Pleasant.VirtualFileSystem.IVirtualFile IVirtualFileSystemModelWriter.Merge(global::Pleasant.VirtualFileSystem.IVirtualFile entity)
        {
            return base.Merge<global::Pleasant.VirtualFileSystem.IVirtualFile>(entity);
        }

        global::Pleasant.VirtualFileSystem.IVirtualFile IVirtualFileSystemModelWriter.MergeAndFlush(global::Pleasant.VirtualFileSystem.IVirtualFile entity)
        {
            return base.MergeAndFlush<global::Pleasant.VirtualFileSystem.IVirtualFile>(entity);
        }

        void IVirtualFileSystemModelWriter.DeleteAndFlush(global::Pleasant.VirtualFileSystem.IVirtualFile entity)
        {
            base.DeleteAndFlush(entity);
        }

        /// <summary>
        /// Takes only a Guid, so the generic argument alone routes the delete to the IVirtualFile
        /// mapping. An id passed here is always treated as a file id, never as a directory id.
        /// </summary>
        void IVirtualFileSystemModelWriterBase.DeleteVirtualFileById(Guid id)
        {
            base.DeleteById<IVirtualFile>(id);
        }

        void IVirtualFileSystemModelWriter.DeleteVirtualFileByIdAndFlush(Guid id)
        {
            base.DeleteByIdAndFlush<IVirtualFile>(id);
        }

        void IVirtualFileSystemModelWriter.LockVirtualFileTable()
        {
            base.Lock<IVirtualFile>();
        }

        void IVirtualFileSystemModelWriter.LockVirtualFileTable(TableLockLevel lockLevel)
        {
            base.Lock<IVirtualFile>(lockLevel);
        }
		#endregion

		#region IVirtualFileSystemModelReader Members

        /// <summary>
        /// VirtualFileDatves, like the other plural names, must match the interface exactly for the
        /// explicit implementation to compile.
        /// </summary>
        IQueryable<global::Pleasant.VirtualFileSystem.IVirtualFileData> IVirtualFileSystemModelReaderBase.VirtualFileDatves
        {
            get
            {
                return base.Linq<IVirtualFileData>();
            }
        }

        NHibernate.ICriteria IVirtualFileSystemModelReaderBase.VirtualFileDataCriteriaQuery()
        {
            return base.Criteria<IVirtualFileData>();
        }

        IReadOnlyList<global::Pleasant.VirtualFileSystem.IVirtualFileData> IVirtualFileSystemModelReaderBase.ListVirtualFileDatves()
        {
            return base.List<IVirtualFileData>();
        }

        bool IVirtualFileSystemModelReaderBase.AnyVirtualFileDatves()
        {
            return base.Any<IVirtualFileData>();
        }

        long IVirtualFileSystemModelReaderBase.CountVirtualFileDatves()
        {
            return base.Count<IVirtualFileData>();
        }

        global::Pleasant.VirtualFileSystem.IVirtualFileData IVirtualFileSystemModelReaderBase.SingleVirtualFileData()
        {
            return base.Single<IVirtualFileData>();
        }

        global::Pleasant.VirtualFileSystem.IVirtualFileData IVirtualFileSystemModelReaderBase.SingleVirtualFileData(Guid id)
        {
            return base.Single<IVirtualFileData>(id);
        }

        global::Pleasant.VirtualFileSystem.IVirtualFileData IVirtualFileSystemModelReaderBase.SingleOrDefaultVirtualFileData(Guid id)
        {
            return base.SingleOrDefault<IVirtualFileData>(id);
        }

        global::Pleasant.VirtualFileSystem.IVirtualFileData IVirtualFileSystemModelReaderBase.NewVirtualFileData()
        {
            return base.New<IVirtualFileData>();
        }

        /// <summary>
        /// Uses the same proxy split as the other entities: this member is on
        /// IVirtualFileSystemModelReader, not the Base interface.
        /// </summary>
        global::Pleasant.VirtualFileSystem.IVirtualFileData IVirtualFileSystemModelReader.VirtualFileDataProxy(Guid id)
        {
            return base.GetProxy<IVirtualFileData>(id);
        }
		#endregion

        #region IVirtualFileSystemModelWriter Members

        /// <summary>
        /// The IVirtualFileData writer block mirrors the directory and file blocks member for
        /// member, with only the type argument changed. Behaviour shared by all four entities
        /// therefore lives in the base methods they call.
        /// </summary>
        void IVirtualFileSystemModelWriterBase.Create(global::Pleasant.VirtualFileSystem.IVirtualFileData entity)
        {
            base.Create(entity);
        }

        void IVirtualFileSystemModelWriter.Create(global::Pleasant.VirtualFileSystem.IVirtualFileData entity, Guid id)
        {
            base.Create(entity, id);
        }

        void IVirtualFileSystemModelWriter.CreateAndFlush(global::Pleasant.VirtualFileSystem.IVirtualFileData entity)
        {
            base.CreateAndFlush(entity);
        }

        void IVirtualFileSystemModelWriter.CreateAndFlush(global::Pleasant.VirtualFileSystem.IVirtualFileData entity, Guid id)
        {
            base.CreateAndFlush(entity, id);
        }

        void IVirtualFileSystemModelWriterBase.Update(global::Pleasant.VirtualFileSystem.IVirtualFileData entity)
        {
            base.Update(entity);
        }

        void IVirtualFileSystemModelWriter.UpdateAndFlush(global::Pleasant.VirtualFileSystem.IVirtualFileData entity)
        {
            base.UpdateAndFlush(entity);
        }

        void IVirtualFileSystemModelWriter.Save(global::Pleasant.VirtualFileSystem.IVirtualFileData entity)
        {
            base.Save(entity);
        }

        void IVirtualFileSystemModelWriter.SaveAndFlush(global::Pleasant.VirtualFileSystem.IVirtualFileData entity)
        {
            base.SaveAndFlush(entity);
        }

        void IVirtualFileSystemModelWriterBase.Delete(global::Pleasant.VirtualFileSystem.IVirtualFileData entity)
        {
            base.Delete(entity);
        }

        /// <summary>
        /// Returns the merged IVirtualFileData from the base unchanged, with the type argument
        /// stated explicitly.
        /// </summary>
        global::Pleasant.VirtualFileSystem.IVirtualFileData IVirtualFileSystemModelWriter.Merge(global::Pleasant.VirtualFileSystem.IVirtualFileData entity)
        {
            return base.Merge<global::Pleasant.VirtualFileSystem.IVirtualFileData>(entity);
        }

        global::Pleasant.VirtualFileSystem.IVirtualFileData IVirtualFileSystemModelWriter.MergeAndFlush(global::Pleasant.VirtualFileSystem.IVirtualFileData entity)
        {
            return base.MergeAndFlush<global::Pleasant.VirtualFileSystem.IVirtualFileData>(entity);
        }

        void IVirtualFileSystemModelWriter.DeleteAndFlush(global::Pleasant.VirtualFileSystem.IVirtualFileData entity)
        {
            base.DeleteAndFlush(entity);
        }

        void IVirtualFileSystemModelWriterBase.DeleteVirtualFileDataById(Guid id)
        {
            base.DeleteById<IVirtualFileData>(id);
        }

        void IVirtualFileSystemModelWriter.DeleteVirtualFileDataByIdAndFlush(Guid id)
        {
            base.DeleteByIdAndFlush<IVirtualFileData>(id);
        }

        void IVirtualFileSystemModelWriter.LockVirtualFileDataTable()
        {
            base.Lock<IVirtualFileData>();
        }

        void IVirtualFileSystemModelWriter.LockVirtualFileDataTable(TableLockLevel lockLevel)
        {
            base.Lock<IVirtualFileData>(lockLevel);
        }
		#endregion

		#region IVirtualFileSystemModelReader Members

        /// <summary>
        /// VirtualFileMetadatves is fixed by the interface in the same way as the other plural
        /// member names.
        /// </summary>
        IQueryable<global::Pleasant.VirtualFileSystem.IVirtualFileMetadata> IVirtualFileSystemModelReaderBase.VirtualFileMetadatves
        {
            get
            {
                return base.Linq<IVirtualFileMetadata>();
            }
        }

        NHibernate.ICriteria IVirtualFileSystemModelReaderBase.VirtualFileMetadataCriteriaQuery()
        {
            return base.Criteria<IVirtualFileMetadata>();
        }

        IReadOnlyList<global::Pleasant.VirtualFileSystem.IVirtualFileMetadata> IVirtualFileSystemModelReaderBase.ListVirtualFileMetadatves()
        {
            return base.List<IVirtualFileMetadata>();
        }

        bool IVirtualFileSystemModelReaderBase.AnyVirtualFileMetadatves()
        {
            return base.Any<IVirtualFileMetadata>();
        }

        long IVirtualFileSystemModelReaderBase.CountVirtualFileMetadatves()
        {
            return base.Count<IVirtualFileMetadata>();
        }

        global::Pleasant.VirtualFileSystem.IVirtualFileMetadata IVirtualFileSystemModelReaderBase.SingleVirtualFileMetadata()
        {
            return base.Single<IVirtualFileMetadata>();
        }

        global::Pleasant.VirtualFileSystem.IVirtualFileMetadata IVirtualFileSystemModelReaderBase.SingleVirtualFileMetadata(Guid id)
        {
            return base.Single<IVirtualFileMetadata>(id);
        }

        global::Pleasant.VirtualFileSystem.IVirtualFileMetadata IVirtualFileSystemModelReaderBase.SingleOrDefaultVirtualFileMetadata(Guid id)
        {
            return base.SingleOrDefault<IVirtualFileMetadata>(id);
        }

        global::Pleasant.VirtualFileSystem.IVirtualFileMetadata IVirtualFileSystemModelReaderBase.NewVirtualFileMetadata()
        {
            return base.New<IVirtualFileMetadata>();
        }

        global::Pleasant.VirtualFileSystem.IVirtualFileMetadata IVirtualFileSystemModelReader.VirtualFileMetadataProxy(Guid id)
        {
            return base.GetProxy<IVirtualFileMetadata>(id);
        }
		#endregion

        #region IVirtualFileSystemModelWriter Members

        /// <summary>
        /// The IVirtualFileMetadata writer block repeats the same split. Create, Update, Delete and
        /// DeleteById are on the Base interface; the flushing, id-taking, save, merge and lock
        /// forms are on IVirtualFileSystemModelWriter.
        /// </summary>
        void IVirtualFileSystemModelWriterBase.Create(global::Pleasant.VirtualFileSystem.IVirtualFileMetadata entity)
        {
            base.Create(entity);
        }

        void IVirtualFileSystemModelWriter.Create(global::Pleasant.VirtualFileSystem.IVirtualFileMetadata entity, Guid id)
        {
            base.Create(entity, id);
        }

        void IVirtualFileSystemModelWriter.CreateAndFlush(global::Pleasant.VirtualFileSystem.IVirtualFileMetadata entity)
        {
            base.CreateAndFlush(entity);
        }

        void IVirtualFileSystemModelWriter.CreateAndFlush(global::Pleasant.VirtualFileSystem.IVirtualFileMetadata entity, Guid id)
        {
            base.CreateAndFlush(entity, id);
        }

        void IVirtualFileSystemModelWriterBase.Update(global::Pleasant.VirtualFileSystem.IVirtualFileMetadata entity)
        {
            base.Update(entity);
        }

        void IVirtualFileSystemModelWriter.UpdateAndFlush(global::Pleasant.VirtualFileSystem.IVirtualFileMetadata entity)
        {
            base.UpdateAndFlush(entity);
        }

        void IVirtualFileSystemModelWriter.Save(global::Pleasant.VirtualFileSystem.IVirtualFileMetadata entity)
        {
            base.Save(entity);
        }

        void IVirtualFileSystemModelWriter.SaveAndFlush(global::Pleasant.VirtualFileSystem.IVirtualFileMetadata entity)
        {
            base.SaveAndFlush(entity);
        }

        void IVirtualFileSystemModelWriterBase.Delete(global::Pleasant.VirtualFileSystem.IVirtualFileMetadata entity)
        {
            base.Delete(entity);
        }

        global::Pleasant.VirtualFileSystem.IVirtualFileMetadata IVirtualFileSystemModelWriter.Merge(global::Pleasant.VirtualFileSystem.IVirtualFileMetadata entity)
        {
            return base.Merge<global::Pleasant.VirtualFileSystem.IVirtualFileMetadata>(entity);
        }

        global::Pleasant.VirtualFileSystem.IVirtualFileMetadata IVirtualFileSystemModelWriter.MergeAndFlush(global::Pleasant.VirtualFileSystem.IVirtualFileMetadata entity)
        {
            return base.MergeAndFlush<global::Pleasant.VirtualFileSystem.IVirtualFileMetadata>(entity);
        }

        void IVirtualFileSystemModelWriter.DeleteAndFlush(global::Pleasant.VirtualFileSystem.IVirtualFileMetadata entity)
        {
            base.DeleteAndFlush(entity);
        }

        /// <summary>
        /// The explicit type argument routes a bare Guid to the metadata mapping.
        /// </summary>
        void IVirtualFileSystemModelWriterBase.DeleteVirtualFileMetadataById(Guid id)
        {
            base.DeleteById<IVirtualFileMetadata>(id);
        }

        void IVirtualFileSystemModelWriter.DeleteVirtualFileMetadataByIdAndFlush(Guid id)
        {
            base.DeleteByIdAndFlush<IVirtualFileMetadata>(id);
        }

        void IVirtualFileSystemModelWriter.LockVirtualFileMetadataTable()
        {
            base.Lock<IVirtualFileMetadata>();
        }

        void IVirtualFileSystemModelWriter.LockVirtualFileMetadataTable(TableLockLevel lockLevel)
        {
            base.Lock<IVirtualFileMetadata>(lockLevel);
        }
		#endregion

		#region IProcessingModelReader Members

        /// <summary>
        /// In this file, task action configurations appear only as reads on
        /// IProcessingModelReaderBase: the query source, criteria, list, any, count and the two
        /// Single forms. No writer, SingleOrDefault, New or proxy member for this type is
        /// implemented here.
        /// </summary>
        IQueryable<global::Pleasant.Processing.Database.ITaskActionConfiguration> IProcessingModelReaderBase.TaskActionConfigurations
        {
            get
            {
                return base.Linq<ITaskActionConfiguration>();
            }
        }

        /// <summary>
        /// Returns criteria for ITaskActionConfiguration that the caller executes, as with the
        /// other criteria queries.
        /// </summary>
        NHibernate.ICriteria IProcessingModelReaderBase.TaskActionConfigurationCriteriaQuery()
        {
            return base.Criteria<ITaskActionConfiguration>();
        }

        IReadOnlyList<global::Pleasant.Processing.Database.ITaskActionConfiguration> IProcessingModelReaderBase.ListTaskActionConfigurations()
        {
            return base.List<ITaskActionConfiguration>();
        }

        bool IProcessingModelReaderBase.AnyTaskActionConfigurations()
        {
            return base.Any<ITaskActionConfiguration>();
        }

        /// <summary>
        /// Returns the count as long from the base, like the other Count members.
        /// </summary>
        long IProcessingModelReaderBase.CountTaskActionConfigurations()
        {
            return base.Count<ITaskActionConfiguration>();
        }

        global::Pleasant.Processing.Database.ITaskActionConfiguration IProcessingModelReaderBase.SingleTaskActionConfiguration()
        {
            return base.Single<ITaskActionConfiguration>();
        }

        /// <summary>
        /// With no SingleOrDefault counterpart in this file, the id lookups available for
        /// configurations are this method, TaskActionConfigurations and the criteria query.
        /// </summary>
        global::Pleasant.Processing.Database.ITaskActionConfiguration IProcessingModelReaderBase.SingleTaskActionConfiguration(Guid id)
        {
            return base.Single<ITaskActionConfiguration>(id);
        }
		#endregion
    }
}
