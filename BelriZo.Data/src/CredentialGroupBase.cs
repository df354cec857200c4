using Pleasant;
using Pleasant.Extensions;
using Pleasant.Users;

using System;
using System.Collections.Generic;
using System.Linq;
using Castle.ActiveRecord;

using SelviTia.Support;
using SelviTia.Support.Wpf;

namespace BelriZo.Data
{
	/// <summary>
	/// Defines an abstract base class for CredentialGroup records.
	/// </summary>
	public abstract class CredentialGroupBase : AssignedIdRecordBase, ICredentialGroup
	{
		/// <summary>
		/// The "Deleted" property name.
		/// </summary>
		public const string DeletedProperty = "Deleted";

		/// <summary>
		/// The "Name" property name.
		/// </summary>
		public const string NameProperty = "Name";

		/// <summary>
		/// The "Credentials" property name.
		/// </summary>
		public const string CredentialsProperty = "Credentials";

		/// <summary>
		/// The "Children" property name.
		/// </summary>
		public const string ChildrenProperty = "Children";

		/// <summary>
		/// The "Parent" property name.
		/// </summary>
		public const string ParentProperty = "Parent";

		/// <summary>
		/// The "Users" property name.
		/// </summary>
		public const string UsersProperty = "Users";

		/// <summary>
		/// The "Roles" property name.
		/// </summary>
		public const string RolesProperty = "Roles";

		#region Member Fields

		private bool _deleted;
		private string _name;
		private AutomaticObservableCollection<ICredential> _credentials;
		private AutomaticObservableCollection<ICredentialGroup> _children;
		private ICredentialGroup _parent;
		private AutomaticObservableCollection<IUser> _users;
		private AutomaticObservableCollection<IRole> _roles;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="CredentialGroupBase"/> class.
		/// </summary>
		public CredentialGroupBase()
		{
			// Each collection wrapper gets its add and remove handlers before anything else runs.
			// That way the first change to any collection already keeps the other side of the
			// association in step.
			_credentials = new AutomaticObservableCollection<ICredential>(
				new ObservableList<ICredential>());
			_credentials.ItemAdded +=
				new Action<ICredential>(CredentialsItemAdded);
			_credentials.ItemRemoved +=
				new Action<ICredential>(CredentialsItemRemoved);

			_children = new AutomaticObservableCollection<ICredentialGroup>(
				new ObservableList<ICredentialGroup>());
			_children.ItemAdded +=
				new Action<ICredentialGroup>(ChildrenItemAdded);
			_children.ItemRemoved +=
				new Action<ICredentialGroup>(ChildrenItemRemoved);

			_users = new AutomaticObservableCollection<IUser>(
				new ObservableList<IUser>());
			_users.ItemAdded += new Action<IUser>(UsersItemAdded);
			_users.ItemRemoved += new Action<IUser>(UsersItemRemoved);

			_roles = new AutomaticObservableCollection<IRole>(
				new ObservableList<IRole>());
			_roles.ItemAdded += new Action<IRole>(RolesItemAdded);
			_roles.ItemRemoved += new Action<IRole>(RolesItemRemoved);

			// This runs last, after the collections are wired, so initializers such as
			// CredentialGroupBaseInitializer see a fully built object.
			PartialClassInitializer.Initialize(typeof(CredentialGroupBase), this);
		}

		#region Public Properties

		/// <summary>
		/// Gets/sets the Deleted property value.
		/// </summary>
		[Property(ColumnType = "Boolean",
			Access = PropertyAccess.FieldLowercaseUnderscore, NotNull = true, Default = "false")]
		public virtual bool Deleted
		{
			get
			{
				return _deleted;
			}
			set
			{
				// String == compares text, so assigning equal text raises no change notification.
				if(_deleted != value)
				{
					_deleted = value;
					NotifyPropertyChanged(DeletedProperty);
				}
			}
		}

		/// <summary>
		/// Gets/sets the Name property value.
		/// </summary>
		[Property(ColumnType = "String",
			Access = PropertyAccess.FieldLowercaseUnderscore, NotNull = true)]
		public virtual string Name
		{
			get
			{
				return _name;
			}
			set
			{
				if(_name != value)
				{
					_name = value;
					NotifyPropertyChanged(NameProperty);
				}
			}
		}

		/// <summary>
		/// Only the list inside the wrapper is swapped here. The wrapper returned by Credentials,
		/// and its handlers, stay the same object.
		/// </summary>
		private IObservableList<ICredential> CredentialsInternal
		{
			get
			{
				return _credentials.List;
			}
			set
			{
				_credentials.List = value;
			}
		}

		/// <summary>
		/// Gets the Credentials property value.
		/// </summary>
		[HasMany(typeof(Credential),
			ColumnKey = "CredentialGroupId",
			CustomAccess = "BelriZo.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Data",
			Inverse = true, Lazy = true,
			RelationType = RelationType.Bag,
			CollectionType = typeof(ObservableBagType<ICredential>))]
		public virtual IObservableList<ICredential> Credentials
		{
			get
			{
				return _credentials;
			}
		}

		private IObservableList<ICredentialGroup> ChildrenInternal
		{
			get
			{
				return _children.List;
			}
			set
			{
				_children.List = value;
			}
		}

		/// <summary>
		/// Gets the Children property value.
		/// </summary>
		[HasMany(typeof(CredentialGroup),
			ColumnKey = "ParentId",
			CustomAccess = "BelriZo.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Data",
			Inverse = true, Lazy = true,
			RelationType = RelationType.Bag,
			CollectionType = typeof(ObservableBagType<ICredentialGroup>))]
		public virtual IObservableList<ICredentialGroup> Children
		{
			get
			{
				return _children;
			}
		}

		/// <summary>
		/// Gets/sets the Parent property value.
		/// </summary>
		[BelongsTo("ParentId", Access = PropertyAccess.FieldLowercaseUnderscore,
			Type = typeof(CredentialGroup))]
		public virtual ICredentialGroup Parent
		{
			get
			{
				return _parent;
			}
			// The cast to CredentialGroup throws unless the instance is a CredentialGroup, which
			// holds for every cast to it in this class. The Children handlers set Parent back, so
			// the Contains guards stop the two sides from adding or removing each other again.
			set
			{
				if(_parent != value)
				{
					ICredentialGroup oldValue = _parent;
					// _parent is assigned before the collections are touched. A call back into
					// this setter with the same value then stops at the equality check.
					_parent = value;
					if((oldValue != null) &&
						oldValue.Children.Contains((CredentialGroup) this))
					{
						oldValue.Children.Remove((CredentialGroup) this);
					}
					if((value != null) &&
						!value.Children.Contains((CredentialGroup) this))
					{
						value.Children.Add((CredentialGroup) this);
					}
					NotifyPropertyChanged(ParentProperty);
				}
			}
		}

		private IObservableList<IUser> UsersInternal
		{
			get
			{
				return _users.List;
			}
			set
			{
				_users.List = value;
			}
		}

		/// <summary>
		/// Gets the Users property value.
		/// </summary>
		[HasAndBelongsToMany(typeof(User),
			CustomAccess = "BelriZo.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Data",
			ColumnRef = "UserId", ColumnKey = "CredentialGroupId",
			Inverse = true, Lazy = true,
			RelationType = RelationType.IdBag,
			CollectionType = typeof(ObservableIdentifierBagType<IUser>),
			Table = "CredentialGroupUser"),
			CollectionID(CollectionIDType.GuidComb, "Id", "Guid")]
		public virtual IObservableList<IUser> Users
		{
			get
			{
				return _users;
			}
		}

		private IObservableList<IRole> RolesInternal
		{
			get
			{
				return _roles.List;
			}
			set
			{
				_roles.List = value;
			}
		}

		/// <summary>
		/// Gets the Roles property value.
		/// </summary>
		[HasAndBelongsToMany(typeof(Role),
			CustomAccess = "BelriZo.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Data",
			ColumnRef = "RoleId", ColumnKey = "CredentialGroupId",
			Inverse = true, Lazy = true,
			RelationType = RelationType.IdBag,
			CollectionType = typeof(ObservableIdentifierBagType<IRole>),
			Table = "RoleCredentialGroup"),
			CollectionID(CollectionIDType.GuidComb, "Id", "Guid")]
		public virtual IObservableList<IRole> Roles
		{
			get
			{
				return _roles;
			}
		}

		#endregion

		#region Member Events

		/// <summary>
		/// Credentials is mapped inverse on CredentialGroupId, so the credential's own
		/// CredentialGroup decides which row points here. Setting it is what makes the change
		/// persist.
		/// </summary>
		private void CredentialsItemAdded(ICredential item)
		{
			item.CredentialGroup = (CredentialGroup) this;
		}

		private void CredentialsItemRemoved(ICredential item)
		{
			item.CredentialGroup = null;
		}

		/// <summary>
		/// Children is also inverse: the child's Parent decides the saved ParentId.
		/// </summary>
		private void ChildrenItemAdded(ICredentialGroup item)
		{
			item.Parent = (CredentialGroup) this;
		}

		private void ChildrenItemRemoved(ICredentialGroup item)
		{
			item.Parent = null;
		}

		/// <summary>
		/// Users is mapped inverse, so the CredentialGroupUser rows are written from the user's
		/// side. The check stops the handlers calling each other again once both sides hold the
		/// link.
		/// </summary>
		private void UsersItemAdded(IUser item)
		{
			if(!item.CredentialGroups.Contains((CredentialGroup) this))
			{
				item.CredentialGroups.Add((CredentialGroup) this);
			}
		}

		private void UsersItemRemoved(IUser item)
		{
			if(item.CredentialGroups.Contains((CredentialGroup) this))
			{
				item.CredentialGroups.Remove((CredentialGroup) this);
			}
		}

		/// <summary>
		/// Same as for users: RoleCredentialGroup rows are written from the role's side.
		/// </summary>
		private void RolesItemAdded(IRole item)
		{
			if(!item.CredentialGroups.Contains((CredentialGroup) this))
			{
				item.CredentialGroups.Add((CredentialGroup) this);
			}
		}

		private void RolesItemRemoved(IRole item)
		{
			if(item.CredentialGroups.Contains((CredentialGroup) this))
			{
				item.CredentialGroups.Remove((CredentialGroup) this);
			}
		}

		#endregion

		/// <summary>
		/// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
		/// </summary>
		public override bool Equals(object obj)
		{
			// Equals, == and != all go through the same helper, so they always agree.
			return EntityHelper.EntityReferenceEquals(this, obj);
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Defines the operator == for the <see cref="T:CredentialGroupBase"/> type.
		/// </summary>
		public static bool operator==(CredentialGroupBase a,
			CredentialGroupBase b)
		{
			return EntityHelper.EntityReferenceEquals(a, b);
		}

		/// <summary>
		/// Defines the operator != for the <see cref="T:CredentialGroupBase"/> type.
		/// </summary>
		public static bool operator!=(CredentialGroupBase a,
			CredentialGroupBase b)
		{
			return !(a == b);
		}

		/// <summary>
		/// The initializer for the "CredentialGroup" class.
		/// </summary>
		[PartialClassInitializer]
		public virtual void CredentialGroupBaseInitializer()
		{
			// This matches the column default of false.
			Deleted = false;
		}

		/// <summary>
		/// Grants the specified user access to this credential group.
		/// </summary>
		public virtual void GrantUserAccess(IUser user)
		{
			// Revoking first clears direct grants on this group and every descendant. The user
			// then holds a single direct entry here. For example, with direct grants on A, A/B and
			// A/B/C, granting on A leaves only A. A/B/C is still reachable because UserHasAccess
			// walks up Parent.
			RecursivelyRevokeAccess(user);
			Users.Add(user);
		}

		/// <summary>
		/// Recursively revokes the access of the specified user from this
		/// credential group and all child credential groups.
		/// </summary>
		public virtual void RecursivelyRevokeAccess(IUser user)
		{
			// This visits the whole subtree and loads each lazy Children level. A cycle in Parent
			// links would recurse without end.
			Users.Remove(user);
			Children.ForEach((g) => { g.RecursivelyRevokeAccess(user); });
		}
		
		/// <summary>
		/// Returns a value indicating whether the specified user has access to
		/// this credential group.
		/// </summary>
		public virtual bool UserHasAccess(IUser user)
		{
			// The checks run cheapest-first and stop at the first match: administrators, then a
			// direct grant, then any shared role, then the same test on each ancestor. Access
			// flows only downward, so a grant on a child never opens its parent. A null user
			// throws.
			return user.HasPermission(Permissions.AdministerUsers) ||
				Users.Contains(user) ||
				user.Roles.Any((r) => Roles.Contains(r)) ||
				((Parent != null) && Parent.UserHasAccess(user));
		}

		/// <summary>
		/// Gets a value indicating whether this instance is root.
		/// </summary>
		public virtual bool IsRoot
		{
			get
			{
				return Parent == null;
			}
		}
	}
}
