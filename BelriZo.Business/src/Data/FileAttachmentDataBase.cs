using System;
using System.Collections.Generic;
using Castle.ActiveRecord;
using SelviTia.Support;
using SelviTia.Support.Wpf;

namespace BelriZo.Business.Data
{
	/// <summary>
	/// Abstract base class for FileAttachmentData. Properties and methods of this class will be overridden in the FileAttachmentData class.
	/// </summary>
	public abstract class FileAttachmentDataBase : ModellerRecordBase, IFileAttachmentData, IModellerRecordBase
	{
		#region Constructors

		/// <summary>
		/// Provides a constructor for initializing FileAttachmentData
		/// </summary>
		public FileAttachmentDataBase()
		{
			// The list and handlers exist before the initializer runs. The handlers set each
			// item's FileAttachmentData; that property writes FileAttachmentDataId, because the
			// mapping below is Inverse.
			_fileAttachments = new AutomaticObservableCollection<IFileAttachment>(new ObservableList<IFileAttachment>());
			_fileAttachments.ItemAdded += FileAttachmentsItemAdded;
			_fileAttachments.ItemRemoved += FileAttachmentsItemRemoved;
			PartialClassInitializer<FileAttachmentDataBase>.Initialize(this);
		}

		#endregion

		#region Properties and fields

		#region FileData

		/// <summary>
		/// FileData property's property name.
		/// </summary>
		public const string FileDataProperty = "FileData";

		/// <summary>
		/// Private property. Use the <see cref="FileData"/> property to access.
		/// </summary>
		private byte[] _fileData;

		/// <summary>
		/// Gets or sets the binary data for a file attachment.
		///&#13&#13There is no defined maximum length for this field.
		/// <para>Database column type: BinaryBlob</para>
		/// </summary>
		[Property(ColumnType = "BinaryBlob", Access = PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual byte[] FileData
		{
			get { return _fileData; }
			set
			{
				// Arrays compare by reference. A new array with equal bytes still notifies, while
				// edits inside the current array do not.
				if (_fileData != value)
				{
					_fileData = value;
					this.NotifyPropertyChanged(FileDataProperty);
				}
			}
		}

		#endregion

		#region FileAttachments
		/// <summary>
		/// FileAttachments property's property name.
		/// </summary>
		public const string FileAttachmentsProperty = "FileAttachments";

		/// <summary>
		/// Internal field for FileAttachments
		/// </summary>
		private AutomaticObservableCollection<IFileAttachment> _fileAttachments;

		/// <summary>
		/// Internally used to set FileAttachments
		/// </summary>
		private IObservableList<IFileAttachment> FileAttachmentsInternal
		{
			// Replaces only the inner list. The wrapper and its constructor-attached handlers stay
			// the same.
			get { return _fileAttachments.List; }
			set { _fileAttachments.List = value; }
		}

		/// <summary>
		/// Gets FileAttachments.
		/// </summary>
		[HasMany(typeof(FileAttachment), ColumnKey = "FileAttachmentDataId", CustomAccess = "BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Inverse = true, Lazy = true, OptimisticLock = false, RelationType = RelationType.Bag, CollectionType = typeof(ObservableBagType<IFileAttachment>))]
		public virtual IObservableList<IFileAttachment> FileAttachments
		{
			// No cascade is set on this side. Removing an attachment from the list does not delete
			// it, and saving the data does not save its attachments. Lazy means the list loads on
			// first access inside a session.
			get { return _fileAttachments; }
		}
		/// <summary>
		/// Event handler for FileAttachments when it has an item added
		/// </summary>
		private void FileAttachmentsItemAdded(IFileAttachment item)
		{
			item.FileAttachmentData = (FileAttachmentData)this;
		}
		/// <summary>
		/// Event handler for FileAttachments when it has an item removed
		/// </summary>
		private void FileAttachmentsItemRemoved(IFileAttachment item)
		{
			// The item's FileAttachmentData becomes null, which its NotNull mapping rejects on
			// save unless another data record is assigned first.
			item.FileAttachmentData = null;
		}
		#endregion

		#endregion

		#region ReSharper Equals

		/// <summary>
		/// Returns true if the two entities are the same.
		/// </summary>
		public override bool Equals(object obj)
		{
			return EntityHelper.EntityReferenceEquals(this, obj);
		}

		/// <summary>
		/// Returns the hash code for this entity.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static bool operator ==(FileAttachmentDataBase a, FileAttachmentDataBase b)
		{
			return EntityHelper.EntityReferenceEquals(a, b);
		}
		public static bool operator !=(FileAttachmentDataBase a, FileAttachmentDataBase b)
		{
			return !(a == b);
		}
		#endregion
	}
}
