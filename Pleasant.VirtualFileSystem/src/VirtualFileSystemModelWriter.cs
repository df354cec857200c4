/*
 * Adapts the TypedWriter base to the full virtual file system model writer interface for
 * directories, files, file data and file metadata. Every member is an explicit interface
 * implementation that forwards to a single base call, mostly a generic one with the entity
 * interface as type argument. No state lives here, so flushes, commits and locks happen in
 * whatever order callers issue them. Each entity region has the reader and base-writer members
 * also found in VirtualFileSystemModelStatelessWriter. It adds a proxy lookup, create with a
 * caller-given id, save, merge, a flushing variant of each write and table locks.
 * VirtualFileSystemModelSession creates instances of this class from its writer override.
 */
namespace Pleasant.VirtualFileSystem
{
    using MelveTec;
    using MelveTec.Typed;
    using NHibernate;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    sealed class VirtualFileSystemModelWriter :
        TypedWriter,
        IVirtualFileSystemModelWriter
    {
        /// <summary>
        /// The context is handed to TypedWriter unchanged; this class adds no fields, so all cache
        /// and transaction state sits in the base.
        /// </summary>
        public VirtualFileSystemModelWriter(TypedWriterContext context)
            : base(context)
        {
        }

            
        /// <summary>
        /// Whatever base.Cache yields is passed on; this layer neither copies nor wraps it.
        /// </summary>
        IDictionary<object, object> IReaderBase.Cache
        {
            get { return base.Cache; }
        }

        /// <summary>
        /// The value may be absent, so check HasValue before using it.
        /// </summary>
        Nullable<IsolationLevel> IReaderBase.TransactionIsolationLevel
        {
            get { return base.TransactionIsolationLevel; }
        }

        /// <summary>
        /// These are the same three HqlQuery forms as in the stateless writer, each passing its
        /// text, mode and arguments to the base unchanged.
        /// </summary>
        IQuery IReaderBase.HqlQuery(string hqlQuery)
        {
            return base.HqlQuery(hqlQuery);
        }

        IQuery IReaderBase.HqlQuery(string hqlQuery, HqlMode mode, params object[] parameters)
        {
            return base.HqlQuery(hqlQuery, mode, parameters);
        }

        /// <summary>
        /// A call whose trailing arguments are all QueryParam values binds here instead of to the
        /// object[] overload.
        /// </summary>
        IQuery IReaderBase.HqlQuery(string hqlQuery, HqlMode mode, params QueryParam[] namedParameters)
        {
            return base.HqlQuery(hqlQuery, mode, namedParameters);
        }

        /// <summary>
        /// Forwards only to base.Commit. Whether pending changes are flushed first is left to the
        /// base, and FlushAndCommit makes that step explicit.
        /// </summary>
        void IWriterBase.Commit()
        {
            base.Commit();
        }

        /// <summary>
        /// Returns the base's int result for running the HQL delete. The text is passed unaltered,
        /// so any filter must be written into it.
        /// </summary>
        int IWriter.HqlDelete(string hqlQuery)
        {
            return base.HqlDelete(hqlQuery);
        }

        /// <summary>
        /// Use this when later reads or raw HQL within the same writer must see changes made
        /// through the entity members.
        /// </summary>
        void IWriter.Flush()
        {
            base.Flush();
        }

        /// <summary>
        /// Lets callers request both steps in one call rather than calling Flush and then Commit
        /// themselves; the order of the two steps is left to the base.
        /// </summary>
        void IWriter.FlushAndCommit()
        {
            base.FlushAndCommit();
        }

        #region IVirtualDirectory Members

        /// <summary>
        /// Calls base.Linq afresh on each get, so a new query is obtained on every read.
        /// </summary>
        IQueryable<IVirtualDirectory> IVirtualFileSystemModelReaderBase.VirtualDirectories
        {
            get { return base.Linq<IVirtualDirectory>(); }
        }

        /// <summary>
        /// Returns an NHibernate ICriteria for IVirtualDirectory as an alternative to LINQ.
        /// </summary>
        NHibernate.ICriteria IVirtualFileSystemModelReaderBase.VirtualDirectoryCriteriaQuery()
        {
            return base.Criteria<IVirtualDirectory>();
        }

        System.Collections.Generic.IReadOnlyList<IVirtualDirectory> IVirtualFileSystemModelReaderBase.ListVirtualDirectories()
        {
            return base.List<IVirtualDirectory>();
        }

        bool IVirtualFileSystemModelReaderBase.AnyVirtualDirectories()
        {
            return base.Any<IVirtualDirectory>();
        }

        /// <summary>
        /// The count is a long, so totals above int.MaxValue are representable.
        /// </summary>
        long IVirtualFileSystemModelReaderBase.CountVirtualDirectories()
        {
            return base.Count<IVirtualDirectory>();
        }

        IVirtualDirectory IVirtualFileSystemModelReaderBase.SingleVirtualDirectory()
        {
            return base.Single<IVirtualDirectory>();
        }

        IVirtualDirectory IVirtualFileSystemModelReaderBase.SingleVirtualDirectory(Guid id)
        {
            return base.Single<IVirtualDirectory>(id);
        }

        /// <summary>
        /// Forwards to SingleOrDefault rather than Single; handling of a missing id is decided
        /// there.
        /// </summary>
        IVirtualDirectory IVirtualFileSystemModelReaderBase.SingleOrDefaultVirtualDirectory(Guid id)
        {
            return base.SingleOrDefault<IVirtualDirectory>(id);
        }

        /// <summary>
        /// Entity types are interfaces, so instances must come from base.New rather than from new.
        /// </summary>
        IVirtualDirectory IVirtualFileSystemModelReaderBase.NewVirtualDirectory()
        {
            return base.New<IVirtualDirectory>();
        }

        /// <summary>
        /// Declared on IVirtualFileSystemModelReader rather than the reader base, so among the
        /// classes here only this writer offers it; it returns base.GetProxy for the id.
        /// </summary>
        IVirtualDirectory IVirtualFileSystemModelReader.VirtualDirectoryProxy(Guid id)
        {
            return base.GetProxy<IVirtualDirectory>(id);
        }

        /// <summary>
        /// The overload is bound by the parameter's static type, IVirtualDirectory, which is what
        /// lets the same name serve all four entity regions.
        /// </summary>
        void IVirtualFileSystemModelWriterBase.Create(IVirtualDirectory entity)
        {
            base.Create(entity);
        }

        void IVirtualFileSystemModelWriterBase.Update(IVirtualDirectory entity)
        {
            base.Update(entity);
        }

        void IVirtualFileSystemModelWriterBase.Delete(IVirtualDirectory entity)
        {
            base.Delete(entity);
        }

        /// <summary>
        /// The entity type is named in the method because a Guid alone cannot choose an overload.
        /// </summary>
        void IVirtualFileSystemModelWriterBase.DeleteVirtualDirectoryById(Guid id)
        {
            base.DeleteById<IVirtualDirectory>(id);
        }

        /// <summary>
        /// Lets the caller supply the Guid key instead of leaving it to the base, for cases where
        /// the id must be known before the write.
        /// </summary>
        void IVirtualFileSystemModelWriter.Create(IVirtualDirectory entity, Guid id)
        {
            base.Create(entity, id);
        }

        /// <summary>
        /// Pairs Create with a flush in a single base call; the overload below does the same with a
        /// caller-given id.
        /// </summary>
        void IVirtualFileSystemModelWriter.CreateAndFlush(IVirtualDirectory entity)
        {
            base.CreateAndFlush(entity);
        }

        void IVirtualFileSystemModelWriter.CreateAndFlush(IVirtualDirectory entity, Guid id)
        {
            base.CreateAndFlush(entity, id);
        }

        /// <summary>
        /// Use this rather than Update when a following query must observe the change straight
        /// away.
        /// </summary>
        void IVirtualFileSystemModelWriter.UpdateAndFlush(IVirtualDirectory entity)
        {
            base.UpdateAndFlush(entity);
        }

        /// <summary>
        /// Save has its own base method, separate from Create and Update; which of them it behaves
        /// like for a given entity is decided in the base.
        /// </summary>
        void IVirtualFileSystemModelWriter.Save(IVirtualDirectory entity)
        {
            base.Save(entity);
        }

        /// <summary>
        /// Unlike Save above, the type argument is written out here, fixing it to IVirtualDirectory
        /// rather than leaving it to inference.
        /// </summary>
        void IVirtualFileSystemModelWriter.SaveAndFlush(IVirtualDirectory entity)
        {
            base.SaveAndFlush<IVirtualDirectory>(entity);
        }

        /// <summary>
        /// Returns the base result instead of void, so callers can go on with the reference the
        /// base hands back rather than with the argument.
        /// </summary>
        IVirtualDirectory IVirtualFileSystemModelWriter.Merge(IVirtualDirectory entity)
        {
            return base.Merge<IVirtualDirectory>(entity);
        }

        /// <summary>
        /// Same as Merge but with a flush; the returned reference comes from base.MergeAndFlush.
        /// </summary>
        IVirtualDirectory IVirtualFileSystemModelWriter.MergeAndFlush(IVirtualDirectory entity)
        {
            return base.MergeAndFlush<IVirtualDirectory>(entity);
        }

        void IVirtualFileSystemModelWriter.DeleteAndFlush(IVirtualDirectory entity)
        {
            base.DeleteAndFlush(entity);
        }

        /// <summary>
        /// Combines the by-id delete with a flush; the explicit type argument again supplies the
        /// entity type that the Guid lacks.
        /// </summary>
        void IVirtualFileSystemModelWriter.DeleteVirtualDirectoryByIdAndFlush(Guid id)
        {
            base.DeleteByIdAndFlush<IVirtualDirectory>(id);
        }

        /// <summary>
        /// Locks at whatever level the base uses by default; the overload below lets the caller
        /// pick a TableLockLevel.
        /// </summary>
        void IVirtualFileSystemModelWriter.LockVirtualDirectoryTable()
        {
            base.Lock<IVirtualDirectory>();
        }

        /// <summary>
        /// The caller's TableLockLevel is passed on unchanged, with IVirtualDirectory selecting the
        /// table.
        /// </summary>
        void IVirtualFileSystemModelWriter.LockVirtualDirectoryTable(TableLockLevel lockLevel)
        {
            base.Lock<IVirtualDirectory>(lockLevel);
        }
        #endregion

        #region IVirtualFile Members

        /// <summary>
        /// VirtualFilves must match the reader interface name exactly for the explicit
        /// implementation to compile.
        /// </summary>
        IQueryable<IVirtualFile> IVirtualFileSystemModelReaderBase.VirtualFilves
        {
            get { return base.Linq<IVirtualFile>(); }
        }

        NHibernate.ICriteria IVirtualFileSystemModelReaderBase.VirtualFileCriteriaQuery()
        {
            return base.Criteria<IVirtualFile>();
        }

        System.Collections.Generic.IReadOnlyList<IVirtualFile> IVirtualFileSystemModelReaderBase.ListVirtualFilves()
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

        IVirtualFile IVirtualFileSystemModelReaderBase.SingleVirtualFile()
        {
            return base.Single<IVirtualFile>();
        }

        IVirtualFile IVirtualFileSystemModelReaderBase.SingleVirtualFile(Guid id)
        {
            return base.Single<IVirtualFile>(id);
        }

        /// <summary>
        /// Same SingleOrDefault forwarding as for directories, here for IVirtualFile.
        /// </summary>
        IVirtualFile IVirtualFileSystemModelReaderBase.SingleOrDefaultVirtualFile(Guid id)
        {
            return base.SingleOrDefault<IVirtualFile>(id);
        }

        IVirtualFile IVirtualFileSystemModelReaderBase.NewVirtualFile()
        {
            return base.New<IVirtualFile>();
        }

        /// <summary>
        /// Proxy lookup for files, available on this writer only, through base.GetProxy.
        /// </summary>
        IVirtualFile IVirtualFileSystemModelReader.VirtualFileProxy(Guid id)
        {
            return base.GetProxy<IVirtualFile>(id);
        }

        void IVirtualFileSystemModelWriterBase.Create(IVirtualFile entity)
        {
            base.Create(entity);
        }

        void IVirtualFileSystemModelWriterBase.Update(IVirtualFile entity)
        {
            base.Update(entity);
        }

        void IVirtualFileSystemModelWriterBase.Delete(IVirtualFile entity)
        {
            base.Delete(entity);
        }

        void IVirtualFileSystemModelWriterBase.DeleteVirtualFileById(Guid id)
        {
            base.DeleteById<IVirtualFile>(id);
        }

        /// <summary>
        /// Create with a caller-chosen Guid for a file, forwarded with the id untouched.
        /// </summary>
        void IVirtualFileSystemModelWriter.Create(IVirtualFile entity, Guid id)
        {
            base.Create(entity, id);
        }

        void IVirtualFileSystemModelWriter.CreateAndFlush(IVirtualFile entity)
        {
            base.CreateAndFlush(entity);
        }

        void IVirtualFileSystemModelWriter.CreateAndFlush(IVirtualFile entity, Guid id)
        {
            base.CreateAndFlush(entity, id);
        }

        void IVirtualFileSystemModelWriter.UpdateAndFlush(IVirtualFile entity)
        {
            base.UpdateAndFlush(entity);
        }

        void IVirtualFileSystemModelWriter.Save(IVirtualFile entity)
        {
            base.Save(entity);
        }

        /// <summary>
        /// The type argument is written out as IVirtualFile, as with the other SaveAndFlush
        /// members.
        /// </summary>
        void IVirtualFileSystemModelWriter.SaveAndFlush(IVirtualFile entity)
        {
            base.SaveAndFlush<IVirtualFile>(entity);
        }

        /// <summary>
        /// Keep the returned file reference, since this member's result is whatever base.Merge
        /// returns.
        /// </summary>
        IVirtualFile IVirtualFileSystemModelWriter.Merge(IVirtualFile entity)
        {
            return base.Merge<IVirtualFile>(entity);
        }

        IVirtualFile IVirtualFileSystemModelWriter.MergeAndFlush(IVirtualFile entity)
        {
            return base.MergeAndFlush<IVirtualFile>(entity);
        }

        void IVirtualFileSystemModelWriter.DeleteAndFlush(IVirtualFile entity)
        {
            base.DeleteAndFlush(entity);
        }

        /// <summary>
        /// Deletes a file by id and flushes in a single base call.
        /// </summary>
        void IVirtualFileSystemModelWriter.DeleteVirtualFileByIdAndFlush(Guid id)
        {
            base.DeleteByIdAndFlush<IVirtualFile>(id);
        }

        /// <summary>
        /// Default-level lock on the file table; the next overload takes an explicit
        /// TableLockLevel.
        /// </summary>
        void IVirtualFileSystemModelWriter.LockVirtualFileTable()
        {
            base.Lock<IVirtualFile>();
        }

        void IVirtualFileSystemModelWriter.LockVirtualFileTable(TableLockLevel lockLevel)
        {
            base.Lock<IVirtualFile>(lockLevel);
        }
        #endregion

        #region IVirtualFileData Members

        /// <summary>
        /// VirtualFileDatves is used exactly as the reader interface declares it.
        /// </summary>
        IQueryable<IVirtualFileData> IVirtualFileSystemModelReaderBase.VirtualFileDatves
        {
            get { return base.Linq<IVirtualFileData>(); }
        }

        NHibernate.ICriteria IVirtualFileSystemModelReaderBase.VirtualFileDataCriteriaQuery()
        {
            return base.Criteria<IVirtualFileData>();
        }

        System.Collections.Generic.IReadOnlyList<IVirtualFileData> IVirtualFileSystemModelReaderBase.ListVirtualFileDatves()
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

        IVirtualFileData IVirtualFileSystemModelReaderBase.SingleVirtualFileData()
        {
            return base.Single<IVirtualFileData>();
        }

        IVirtualFileData IVirtualFileSystemModelReaderBase.SingleVirtualFileData(Guid id)
        {
            return base.Single<IVirtualFileData>(id);
        }

        IVirtualFileData IVirtualFileSystemModelReaderBase.SingleOrDefaultVirtualFileData(Guid id)
        {
            return base.SingleOrDefault<IVirtualFileData>(id);
        }

        IVirtualFileData IVirtualFileSystemModelReaderBase.NewVirtualFileData()
        {
            return base.New<IVirtualFileData>();
        }

        /// <summary>
        /// Proxy lookup for file data; like the other proxy members, it exists only on this writer.
        /// </summary>
        IVirtualFileData IVirtualFileSystemModelReader.VirtualFileDataProxy(Guid id)
        {
            return base.GetProxy<IVirtualFileData>(id);
        }

        void IVirtualFileSystemModelWriterBase.Create(IVirtualFileData entity)
        {
            base.Create(entity);
        }

        void IVirtualFileSystemModelWriterBase.Update(IVirtualFileData entity)
        {
            base.Update(entity);
        }

        void IVirtualFileSystemModelWriterBase.Delete(IVirtualFileData entity)
        {
            base.Delete(entity);
        }

        void IVirtualFileSystemModelWriterBase.DeleteVirtualFileDataById(Guid id)
        {
            base.DeleteById<IVirtualFileData>(id);
        }

        /// <summary>
        /// Creates file data under a Guid chosen by the caller.
        /// </summary>
        void IVirtualFileSystemModelWriter.Create(IVirtualFileData entity, Guid id)
        {
            base.Create(entity, id);
        }

        void IVirtualFileSystemModelWriter.CreateAndFlush(IVirtualFileData entity)
        {
            base.CreateAndFlush(entity);
        }

        void IVirtualFileSystemModelWriter.CreateAndFlush(IVirtualFileData entity, Guid id)
        {
            base.CreateAndFlush(entity, id);
        }

        /// <summary>
        /// Update plus flush for file data, as in the other regions.
        /// </summary>
        void IVirtualFileSystemModelWriter.UpdateAndFlush(IVirtualFileData entity)
        {
            base.UpdateAndFlush(entity);
        }

        void IVirtualFileSystemModelWriter.Save(IVirtualFileData entity)
        {
            base.Save(entity);
        }

        void IVirtualFileSystemModelWriter.SaveAndFlush(IVirtualFileData entity)
        {
            base.SaveAndFlush<IVirtualFileData>(entity);
        }

        /// <summary>
        /// Returns the base's merged file data, so callers should carry on with the result rather
        /// than the argument.
        /// </summary>
        IVirtualFileData IVirtualFileSystemModelWriter.Merge(IVirtualFileData entity)
        {
            return base.Merge<IVirtualFileData>(entity);
        }

        IVirtualFileData IVirtualFileSystemModelWriter.MergeAndFlush(IVirtualFileData entity)
        {
            return base.MergeAndFlush<IVirtualFileData>(entity);
        }

        void IVirtualFileSystemModelWriter.DeleteAndFlush(IVirtualFileData entity)
        {
            base.DeleteAndFlush(entity);
        }

        void IVirtualFileSystemModelWriter.DeleteVirtualFileDataByIdAndFlush(Guid id)
        {
            base.DeleteByIdAndFlush<IVirtualFileData>(id);
        }

        /// <summary>
        /// Lock on the file data table at the base's default level.
        /// </summary>
        void IVirtualFileSystemModelWriter.LockVirtualFileDataTable()
        {
            base.Lock<IVirtualFileData>();
        }

        void IVirtualFileSystemModelWriter.LockVirtualFileDataTable(TableLockLevel lockLevel)
        {
            base.Lock<IVirtualFileData>(lockLevel);
        }
        #endregion

        #region IVirtualFileMetadata Members

        /// <summary>
        /// VirtualFileMetadatves follows the reader interface's spelling, which the explicit
        /// implementation requires.
        /// </summary>
        IQueryable<IVirtualFileMetadata> IVirtualFileSystemModelReaderBase.VirtualFileMetadatves
        {
            get { return base.Linq<IVirtualFileMetadata>(); }
        }

        NHibernate.ICriteria IVirtualFileSystemModelReaderBase.VirtualFileMetadataCriteriaQuery()
        {
            return base.Criteria<IVirtualFileMetadata>();
        }

        System.Collections.Generic.IReadOnlyList<IVirtualFileMetadata> IVirtualFileSystemModelReaderBase.ListVirtualFileMetadatves()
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

        IVirtualFileMetadata IVirtualFileSystemModelReaderBase.SingleVirtualFileMetadata()
        {
            return base.Single<IVirtualFileMetadata>();
        }

        IVirtualFileMetadata IVirtualFileSystemModelReaderBase.SingleVirtualFileMetadata(Guid id)
        {
            return base.Single<IVirtualFileMetadata>(id);
        }

        IVirtualFileMetadata IVirtualFileSystemModelReaderBase.SingleOrDefaultVirtualFileMetadata(Guid id)
        {
            return base.SingleOrDefault<IVirtualFileMetadata>(id);
        }

        IVirtualFileMetadata IVirtualFileSystemModelReaderBase.NewVirtualFileMetadata()
        {
            return base.New<IVirtualFileMetadata>();
        }

        /// <summary>
        /// Proxy lookup for metadata through base.GetProxy.
        /// </summary>
        IVirtualFileMetadata IVirtualFileSystemModelReader.VirtualFileMetadataProxy(Guid id)
        {
            return base.GetProxy<IVirtualFileMetadata>(id);
        }

        void IVirtualFileSystemModelWriterBase.Create(IVirtualFileMetadata entity)
        {
            base.Create(entity);
        }

        void IVirtualFileSystemModelWriterBase.Update(IVirtualFileMetadata entity)
        {
            base.Update(entity);
        }

        void IVirtualFileSystemModelWriterBase.Delete(IVirtualFileMetadata entity)
        {
            base.Delete(entity);
        }

        void IVirtualFileSystemModelWriterBase.DeleteVirtualFileMetadataById(Guid id)
        {
            base.DeleteById<IVirtualFileMetadata>(id);
        }

        /// <summary>
        /// Creates metadata under a caller-supplied Guid.
        /// </summary>
        void IVirtualFileSystemModelWriter.Create(IVirtualFileMetadata entity, Guid id)
        {
            base.Create(entity, id);
        }

        void IVirtualFileSystemModelWriter.CreateAndFlush(IVirtualFileMetadata entity)
        {
            base.CreateAndFlush(entity);
        }

        void IVirtualFileSystemModelWriter.CreateAndFlush(IVirtualFileMetadata entity, Guid id)
        {
            base.CreateAndFlush(entity, id);
        }

        void IVirtualFileSystemModelWriter.UpdateAndFlush(IVirtualFileMetadata entity)
        {
            base.UpdateAndFlush(entity);
        }

        void IVirtualFileSystemModelWriter.Save(IVirtualFileMetadata entity)
        {
            base.Save(entity);
        }

        /// <summary>
        /// The explicit type argument fixes the call to IVirtualFileMetadata.
        /// </summary>
        void IVirtualFileSystemModelWriter.SaveAndFlush(IVirtualFileMetadata entity)
        {
            base.SaveAndFlush<IVirtualFileMetadata>(entity);
        }

        IVirtualFileMetadata IVirtualFileSystemModelWriter.Merge(IVirtualFileMetadata entity)
        {
            return base.Merge<IVirtualFileMetadata>(entity);
        }

        /// <summary>
        /// Merge with a flush for metadata; the caller continues with the returned reference.
        /// </summary>
        IVirtualFileMetadata IVirtualFileSystemModelWriter.MergeAndFlush(IVirtualFileMetadata entity)
        {
            return base.MergeAndFlush<IVirtualFileMetadata>(entity);
        }

        void IVirtualFileSystemModelWriter.DeleteAndFlush(IVirtualFileMetadata entity)
        {
            base.DeleteAndFlush(entity);
        }

        /// <summary>
        /// Deletes metadata by id and flushes; the type comes from the method name because the Guid
        /// cannot supply it.
        /// </summary>
        void IVirtualFileSystemModelWriter.DeleteVirtualFileMetadataByIdAndFlush(Guid id)
        {
            base.DeleteByIdAndFlush<IVirtualFileMetadata>(id);
        }

        /// <summary>
        /// Lock on the metadata table at the base's default level.
        /// </summary>
        void IVirtualFileSystemModelWriter.LockVirtualFileMetadataTable()
        {
            base.Lock<IVirtualFileMetadata>();
        }

        /// <summary>
        /// The last lock overload: the caller's TableLockLevel is forwarded, with
        /// IVirtualFileMetadata choosing the table.
        /// </summary>
        void IVirtualFileSystemModelWriter.LockVirtualFileMetadataTable(TableLockLevel lockLevel)
        {
            base.Lock<IVirtualFileMetadata>(lockLevel);
        }
        #endregion
    }
}
