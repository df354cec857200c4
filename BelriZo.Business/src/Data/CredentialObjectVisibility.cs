/*
 * Persistent entity that links one credential object to a role and a user, and carries a
 * many-to-many list of access rows. The concrete CredentialObjectVisibility is the lazily loaded
 * ActiveRecord class, and the abstract base holds all state and logic. Each of the three reference
 * setters updates its field. Unless told otherwise, it then moves this record out of the old
 * target's CredentialObjectVisibilities collection and into the new one's. Only after that does it
 * raise a change notification. The casts to CredentialObjectVisibility assume every instance is of
 * that concrete class.
 */
using Castle.ActiveRecord;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using System;
using System.Collections.Generic;

namespace BelriZo.Business.Data
{
	[ActiveRecord(Lazy=true)]
	public class CredentialObjectVisibility
		: CredentialObjectVisibilityBase
	{
	}

	public abstract class CredentialObjectVisibilityBase
		: ModellerRecordBase, ICredentialObjectVisibility
	{
		
		private ICredentialObject _credentialObject;
		private IRole _role;
		private IUser _user;
		
		public CredentialObjectVisibilityBase() 
		: base()
		{
			PartialClassInitializer<CredentialObjectVisibilityBase>.Initialize(this);
		}		
		
		public const String CredentialObjectProperty = "CredentialObject";
		/// <summary>
		/// Field access means NHibernate reads and writes _credentialObject directly, so loading
		/// from the database bypasses SetCredentialObject and neither syncs collections nor raises
		/// notifications.
		/// </summary>
		[BelongsTo("CredentialObjectId", Access = PropertyAccess.FieldCamelcaseUnderscore, Type=typeof(CredentialObject))]
		public virtual ICredentialObject CredentialObject
		{ 
			get {
				return _credentialObject;
			}
			set {
				SetCredentialObject(value, SetOptions.Default);
			}
		}
		/// <summary>
		/// The != here compares interface references, so the base-class operators are not used.
		/// Assigning the same object returns without side effects.
		/// </summary>
		public virtual void SetCredentialObject(ICredentialObject value, SetOptions options)
		{
			if (_credentialObject != value)
			{
				var oldValue = _credentialObject;
				_credentialObject = value;
				// Only an explicit BooleanOrDefault.False skips the back-reference sync. Any other
				// Bidirectional value keeps both sides in step.
				if (!(options.Bidirectional == BooleanOrDefault.False))
				{
					// The Contains checks keep collections free of duplicates. Example: moving
					// from owner A to owner B removes this from A's list and adds it to B's, while
					// setting null only removes it from A.
					if (oldValue != null && oldValue.CredentialObjectVisibilities.Contains((CredentialObjectVisibility)this))
					{
						oldValue.CredentialObjectVisibilities.Remove((CredentialObjectVisibility)this);
					}
					if (value != null && !value.CredentialObjectVisibilities.Contains((CredentialObjectVisibility)this))
					{
						value.CredentialObjectVisibilities.Add((CredentialObjectVisibility)this);
					}
				}
				// Raised after the field and both collections are updated, so handlers see a
				// consistent state.
				NotifyPropertyChanged(CredentialObjectProperty);
			}
		}
		
		public const String RoleProperty = "Role";
		[BelongsTo("RoleId", Access = PropertyAccess.FieldCamelcaseUnderscore, Type=typeof(Role))]
		public virtual IRole Role
		{ 
			get {
				return _role;
			}
			set {
				SetRole(value, SetOptions.Default);
			}
		}
		/// <summary>
		/// Same pattern as SetCredentialObject, applied to the role's CredentialObjectVisibilities.
		/// Nothing here requires a role, a user or both to be set.
		/// </summary>
		public virtual void SetRole(IRole value, SetOptions options)
		{
			if (_role != value)
			{
				var oldValue = _role;
				_role = value;
				if (!(options.Bidirectional == BooleanOrDefault.False))
				{
					if (oldValue != null && oldValue.CredentialObjectVisibilities.Contains((CredentialObjectVisibility)this))
					{
						oldValue.CredentialObjectVisibilities.Remove((CredentialObjectVisibility)this);
					}
					if (value != null && !value.CredentialObjectVisibilities.Contains((CredentialObjectVisibility)this))
					{
						value.CredentialObjectVisibilities.Add((CredentialObjectVisibility)this);
					}
				}
				NotifyPropertyChanged(RoleProperty);
			}
		}
		
		public const String UserProperty = "User";
		[BelongsTo("UserId", Access = PropertyAccess.FieldCamelcaseUnderscore, Type=typeof(User))]
		public virtual IUser User
		{ 
			get {
				return _user;
			}
			set {
				SetUser(value, SetOptions.Default);
			}
		}
		/// <summary>
		/// Same pattern again, against the user's CredentialObjectVisibilities collection.
		/// </summary>
		public virtual void SetUser(IUser value, SetOptions options)
		{
			if (_user != value)
			{
				var oldValue = _user;
				_user = value;
				if (!(options.Bidirectional == BooleanOrDefault.False))
				{
					if (oldValue != null && oldValue.CredentialObjectVisibilities.Contains((CredentialObjectVisibility)this))
					{
						oldValue.CredentialObjectVisibilities.Remove((CredentialObjectVisibility)this);
					}
					if (value != null && !value.CredentialObjectVisibilities.Contains((CredentialObjectVisibility)this))
					{
						value.CredentialObjectVisibilities.Add((CredentialObjectVisibility)this);
					}
				}
				NotifyPropertyChanged(UserProperty);
			}
		}
		
		/// <summary>
		/// Starts as an empty list so an unsaved record never returns null. On load, field access
		/// lets NHibernate replace it with its own id-bag collection. The IdBag gives each join row
		/// its own Guid id, so duplicates are allowed. OptimisticLock=false means editing this list
		/// does not bump the owner's version.
		/// </summary>
		private IObservableList<IAccessRow> _accessRows = new ObservableList<IAccessRow>();
		public const String AccessRowsProperty = "AccessRows";
		[HasAndBelongsToMany(
			typeof(AccessRow),
			Access = PropertyAccess.FieldCamelcaseUnderscore,
			Table = "CredentialObjectVisibilityAccessRow",
			ColumnKey = "CredentialObjectVisibilityId",
			ColumnRef = "AccessRowId",
			RelationType = RelationType.IdBag,
			Lazy = true,
			OptimisticLock = false,
			CollectionType = typeof(ObservableIdentifierBagType<IAccessRow>)
		)]
		[CollectionID(
			CollectionIDType.GuidComb,
			"Id",
			"Guid"
		)]
		public virtual IObservableList<IAccessRow> AccessRows
		{ 
			get {
				return _accessRows;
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
		
		/// <summary>
		/// These operators apply only when both operands are typed as this base class, and they
		/// route through the same helper as Equals so the two forms agree.
		/// </summary>
		public static bool operator ==(CredentialObjectVisibilityBase a, CredentialObjectVisibilityBase b)
		{
			return EntityHelper.EntityReferenceEquals(a, b);
		}
		
		public static bool operator !=(CredentialObjectVisibilityBase a, CredentialObjectVisibilityBase b)
		{
			return !(a == b);
		}
	}
}
