using System;
using System.Collections.Generic;
using Castle.ActiveRecord;
using SelviTia.Support;
using SelviTia.Support.Wpf;

namespace BelriZo.Business.Data
{
	/// <summary>
	/// Abstract base class for EmailSettings. Properties and methods of this class will be overridden in the EmailSettings class.
	/// </summary>
	public abstract class EmailSettingsBase : ModellerRecordBase, IEmailSettings, IModellerRecordBase
	{
		#region Constructors

		/// <summary>
		/// Provides a constructor for initializing EmailSettings
		/// </summary>
		public EmailSettingsBase()
		{
			// The list and its handlers are in place before the initializer runs, so anything it
			// invokes already finds them. The handlers set each item's EmailSettings; that
			// property is what writes EmailSettingsId, because the mapping below is Inverse.
			_emailDetails = new AutomaticObservableCollection<IEmailDetails>(new ObservableList<IEmailDetails>());
			_emailDetails.ItemAdded += EmailDetailsItemAdded;
			_emailDetails.ItemRemoved += EmailDetailsItemRemoved;
			PartialClassInitializer<EmailSettingsBase>.Initialize(this);
		}

		#endregion

		#region Properties and fields

		#region SavedToServer

		/// <summary>
		/// SavedToServer property's property name.
		/// </summary>
		public const string SavedToServerProperty = "SavedToServer";

		/// <summary>
		/// Private property. Use the <see cref="SavedToServer"/> property to access.
		/// </summary>
		private bool _savedToServer;

		/// <summary>
		/// Gets or sets whether the settings have been saved to the server.
		/// <para>Database column type: Boolean</para>
		/// </summary>
		[Property(ColumnType = "Boolean", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
		public virtual bool SavedToServer
		{
			get { return _savedToServer; }
			set
			{
				if (_savedToServer != value)
				{
					_savedToServer = value;
					this.NotifyPropertyChanged(SavedToServerProperty);
				}
			}
		}

		#endregion

		#region UpgradedRecently

		/// <summary>
		/// UpgradedRecently property's property name.
		/// </summary>
		public const string UpgradedRecentlyProperty = "UpgradedRecently";

		/// <summary>
		/// Private property. Use the <see cref="UpgradedRecently"/> property to access.
		/// </summary>
		private bool _upgradedRecently;

		/// <summary>
		/// Gets or sets whether the product has been upgraded recently.
		/// <para>Database column type: Boolean</para>
		/// </summary>
		[Property(ColumnType = "Boolean", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true, Default = "true")]
		public virtual bool UpgradedRecently
		{
			// Default sets the column default to true, but a newly constructed object still holds
			// false until it is set.
			get { return _upgradedRecently; }
			set
			{
				if (_upgradedRecently != value)
				{
					_upgradedRecently = value;
					this.NotifyPropertyChanged(UpgradedRecentlyProperty);
				}
			}
		}

		#endregion

		#region EmailDetails
		/// <summary>
		/// EmailDetails property's property name.
		/// </summary>
		public const string EmailDetailsProperty = "EmailDetails";

		/// <summary>
		/// Internal field for EmailDetails
		/// </summary>
		private AutomaticObservableCollection<IEmailDetails> _emailDetails;

		/// <summary>
		/// Internally used to set EmailDetails
		/// </summary>
		private IObservableList<IEmailDetails> EmailDetailsInternal
		{
			// Replaces only the inner list. The wrapper and the handlers attached in the
			// constructor stay the same.
			get { return _emailDetails.List; }
			set { _emailDetails.List = value; }
		}

		/// <summary>
		/// Gets EmailDetails.
		/// </summary>
		[HasMany(typeof(EmailDetails), Cascade = ManyRelationCascadeEnum.AllDeleteOrphan, ColumnKey = "EmailSettingsId", CustomAccess = "BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Inverse = true, Lazy = true, OptimisticLock = false, RelationType = RelationType.Bag, CollectionType = typeof(ObservableBagType<IEmailDetails>))]
		public virtual IObservableList<IEmailDetails> EmailDetails
		{
			// Inverse means NHibernate takes the foreign key from each EmailDetails, not from this
			// list. AllDeleteOrphan means an item removed from the list is deleted when the
			// session flushes, and deleting the settings deletes its details. Lazy means the items
			// load on first access, which needs an open session.
			get { return _emailDetails; }
		}
		/// <summary>
		/// Event handler for EmailDetails when it has an item added
		/// </summary>
		private void EmailDetailsItemAdded(IEmailDetails item)
		{
			// This is a no-op when the item already points here, which ends the round trip started
			// by SetEmailSettings.
			item.EmailSettings = (EmailSettings)this;
		}
		/// <summary>
		/// Event handler for EmailDetails when it has an item removed
		/// </summary>
		private void EmailDetailsItemRemoved(IEmailDetails item)
		{
			// Clearing the link leaves the item without settings, so the orphan cascade deletes
			// it.
			item.EmailSettings = null;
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

		public static bool operator ==(EmailSettingsBase a, EmailSettingsBase b)
		{
			return EntityHelper.EntityReferenceEquals(a, b);
		}
		public static bool operator !=(EmailSettingsBase a, EmailSettingsBase b)
		{
			return !(a == b);
		}
		#endregion
	}
}
