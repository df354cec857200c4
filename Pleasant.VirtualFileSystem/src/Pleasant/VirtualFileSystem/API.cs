using Castle.ActiveRecord;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using NHibernate;
using NHibernate.Properties;
using MelveTec;
using SelviTia.Support;
using SelviTia.Support.Wpf;
namespace Pleasant.VirtualFileSystem
{
		/// <summary>
		/// The concrete persisted directory record; its members come from VirtualDirectoryBase, and
		/// Lazy = true lets ActiveRecord hand out lazy-loading proxies for it.
		/// </summary>
		[Castle.ActiveRecord.ActiveRecordAttribute(Lazy = true)]
		public class VirtualDirectory : Pleasant.VirtualFileSystem.VirtualDirectoryBase
		{
				/// <summary>
				/// ActiveRecord and NHibernate build entities through a parameterless constructor,
				/// so each of the four record classes keeps one.
				/// </summary>
				public VirtualDirectory()
				{
				}
		}
		[Castle.ActiveRecord.ActiveRecordAttribute(Lazy = true)]
		public class VirtualFile : Pleasant.VirtualFileSystem.VirtualFileBase
		{
				public VirtualFile()
				{
				}
		}
		[Castle.ActiveRecord.ActiveRecordAttribute(Lazy = true)]
		public class VirtualFileData : Pleasant.VirtualFileSystem.VirtualFileDataBase
		{
				public VirtualFileData()
				{
				}
		}
		[Castle.ActiveRecord.ActiveRecordAttribute(Lazy = true)]
		public class VirtualFileMetadata : Pleasant.VirtualFileSystem.VirtualFileMetadataBase
		{
				public VirtualFileMetadata()
				{
				}
		}
		/// <summary>
		/// Redirects NHibernate property access to members whose names end in "Internal": a mapped
		/// property "Name" is read and written through "NameInternal" on the same class.
		/// </summary>
		public class VirtualFileSystemModelInternalPropertyAccessor : IPropertyAccessor
		{
				/// <summary>
				/// BasicPropertyAccessor does the actual lookup; this class only rewrites the
				/// property name before delegating.
				/// </summary>
				private readonly BasicPropertyAccessor accessor = new BasicPropertyAccessor();

				/// <summary>
				/// Returning false keeps NHibernate from using its reflection optimizer, so every
				/// read and write goes through the getters and setters returned below.
				/// </summary>
				public bool CanAccessThroughReflectionOptimizer
				{
						get
						{
								return false;
						}
				}

				public IGetter GetGetter(Type theClass, String propertyName)
				{
						return accessor.GetGetter(theClass, propertyName + "Internal");
				}
				public ISetter GetSetter(Type theClass, String propertyName)
				{
						return accessor.GetSetter(theClass, propertyName + "Internal");
				}
		}
		public class VirtualFileSystemModelHelper
		{
				/// <summary>
				/// The four concrete record types that make up the model; GetModelInfo passes this
				/// array on as the model's type list.
				/// </summary>
				public static Type[] GetTypes()
				{
						return new[]{typeof (VirtualDirectory), typeof (VirtualFile), typeof (VirtualFileData), typeof (VirtualFileMetadata)};
				}

				/// <summary>
				/// Pairs each public interface with the class that implements it, so code that asks
				/// for an IVirtualFile gets a VirtualFile, and likewise for the other three.
				/// </summary>
				public static IEnumerable<KeyValuePair<Type, Type>> GetConcreteTypeMap()
				{
						return new[]{
								new KeyValuePair<Type, Type>(typeof (IVirtualDirectory), typeof (VirtualDirectory)),
								new KeyValuePair<Type, Type>(typeof (IVirtualFile), typeof (VirtualFile)),
								new KeyValuePair<Type, Type>(typeof (IVirtualFileData), typeof (VirtualFileData)),
								new KeyValuePair<Type, Type>(typeof (IVirtualFileMetadata), typeof (VirtualFileMetadata))                        };
				}

				/// <summary>
				/// The model declares no audit tables, so an empty array is passed on to
				/// ModelInformation.
				/// </summary>
				private static Type[] GetAuditTables()
				{
						return new Type[0];
				}

				/// <summary>
				/// Each entry names the child type, the parent type, the property on the child and
				/// the collection on the parent, matching the interfaces: VirtualFile.Directory
				/// pairs with IVirtualDirectory.Files, and VirtualFileMetadata.File pairs with
				/// IVirtualFile.Metadata. The Parent/Children entry links VirtualDirectory to
				/// itself, so directories form a tree.
				/// </summary>
				public static IEnumerable<RelationInfo> GetAuditRelationInfo()
				{
						return new[]{
								new RelationInfo(typeof (VirtualFile), typeof (VirtualDirectory), RelationTypeEnum.ManyToOne, "Directory", "Files", false),
								new RelationInfo(typeof (VirtualFile), typeof (VirtualFileData), RelationTypeEnum.ManyToOne, "Data", "VirtualFilves", false),
								new RelationInfo(typeof (VirtualDirectory), typeof (VirtualDirectory), RelationTypeEnum.ManyToOne, "Parent", "Children", false),
								new RelationInfo(typeof (VirtualFileMetadata), typeof (VirtualFile), RelationTypeEnum.ManyToOne, "File", "Metadata", false)                        };
				}

				/// <summary>
				/// Gathers the type list, the audit tables, the interface map and the relations
				/// into one ModelInformation value.
				/// </summary>
				public static ModelInformation GetModelInfo()
				{
						return new ModelInformation(GetTypes(), GetAuditTables(), GetConcreteTypeMap(), GetAuditRelationInfo());
				}
		}
		/// <summary>
		/// Redeclares the base record members with new, so Id, timestamps and RecordVersion resolve
		/// directly on this interface rather than on MelveTec.IModellerRecordBase.
		/// </summary>
		public interface IModellerRecordBase : MelveTec.IModellerRecordBase, INotifyPropertyChanged
		{
				new Guid Id
				{
						get;
						set;
				}
				new DateTimeOffset? RecordCreatedAt
				{
						get;
						set;
				}
				new DateTimeOffset? RecordModifiedAt
				{
						get;
						set;
				}
				new Int32 RecordVersion
				{
						get;
						set;
				}
		}
		public interface IVirtualDirectory : Pleasant.VirtualFileSystem.IModellerRecordBase, MelveTec.IModellerRecordBase, INotifyPropertyChanged
		{
				new Guid Id
				{
						get;
						set;
				}
				new DateTimeOffset? RecordCreatedAt
				{
						get;
						set;
				}
				new DateTimeOffset? RecordModifiedAt
				{
						get;
						set;
				}
				new Int32 RecordVersion
				{
						get;
						set;
				}

				String Name
				{
						get;
						set;
				}
				/// <summary>
				/// Children and Files have only getters; callers change their contents through the
				/// list instead of replacing it.
				/// </summary>
				IObservableList<IVirtualDirectory> Children
				{
						get;
				}
				IObservableList<IVirtualFile> Files
				{
						get;
				}
				/// <summary>
				/// A directory's Parent is the many-to-one side of the self relation listed in
				/// GetAuditRelationInfo.
				/// </summary>
				IVirtualDirectory Parent
				{
						get;
						set;
				}
				void SetParent(IVirtualDirectory value, SetOptions options);
		}
		public interface IVirtualFile : Pleasant.VirtualFileSystem.IModellerRecordBase, MelveTec.IModellerRecordBase, INotifyPropertyChanged
		{
				new Guid Id
				{
						get;
						set;
				}
				new DateTimeOffset? RecordCreatedAt
				{
						get;
						set;
				}
				new DateTimeOffset? RecordModifiedAt
				{
						get;
						set;
				}
				new Int32 RecordVersion
				{
						get;
						set;
				}

				DateTimeOffset AttributeModificationDate
				{
						get;
						set;
				}
				DateTimeOffset CreationDate
				{
						get;
						set;
				}
				Int64 Length
				{
						get;
						set;
				}
				String MimeType
				{
						get;
						set;
				}
				DateTimeOffset ModificationDate
				{
						get;
						set;
				}
				String Name
				{
						get;
						set;
				}
				IObservableList<IVirtualFileMetadata> Metadata
				{
						get;
				}
				IVirtualDirectory Directory
				{
						get;
						set;
				}
				/// <summary>
				/// Content lives in a separate IVirtualFileData record; because the file-to-data
				/// relation is many-to-one, several files may point at the same data record.
				/// </summary>
				IVirtualFileData Data
				{
						get;
						set;
				}
				void SetDirectory(IVirtualDirectory value, SetOptions options);
				void SetData(IVirtualFileData value, SetOptions options);
		}
		public interface IVirtualFileData : Pleasant.VirtualFileSystem.IModellerRecordBase, MelveTec.IModellerRecordBase, INotifyPropertyChanged
		{
				new Guid Id
				{
						get;
						set;
				}
				new DateTimeOffset? RecordCreatedAt
				{
						get;
						set;
				}
				new DateTimeOffset? RecordModifiedAt
				{
						get;
						set;
				}
				new Int32 RecordVersion
				{
						get;
						set;
				}

				/// <summary>
				/// The raw content bytes of a file.
				/// </summary>
				Byte[] Data
				{
						get;
						set;
				}
		}
		/// <summary>
		/// Each metadata record belongs to one file through File, and the file lists it in its
		/// Metadata collection.
		/// </summary>
		public interface IVirtualFileMetadata : Pleasant.VirtualFileSystem.IModellerRecordBase, MelveTec.IModellerRecordBase, INotifyPropertyChanged
		{
				new Guid Id
				{
						get;
						set;
				}
				new DateTimeOffset? RecordCreatedAt
				{
						get;
						set;
				}
				new DateTimeOffset? RecordModifiedAt
				{
						get;
						set;
				}
				new Int32 RecordVersion
				{
						get;
						set;
				}

				String Identifier
				{
						get;
						set;
				}
				String SerializedObject
				{
						get;
						set;
				}
				Type Type
				{
						get;
						set;
				}
				IVirtualFile File
				{
						get;
						set;
				}
				void SetFile(IVirtualFile value, SetOptions options);
				object Data{get;set;}
		}
		/// <summary>
		/// Distinguishes the two kinds of entry the file system holds.
		/// </summary>
		public enum VfsEntryType
		{
				File,
				Directory
		}
}
