/*
 * ActiveRecord entity holding an archive-enabled flag and a credential group used as the archive
 * folder. Each setter stores a value only when it differs, then raises a change notification with
 * the matching property-name constant, so setting the current value again raises nothing. Equality
 * and == go through EntityHelper.EntityReferenceEquals.
 */
using System;
using SelviTia.Support;

namespace BelriZo.Business.Data
{
	public abstract class ArchiveSettingsBase : ModellerRecordBase, IArchiveSettings
	{
		private bool _archiveEnabled;
		public const string ArchiveEnabledProperty = "ArchiveEnabled";
		private ICredentialGroup _archiveFolder;
		public const string ArchiveFolderProperty = "ArchiveFolder";
		
		public ArchiveSettingsBase()
		{
			PartialClassInitializer<ArchiveSettingsBase>.Initialize(this);
		}

		/// <summary>
		/// Field access means the mapper reads and writes _archiveEnabled directly, so loading from
		/// the database raises no notification. The column is non-null with a default of false.
		/// </summary>
		[Castle.ActiveRecord.PropertyAttribute(ColumnType="Boolean", Access=Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore, NotNull = true, Default="false")]
		public virtual bool ArchiveEnabled
		{
			get
			{
				return _archiveEnabled;
			}
			set
			{
				if (_archiveEnabled != value)
				{
					_archiveEnabled = value;
					NotifyPropertyChanged(ArchiveEnabledProperty);
				}
			}
		}

		/// <summary>
		/// Stored as the ArchiveFolderId foreign key and loaded as a CredentialGroup through the
		/// _archiveFolder field.
		/// </summary>
		[Castle.ActiveRecord.BelongsToAttribute("ArchiveFolderId", Type=typeof(CredentialGroup), Access=Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual ICredentialGroup ArchiveFolder
		{
			get
			{
				return _archiveFolder;
			}
			set
			{
				if (_archiveFolder != value)
				{
					_archiveFolder = value;
					NotifyPropertyChanged(ArchiveFolderProperty);
				}
			}
		}

		/// <summary>
		/// Applies the same change check and notification as the ArchiveFolder setter.
		/// </summary>
		public virtual void SetArchiveFolder(ICredentialGroup value, SelviTia.Support.SetOptions options)
		{
			if (_archiveFolder != value)
			{
				_archiveFolder = value;
				NotifyPropertyChanged(ArchiveFolderProperty);
			}
		}

		public override bool Equals(object obj)
		{
			return EntityHelper.EntityReferenceEquals(this, obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static bool operator ==(ArchiveSettingsBase a, ArchiveSettingsBase b)
		{
			return EntityHelper.EntityReferenceEquals(a, b);
		}

		public static bool operator !=(ArchiveSettingsBase a, ArchiveSettingsBase b)
		{
			return !(a == b);
		}
	}
}
