/*
 * Adapts the TypedStatelessWriter base to the virtual file system model interfaces. Directories,
 * files, file data and file metadata each get the same set of query, lookup, creation and write
 * members. Every member is an explicit interface implementation that forwards straight to a base
 * method, mostly a generic one with the entity interface as type argument. The class keeps no
 * state of its own, so caching, transactions and queries are handled entirely by the base.
 * VirtualFileSystemModelWriter offers these same members plus proxy, save, merge, flushing and
 * table-lock variants.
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

    sealed class VirtualFileSystemModelStatelessWriter :
        TypedStatelessWriter,
        IVirtualFileSystemModelStatelessWriter
    {
        /// <summary>
        /// The context goes straight to TypedStatelessWriter; this class adds no fields.
        /// </summary>
        public VirtualFileSystemModelStatelessWriter(TypedStatelessWriterContext context)
            : base(context)
        {
        }

            
        /// <summary>
        /// This layer neither copies nor wraps the dictionary; whatever base.Cache yields is passed
        /// on as is.
        /// </summary>
        IDictionary<object, object> IReaderBase.Cache
        {
            get { return base.Cache; }
        }

        /// <summary>
        /// The type admits no value, so callers must check HasValue before reading the level.
        /// </summary>
        Nullable<IsolationLevel> IReaderBase.TransactionIsolationLevel
        {
            get { return base.TransactionIsolationLevel; }
        }

        /// <summary>
        /// The HQL text is passed on unchanged and no parameters are bound here, so values must be
        /// in the text or set on the returned NHibernate IQuery.
        /// </summary>
        IQuery IReaderBase.HqlQuery(string hqlQuery)
        {
            return base.HqlQuery(hqlQuery);
        }

        /// <summary>
        /// Positional values travel in a params object array, and HqlMode is passed through without
        /// this layer inspecting it.
        /// </summary>
        IQuery IReaderBase.HqlQuery(string hqlQuery, HqlMode mode, params object[] parameters)
        {
            return base.HqlQuery(hqlQuery, mode, parameters);
        }

        /// <summary>
        /// When every trailing argument is a QueryParam, C# overload resolution prefers this
        /// overload over the object[] one, because QueryParam[] is the more specific type. A mix of
        /// QueryParam and other values binds to the positional overload instead.
        /// </summary>
        IQuery IReaderBase.HqlQuery(string hqlQuery, HqlMode mode, params QueryParam[] namedParameters)
        {
            return base.HqlQuery(hqlQuery, mode, namedParameters);
        }

        /// <summary>
        /// There is no local work to do before committing, since this class stages nothing itself;
        /// how writes are ordered relative to the commit is up to the base.
        /// </summary>
        void IWriterBase.Commit()
        {
            base.Commit();
        }

        #region IVirtualDirectory Members

        /// <summary>
        /// Calls base.Linq on every get, so each read of the property returns whatever the base
        /// produces at that moment rather than a stored query.
        /// </summary>
        IQueryable<IVirtualDirectory> IVirtualFileSystemModelReaderBase.VirtualDirectories
        {
            get { return base.Linq<IVirtualDirectory>(); }
        }

        /// <summary>
        /// Gives an NHibernate ICriteria rooted at IVirtualDirectory, for callers who build
        /// restrictions in criteria form rather than through LINQ.
        /// </summary>
        NHibernate.ICriteria IVirtualFileSystemModelReaderBase.VirtualDirectoryCriteriaQuery()
        {
            return base.Criteria<IVirtualDirectory>();
        }

        /// <summary>
        /// Typed as IReadOnlyList, so callers get indexed access and a known count but cannot add
        /// or remove items through this interface.
        /// </summary>
        System.Collections.Generic.IReadOnlyList<IVirtualDirectory> IVirtualFileSystemModelReaderBase.ListVirtualDirectories()
        {
            return base.List<IVirtualDirectory>();
        }

        bool IVirtualFileSystemModelReaderBase.AnyVirtualDirectories()
        {
            return base.Any<IVirtualDirectory>();
        }

        /// <summary>
        /// Returned as a long, so totals above int.MaxValue can be represented.
        /// </summary>
        long IVirtualFileSystemModelReaderBase.CountVirtualDirectories()
        {
            return base.Count<IVirtualDirectory>();
        }

        /// <summary>
        /// This parameterless form forwards to base.Single with no id; how zero rows or several
        /// rows are treated is decided in the base.
        /// </summary>
        IVirtualDirectory IVirtualFileSystemModelReaderBase.SingleVirtualDirectory()
        {
            return base.Single<IVirtualDirectory>();
        }

        IVirtualDirectory IVirtualFileSystemModelReaderBase.SingleVirtualDirectory(Guid id)
        {
            return base.Single<IVirtualDirectory>(id);
        }

        /// <summary>
        /// Differs from the id lookup above only in forwarding to base.SingleOrDefault, so any
        /// difference in how an absent id is reported lies in those two base methods.
        /// </summary>
        IVirtualDirectory IVirtualFileSystemModelReaderBase.SingleOrDefaultVirtualDirectory(Guid id)
        {
            return base.SingleOrDefault<IVirtualDirectory>(id);
        }

        /// <summary>
        /// The entity types here are interfaces and cannot be built with new, so instances come
        /// from base.New.
        /// </summary>
        IVirtualDirectory IVirtualFileSystemModelReaderBase.NewVirtualDirectory()
        {
            return base.New<IVirtualDirectory>();
        }

        /// <summary>
        /// Create, Update and Delete share their names across all four regions because C# picks the
        /// overload from the argument's static type. Each call here is bound using the parameter's
        /// declared interface type.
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
        /// A Guid carries no entity type, so a delete by id cannot be an overload the way Delete
        /// is. The method name names the type, and it is passed as the explicit type argument.
        /// </summary>
        void IVirtualFileSystemModelWriterBase.DeleteVirtualDirectoryById(Guid id)
        {
            base.DeleteById<IVirtualDirectory>(id);
        }
        #endregion

        #region IVirtualFile Members

        /// <summary>
        /// The name VirtualFilves must match the reader interface exactly; an explicit
        /// implementation with any other name would not compile.
        /// </summary>
        IQueryable<IVirtualFile> IVirtualFileSystemModelReaderBase.VirtualFilves
        {
            get { return base.Linq<IVirtualFile>(); }
        }

        NHibernate.ICriteria IVirtualFileSystemModelReaderBase.VirtualFileCriteriaQuery()
        {
            return base.Criteria<IVirtualFile>();
        }

        /// <summary>
        /// Same list forwarding as for directories, here with IVirtualFile as the type argument.
        /// </summary>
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
        /// As with directories, the only difference from SingleVirtualFile(Guid) is that this
        /// forwards to base.SingleOrDefault.
        /// </summary>
        IVirtualFile IVirtualFileSystemModelReaderBase.SingleOrDefaultVirtualFile(Guid id)
        {
            return base.SingleOrDefault<IVirtualFile>(id);
        }

        IVirtualFile IVirtualFileSystemModelReaderBase.NewVirtualFile()
        {
            return base.New<IVirtualFile>();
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

        /// <summary>
        /// The type is fixed by the method name, because the Guid alone cannot select it.
        /// </summary>
        void IVirtualFileSystemModelWriterBase.DeleteVirtualFileById(Guid id)
        {
            base.DeleteById<IVirtualFile>(id);
        }
        #endregion

        #region IVirtualFileData Members

        /// <summary>
        /// VirtualFileDatves is used as the reader interface declares it, for the same reason as
        /// VirtualFilves.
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

        /// <summary>
        /// The absent-id handling is left to base.SingleOrDefault, as in the other regions.
        /// </summary>
        IVirtualFileData IVirtualFileSystemModelReaderBase.SingleOrDefaultVirtualFileData(Guid id)
        {
            return base.SingleOrDefault<IVirtualFileData>(id);
        }

        IVirtualFileData IVirtualFileSystemModelReaderBase.NewVirtualFileData()
        {
            return base.New<IVirtualFileData>();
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

        /// <summary>
        /// Passes IVirtualFileData as the type argument so that the base knows which entity the id
        /// belongs to.
        /// </summary>
        void IVirtualFileSystemModelWriterBase.DeleteVirtualFileDataById(Guid id)
        {
            base.DeleteById<IVirtualFileData>(id);
        }
        #endregion

        #region IVirtualFileMetadata Members

        /// <summary>
        /// Follows the same pattern as the other regions, with IVirtualFileMetadata as the type
        /// argument throughout.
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

        /// <summary>
        /// The id lookup that goes through base.SingleOrDefault, as in the other three regions.
        /// </summary>
        IVirtualFileMetadata IVirtualFileSystemModelReaderBase.SingleOrDefaultVirtualFileMetadata(Guid id)
        {
            return base.SingleOrDefault<IVirtualFileMetadata>(id);
        }

        IVirtualFileMetadata IVirtualFileSystemModelReaderBase.NewVirtualFileMetadata()
        {
            return base.New<IVirtualFileMetadata>();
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

        /// <summary>
        /// The last by-id delete; the explicit type argument again identifies the entity, since the
        /// Guid cannot.
        /// </summary>
        void IVirtualFileSystemModelWriterBase.DeleteVirtualFileMetadataById(Guid id)
        {
            base.DeleteById<IVirtualFileMetadata>(id);
        }
        #endregion
    }
}
