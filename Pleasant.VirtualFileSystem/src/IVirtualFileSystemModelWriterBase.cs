/*
 * Writer base contract that extends the reader base, IReader and IWriterBase. It adds only the
 * basic Create, Update and Delete methods and a delete by Guid for each of the four entity kinds.
 * IVirtualFileSystemModelWriter builds on it with flushing, save, merge and lock members.
 */
using System;
using NHibernate;
using MelveTec.Typed;
using Pleasant.DependencyInjection;
using Pleasant.VirtualFileSystem;

namespace Pleasant.VirtualFileSystem {
	[Injectable(InjectableCardinality.Unlimited)]
	public interface IVirtualFileSystemModelWriterBase: IVirtualFileSystemModelReaderBase, IReader, IWriterBase {

		#region VirtualDirectory methods
		/// <summary>
		/// Takes no id argument; the writer interface adds an overload that takes one.
		/// </summary>
		void Create(IVirtualDirectory entity);

		void Update(IVirtualDirectory entity);

		void Delete(IVirtualDirectory entity);

		/// <summary>
		/// Deletes by id, so no entity instance has to be loaded first.
		/// </summary>
		void DeleteVirtualDirectoryById(Guid id);
		#endregion


		#region VirtualFile methods
		void Create(IVirtualFile entity);

		void Update(IVirtualFile entity);

		void Delete(IVirtualFile entity);

		void DeleteVirtualFileById(Guid id);
		#endregion


		#region VirtualFileData methods
		void Create(IVirtualFileData entity);

		void Update(IVirtualFileData entity);

		void Delete(IVirtualFileData entity);

		void DeleteVirtualFileDataById(Guid id);
		#endregion


		#region VirtualFileMetadata methods
		void Create(IVirtualFileMetadata entity);

		void Update(IVirtualFileMetadata entity);

		void Delete(IVirtualFileMetadata entity);

		/// <summary>
		/// The last kind follows the same four-method pattern as the three before it.
		/// </summary>
		void DeleteVirtualFileMetadataById(Guid id);
		#endregion


	} //End of interface IVirtualFileSystemModelWriterBase

} //End of namespace Pleasant.VirtualFileSystem
