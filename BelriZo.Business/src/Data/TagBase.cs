/*
 * Models a named tag and its many-to-many link to credential objects, stored in the
 * TagCredentialObject table. The constructor wraps an observable list and hooks its add and remove
 * events. Those handlers add or remove this tag on each credential object's own Tags list, so both
 * sides stay consistent in memory. The link is mapped with Inverse set, so NHibernate writes link
 * rows from the credential object side, which is why that side must be kept in step.
 */
namespace BelriZo.Business.Data {
	using System;
	using System.Linq;
	using Castle.ActiveRecord;
	using Pleasant;
	using MelveTec;
	using BeltaTor;
	using BeltaTor.Model;
	using Pleasant.Processing;
	using Pleasant.Templating;
	using Pleasant.VirtualFileSystem;
	using Pleasant.Watchers;
	using SelviTia.Support;
	using SelviTia.Support.Wpf;

	public abstract class TagBase : ModellerRecordBase, ITag {
		#region Class Data

		public const string NameProperty = "Name";
		public const string CredentialObjectsProperty = "CredentialObjects";

		#endregion // Class Data
		#region Instance Data

		private string _name;

		#endregion // Instance Data
		#region Constructors

		public TagBase() {
			// The handlers are attached before the initializer runs, so any change made from then
			// on, including inside the initializer, is mirrored.
			_credentialObjects = new AutomaticObservableCollection<ICredentialObject>(new ObservableList<ICredentialObject>());
			_credentialObjects.ItemAdded += CredentialObjectsItemAdded;
			_credentialObjects.ItemRemoved += CredentialObjectsItemRemoved;
			PartialClassInitializer<TagBase>.Initialize(this);
		}

		#endregion // Constructors
		#region Persistent Properties

		/// <summary>
		/// Gets or sets the name
		/// </summary>
		[PropertyAttribute(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
		public virtual string Name {
			get { return _name; }
			set {
				if (_name == value) return;
				_name = value;
				NotifyPropertyChanged(NameProperty);
			}
		}
		
		#endregion // Persistent Properties
		#region Associations

		#region CredentialObjects

		private AutomaticObservableCollection<ICredentialObject> _credentialObjects;
		private IObservableList<ICredentialObject> CredentialObjectsInternal {
			// Setting this swaps only the inner list; the wrapper and its event subscriptions stay
			// the same object.
			get { return _credentialObjects.List; }
			set { _credentialObjects.List = value; }
		}
		
		/// <summary>
		/// All credential objects which are tagged with this tag
		/// </summary>
		[HasAndBelongsToMany(typeof(CredentialObject), CustomAccess = "BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", ColumnRef = "CredentialObjectId", ColumnKey = "TagId", Inverse = true, Lazy = true, OptimisticLock = false, RelationType = RelationType.IdBag, CollectionType = typeof(ObservableIdentifierBagType<ICredentialObject>), Table = "TagCredentialObject")]
		[CollectionID(CollectionIDType.GuidComb, "Id", "Guid")]
		public virtual IObservableList<ICredentialObject> CredentialObjects {
			get { return _credentialObjects; }
		}

		private void CredentialObjectsItemAdded(ICredentialObject item) {
			// The cast needs the runtime object to be a Tag. The Contains check turns a repeat
			// call for the same item into a no-op, so the item's Tags never gets this tag twice.
			if (!item.Tags.Contains((Tag) this)) {
				item.Tags.Add((Tag) this);
			}
		}

		private void CredentialObjectsItemRemoved(ICredentialObject item) {
			// Removal mirrors addition: the tag is removed from the item only when it is actually
			// present.
			if (item.Tags.Contains((Tag) this)) {
				item.Tags.Remove((Tag) this);
			}
		}

		#endregion // CredentialObjects

		#endregion // Associations
		#region Object Overrides

		public override bool Equals(object obj) {
			return EntityHelper.EntityReferenceEquals(this, obj);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public static bool operator ==(TagBase a, TagBase b) {
			return EntityHelper.EntityReferenceEquals(a, b);
		}

		public static bool operator !=(TagBase a, TagBase b) {
			return !(a == b);
		}

		#endregion // Object Overrides
		#region ITag

		#endregion // ITag
	} // class
} // namespace
