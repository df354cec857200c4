using System;
using System.Collections.Generic;
using System.Linq;
using Castle.ActiveRecord;
using SelviTia.Support;
using SelviTia.Support.Wpf;

namespace BelriZo.Business.Data
{
	/// <summary>
	/// Abstract base class for FileAttachment. Properties and methods of this class will be overridden in the FileAttachment class.
	/// </summary>
	public abstract class FileAttachmentBase : ModellerRecordBase, IFileAttachment, IModellerRecordBase
	{
		#region Constructors

		/// <summary>
		/// Provides a constructor for initializing FileAttachment
		/// </summary>
		public FileAttachmentBase()
		{
			PartialClassInitializer<FileAttachmentBase>.Initialize(this);
		}

		#endregion

		#region Properties and fields

		#region FileName

		/// <summary>
		/// FileName property's property name.
		/// </summary>
		public const string FileNameProperty = "FileName";

		/// <summary>
		/// Private property. Use the <see cref="FileName"/> property to access.
		/// </summary>
		private string _fileName;

		/// <summary>
		/// Gets or sets the file name of the attachment.
		///&#13&#13There is no defined maximum length for this field.
		/// <para>Database column type: String</para>
		/// </summary>
		[Property(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual string FileName
		{
			get { return _fileName; }
			set
			{
				// Strings compare by value. The column is not NotNull, so a null file name is
				// accepted.
				if (_fileName != value)
				{
					_fileName = value;
					this.NotifyPropertyChanged(FileNameProperty);
				}
			}
		}

		#endregion

		#region CredentialObject
		/// <summary>
		/// CredentialObject property's property name.
		/// </summary>
		public const string CredentialObjectProperty = "CredentialObject";

		/// <summary>
		/// Private property. Use the <see cref="CredentialObject"/> property to access.
		/// </summary>
		private ICredentialObject _credentialObject;

		/// <summary>
		/// Gets or sets CredentialObject. You can also use the SetCredentialObject method.
		/// </summary>
		[BelongsTo("CredentialObjectId", Access = PropertyAccess.FieldCamelcaseUnderscore, Type = typeof(CredentialObject))]
		public virtual ICredentialObject CredentialObject
		{
			get { return _credentialObject; }
			set
			{
				SetCredentialObject(value, SetOptions.Default);
			}
		}

		/// <summary>
		/// Sets CredentialObject with options.
		/// </summary>
		public virtual void SetCredentialObject(ICredentialObject value, SetOptions options)
		{
			// The cast to object compares references and skips the overloaded == below. The field
			// is assigned before either list is touched, so a callback that sets the same
			// credential again stops here.
			if ((object)_credentialObject != (object)value)
			{
				var oldValue = _credentialObject;
				_credentialObject = value;
				// True and Default both keep CredentialObject's list in step. Only an explicit
				// False leaves it untouched.
				if (options.Bidirectional != BooleanOrDefault.False)
				{
					// The Contains checks prevent duplicates. The casts require the runtime object
					// to be a FileAttachment; any other subclass throws InvalidCastException.
					if (oldValue != null && oldValue.FileAttachments.Contains((FileAttachment)this))
					{
						((ICredentialObject)oldValue).FileAttachments.Remove((FileAttachment)this);
					}
					if (value != null && !value.FileAttachments.Contains((FileAttachment)this))
					{
						value.FileAttachments.Add((FileAttachment)this);
					}
				}
				this.NotifyPropertyChanged(CredentialObjectProperty);
			}
		}
		#endregion
		#region FileAttachmentData
		/// <summary>
		/// FileAttachmentData property's property name.
		/// </summary>
		public const string FileAttachmentDataProperty = "FileAttachmentData";

		/// <summary>
		/// Private property. Use the <see cref="FileAttachmentData"/> property to access.
		/// </summary>
		private IFileAttachmentData _fileAttachmentData;

		/// <summary>
		/// Gets or sets FileAttachmentData. You can also use the SetFileAttachmentData method.
		/// </summary>
		[BelongsTo("FileAttachmentDataId", Cascade = CascadeEnum.SaveUpdate, Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true, Type = typeof(FileAttachmentData))]
		public virtual IFileAttachmentData FileAttachmentData
		{
			// NotNull means an attachment cannot be saved without its data. SaveUpdate means
			// saving the attachment also saves or updates its data record, so the data need not be
			// saved first.
			get { return _fileAttachmentData; }
			set
			{
				SetFileAttachmentData(value, SetOptions.Default);
			}
		}

		/// <summary>
		/// Sets FileAttachmentData with options.
		/// </summary>
		public virtual void SetFileAttachmentData(IFileAttachmentData value, SetOptions options)
		{
			// The field is assigned before the lists are touched. When adding to the new data's
			// list triggers its handler to set this property to the same object, this check sees
			// equal references and ends the call.
			if ((object)_fileAttachmentData != (object)value)
			{
				var oldValue = _fileAttachmentData;
				_fileAttachmentData = value;
				// Only an explicit False leaves the data record's FileAttachments untouched.
				if (options.Bidirectional != BooleanOrDefault.False)
				{
					if (oldValue != null && oldValue.FileAttachments.Contains((FileAttachment)this))
					{
						((IFileAttachmentData)oldValue).FileAttachments.Remove((FileAttachment)this);
					}
					if (value != null && !value.FileAttachments.Contains((FileAttachment)this))
					{
						value.FileAttachments.Add((FileAttachment)this);
					}
				}
				this.NotifyPropertyChanged(FileAttachmentDataProperty);
			}
		}
		#endregion

		#endregion

		#region ReSharper Equals

		/// <summary>
		/// Returns true if the two entities are the same.
		/// </summary>
		public override bool Equals(object obj)
		{
			// Equality goes through EntityHelper rather than comparing FileName or the linked
			// records.
			return EntityHelper.EntityReferenceEquals(this, obj);
		}

		/// <summary>
		/// Returns the hash code for this entity.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static bool operator ==(FileAttachmentBase a, FileAttachmentBase b)
		{
			return EntityHelper.EntityReferenceEquals(a, b);
		}
		public static bool operator !=(FileAttachmentBase a, FileAttachmentBase b)
		{
			return !(a == b);
		}
		#endregion
	}
}
