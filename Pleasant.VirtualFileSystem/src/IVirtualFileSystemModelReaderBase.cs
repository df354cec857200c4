/*
 * Declares the read contract for four entity kinds: virtual directories, virtual files, virtual
 * file data and virtual file metadata. Each kind gets the same set of members: a LINQ queryable,
 * an NHibernate ICriteria builder, list, any and count helpers, single lookups with and without a
 * Guid id, and a New factory. IVirtualFileSystemModelWriterBase extends this interface, so every
 * writer exposes these reads as well.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;
using Pleasant.DependencyInjection;
using MelveTec.Typed;
using System.Linq.Expressions;

namespace Pleasant.VirtualFileSystem {
	[Injectable(InjectableCardinality.Unlimited)]
	public interface IVirtualFileSystemModelReaderBase : IReaderBase {

		#region VirtualDirectory methods
		/// <summary>
		/// IQueryable lets callers compose LINQ filters before anything runs, while
		/// VirtualDirectoryCriteriaQuery offers the NHibernate ICriteria route to the same entity.
		/// </summary>
		IQueryable<IVirtualDirectory> VirtualDirectories {
			get;
		}

		ICriteria VirtualDirectoryCriteriaQuery();

		/// <summary>
		/// IReadOnlyList has no members that add or remove items, so callers cannot change the
		/// result through this type.
		/// </summary>
		IReadOnlyList<IVirtualDirectory> ListVirtualDirectories();

		bool AnyVirtualDirectories();

		/// <summary>
		/// The count is a long, not an int.
		/// </summary>
		long CountVirtualDirectories();

		/// <summary>
		/// This overload takes no id, unlike the Guid overload below it, so the interface itself
		/// names no filter for it.
		/// </summary>
		IVirtualDirectory SingleVirtualDirectory();

		IVirtualDirectory SingleVirtualDirectory(Guid id);

		/// <summary>
		/// Shares the Guid signature of SingleVirtualDirectory; the two differ only by name in this
		/// contract.
		/// </summary>
		IVirtualDirectory SingleOrDefaultVirtualDirectory(Guid id);

		IVirtualDirectory NewVirtualDirectory();
		#endregion


		#region VirtualFile methods
		IQueryable<IVirtualFile> VirtualFilves {
			get;
		}

		ICriteria VirtualFileCriteriaQuery();

		IReadOnlyList<IVirtualFile> ListVirtualFilves();

		bool AnyVirtualFilves();

		long CountVirtualFilves();

		IVirtualFile SingleVirtualFile();

		IVirtualFile SingleVirtualFile(Guid id);

		IVirtualFile SingleOrDefaultVirtualFile(Guid id);

		/// <summary>
		/// Every kind ends its region with a parameterless New factory that returns the entity
		/// interface type.
		/// </summary>
		IVirtualFile NewVirtualFile();
		#endregion


		#region VirtualFileData methods
		IQueryable<IVirtualFileData> VirtualFileDatves {
			get;
		}

		ICriteria VirtualFileDataCriteriaQuery();

		IReadOnlyList<IVirtualFileData> ListVirtualFileDatves();

		bool AnyVirtualFileDatves();

		long CountVirtualFileDatves();

		IVirtualFileData SingleVirtualFileData();

		IVirtualFileData SingleVirtualFileData(Guid id);

		IVirtualFileData SingleOrDefaultVirtualFileData(Guid id);

		IVirtualFileData NewVirtualFileData();
		#endregion


		#region VirtualFileMetadata methods
		IQueryable<IVirtualFileMetadata> VirtualFileMetadatves {
			get;
		}

		ICriteria VirtualFileMetadataCriteriaQuery();

		IReadOnlyList<IVirtualFileMetadata> ListVirtualFileMetadatves();

		bool AnyVirtualFileMetadatves();

		long CountVirtualFileMetadatves();

		IVirtualFileMetadata SingleVirtualFileMetadata();

		IVirtualFileMetadata SingleVirtualFileMetadata(Guid id);

		IVirtualFileMetadata SingleOrDefaultVirtualFileMetadata(Guid id);

		/// <summary>
		/// VirtualFileMetadata repeats the same set of signatures as the three kinds above it.
		/// </summary>
		IVirtualFileMetadata NewVirtualFileMetadata();
		#endregion


	} //End of interface IVirtualFileSystemModelReaderBase

} //End of namespace Pleasant.VirtualFileSystem
