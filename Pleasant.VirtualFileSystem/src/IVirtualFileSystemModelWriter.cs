/*
 * Full writer contract, combining the reader, IVirtualFileSystemModelWriterBase and IWriter. For
 * each of the four entity kinds it adds creation with a caller-supplied Guid, AndFlush variants of
 * create, update and delete, Save and Merge with flushing variants, delete by id with flush, and
 * table locking. The plain Create, Update, Delete and DeleteById members come from the writer
 * base, so this interface only adds to that set. Because the four kinds share method names,
 * overload resolution chooses the Create, Save, Merge or Delete to call from the entity's
 * interface type.
 */
using System;
using NHibernate;
using Pleasant.DependencyInjection;
using MelveTec;
using MelveTec.Typed;


namespace Pleasant.VirtualFileSystem {
	[Injectable(InjectableCardinality.Unlimited)]
	public interface IVirtualFileSystemModelWriter: IVirtualFileSystemModelReader, IVirtualFileSystemModelWriterBase, IWriter {


		#region VirtualDirectory methods
		/// <summary>
		/// Takes the id as a separate Guid argument, while the base Create(IVirtualDirectory) has
		/// no id parameter.
		/// </summary>
		void Create(IVirtualDirectory entity, Guid id);

		void CreateAndFlush(IVirtualDirectory entity);

		void CreateAndFlush(IVirtualDirectory entity, Guid id);

		/// <summary>
		/// No plain UpdateAndFlush-free Update is declared here; that one is inherited from the
		/// writer base.
		/// </summary>
		void UpdateAndFlush(IVirtualDirectory entity);

		void Save(IVirtualDirectory entity);

		void SaveAndFlush(IVirtualDirectory entity);

		/// <summary>
		/// Unlike Save, Merge returns an IVirtualDirectory, so callers receive an entity back from
		/// the call.
		/// </summary>
		IVirtualDirectory Merge(IVirtualDirectory entity);

		IVirtualDirectory MergeAndFlush(IVirtualDirectory entity);

		void DeleteAndFlush(IVirtualDirectory entity);

		/// <summary>
		/// Deletes by Guid, so the caller needs no loaded entity instance.
		/// </summary>
		void DeleteVirtualDirectoryByIdAndFlush(Guid id);

		/// <summary>
		/// The parameterless overload takes no TableLockLevel; the overload below lets the caller
		/// choose the level.
		/// </summary>
		void LockVirtualDirectoryTable();

		void LockVirtualDirectoryTable(TableLockLevel lockLevel);
		#endregion


		#region VirtualFile methods
		/// <summary>
		/// The VirtualFile region repeats the VirtualDirectory signatures with IVirtualFile in
		/// place of IVirtualDirectory.
		/// </summary>
		void Create(IVirtualFile entity, Guid id);

		void CreateAndFlush(IVirtualFile entity);

		void CreateAndFlush(IVirtualFile entity, Guid id);

		void UpdateAndFlush(IVirtualFile entity);

		void Save(IVirtualFile entity);

		void SaveAndFlush(IVirtualFile entity);

		IVirtualFile Merge(IVirtualFile entity);

		IVirtualFile MergeAndFlush(IVirtualFile entity);

		void DeleteAndFlush(IVirtualFile entity);

		void DeleteVirtualFileByIdAndFlush(Guid id);

		void LockVirtualFileTable();

		void LockVirtualFileTable(TableLockLevel lockLevel);
		#endregion


		#region VirtualFileData methods
		/// <summary>
		/// The VirtualFileData region follows the same pattern.
		/// </summary>
		void Create(IVirtualFileData entity, Guid id);

		void CreateAndFlush(IVirtualFileData entity);

		void CreateAndFlush(IVirtualFileData entity, Guid id);

		void UpdateAndFlush(IVirtualFileData entity);

		void Save(IVirtualFileData entity);

		void SaveAndFlush(IVirtualFileData entity);

		IVirtualFileData Merge(IVirtualFileData entity);

		IVirtualFileData MergeAndFlush(IVirtualFileData entity);

		void DeleteAndFlush(IVirtualFileData entity);

		void DeleteVirtualFileDataByIdAndFlush(Guid id);

		void LockVirtualFileDataTable();

		void LockVirtualFileDataTable(TableLockLevel lockLevel);
		#endregion


		#region VirtualFileMetadata methods
		/// <summary>
		/// The VirtualFileMetadata region follows the same pattern.
		/// </summary>
		void Create(IVirtualFileMetadata entity, Guid id);

		void CreateAndFlush(IVirtualFileMetadata entity);

		void CreateAndFlush(IVirtualFileMetadata entity, Guid id);

		void UpdateAndFlush(IVirtualFileMetadata entity);

		void Save(IVirtualFileMetadata entity);

		void SaveAndFlush(IVirtualFileMetadata entity);

		IVirtualFileMetadata Merge(IVirtualFileMetadata entity);

		IVirtualFileMetadata MergeAndFlush(IVirtualFileMetadata entity);

		void DeleteAndFlush(IVirtualFileMetadata entity);

		void DeleteVirtualFileMetadataByIdAndFlush(Guid id);

		void LockVirtualFileMetadataTable();

		/// <summary>
		/// Each of the four kinds has its own lock method, named after its table.
		/// </summary>
		void LockVirtualFileMetadataTable(TableLockLevel lockLevel);
		#endregion


	} //End of interface IVirtualFileSystemModelWriter

} //End of namespace Pleasant.VirtualFileSystem
