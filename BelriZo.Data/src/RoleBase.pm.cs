/*
 * Defines the persisted role entity, mapped with Castle ActiveRecord, that links a role to
 * assigned permissions, credentials, credential groups, parent and child roles, and users. Each
 * relationship is held in an AutomaticObservableCollection. Its ItemAdded and ItemRemoved handlers
 * update the other side of the link, so changing one end keeps both ends in step. The
 * Pleasant.Users.IRole members expose the same collections through casting wrappers, which are
 * built on first use and then reused. Permissions is a view derived from AssignedPermissions by
 * looking up each identifier in PermissionSetupScope, and later edits to that view are written
 * back as new or removed assigned-permission entities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.ActiveRecord;
using Pleasant;
using Pleasant.Users;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using System.Collections.Specialized;
using Pleasant.Extensions;

namespace BelriZo.Data
{
	public abstract class RoleBase : ModellerRecordBase, IRole
	{
		public const string NameProperty = "Name";
		public const string AssignedPermissionsProperty = "AssignedPermissions";
		public const string CredentialsProperty = "Credentials";
		public const string CredentialGroupsProperty = "CredentialGroups";
		public const string ParentRolesProperty = "ParentRoles";
		public const string ChildRolesProperty = "ChildRoles";
		public const string UsersProperty = "Users";
		
		private string _name;
		/// <summary>
		/// Each collection field wraps a replaceable inner list, and the change handlers are
		/// attached to the wrapper rather than to the list.
		/// </summary>
		private AutomaticObservableCollection<IAssignedPermission> _assignedPermissions;
		private AutomaticObservableCollection<ICredential> _credentials;
		private AutomaticObservableCollection<ICredentialGroup> _credentialGroups;
		private AutomaticObservableCollection<IRole> _parentRoles;
		private AutomaticObservableCollection<IRole> _childRoles;
		private AutomaticObservableCollection<IUser> _users;
		
		public RoleBase()
		{
			// Every collection starts empty and is hooked up before PartialClassInitializer runs
			// on the last line, so any code it triggers already sees working collections and
			// handlers.
			_assignedPermissions = new AutomaticObservableCollection<IAssignedPermission>(new ObservableList<IAssignedPermission>());
			_assignedPermissions.ItemAdded += AssignedPermissionsItemAdded;
			_assignedPermissions.ItemRemoved += AssignedPermissionsItemRemoved;
			_credentials = new AutomaticObservableCollection<ICredential>(new ObservableList<ICredential>());
			_credentials.ItemAdded += CredentialsItemAdded;
			_credentials.ItemRemoved += CredentialsItemRemoved;
			_credentialGroups = new AutomaticObservableCollection<ICredentialGroup>(new ObservableList<ICredentialGroup>());
			_credentialGroups.ItemAdded += CredentialGroupsItemAdded;
			_credentialGroups.ItemRemoved += CredentialGroupsItemRemoved;
			_parentRoles = new AutomaticObservableCollection<IRole>(new ObservableList<IRole>());
			_parentRoles.ItemAdded += ParentRolesItemAdded;
			_parentRoles.ItemRemoved += ParentRolesItemRemoved;
			_childRoles = new AutomaticObservableCollection<IRole>(new ObservableList<IRole>());
			_childRoles.ItemAdded += ChildRolesItemAdded;
			_childRoles.ItemRemoved += ChildRolesItemRemoved;
			_users = new AutomaticObservableCollection<IUser>(new ObservableList<IUser>());
			_users.ItemAdded += UsersItemAdded;
			_users.ItemRemoved += UsersItemRemoved;
			PartialClassInitializer.Initialize(typeof (RoleBase), this);
		}
		
		[PropertyAttribute(ColumnType = "String", Access = PropertyAccess.FieldLowercaseUnderscore)]
		public virtual string Name
		{
			get
			{
				return _name;
			}
			set
			{
				// Raises NameProperty only on a real change: setting the same string, or null over
				// null, raises no notification.
				if(_name != value)
				{
					_name = value;
					NotifyPropertyChanged(NameProperty);
				}
			}
		}

		/// <summary>
		/// Gets or replaces only the inner list of the wrapper, so a list swapped in here keeps the
		/// handlers already attached to the wrapper.
		/// </summary>
		private IObservableList<IAssignedPermission> AssignedPermissionsInternal
		{
			get
			{
				return _assignedPermissions.List;
			}
			set
			{
				_assignedPermissions.List = value;
			}
		}

		/// <summary>
		/// Inverse = true puts the RoleId column under the AssignedPermission side, which is why
		/// adding an item sets item.Role. AllDeleteOrphan deletes a removed permission's row
		/// instead of leaving it orphaned.
		/// </summary>
		[HasMany(typeof(AssignedPermission), Cascade = ManyRelationCascadeEnum.AllDeleteOrphan, CollectionType = typeof(ObservableBagType<IAssignedPermission>), ColumnKey = "RoleId", CustomAccess = "BelriZo.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Data", Inverse = true, Lazy = true, RelationType = RelationType.Bag)]
		public virtual IObservableList<IAssignedPermission> AssignedPermissions
		{
			get
			{
				return _assignedPermissions;
			}
		}

		/// <summary>
		/// Builds the casting wrapper on the first read and returns that same instance afterwards.
		/// It wraps the public property, so adds made through the interface still run the role's
		/// handlers.
		/// </summary>
		IObservableList<Pleasant.Users.IAssignedPermission> Pleasant.Users.IRole.AssignedPermissions
		{
			get
			{
				if (_pleasantUsersAssignedPermissions == null)
				{
					_pleasantUsersAssignedPermissions = new CastingObservableListWrapper<Pleasant.Users.IAssignedPermission, IAssignedPermission>(this.AssignedPermissions);
				}
				return _pleasantUsersAssignedPermissions;
			}
		}
		private CastingObservableListWrapper<Pleasant.Users.IAssignedPermission, IAssignedPermission> _pleasantUsersAssignedPermissions;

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
		/// Not inverse, so this side writes the RoleCredential link rows, and each row gets its own
		/// GuidComb Id as an IdBag entry.
		/// </summary>
		[HasAndBelongsToMany(typeof(Credential), CollectionType = typeof(ObservableIdentifierBagType<ICredential>), ColumnKey = "RoleId", ColumnRef = "CredentialId", CustomAccess = "BelriZo.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Data", Lazy = true, RelationType = RelationType.IdBag, Table = "RoleCredential")]
		[CollectionID(CollectionIDType.GuidComb, "Id", "Guid")]
		public virtual IObservableList<ICredential> Credentials
		{
			get
			{
				return _credentials;
			}
		}

		private IObservableList<ICredentialGroup> CredentialGroupsInternal
		{
			get
			{
				return _credentialGroups.List;
			}
			set
			{
				_credentialGroups.List = value;
			}
		}

		[CollectionID(CollectionIDType.GuidComb, "Id", "Guid")]
		[HasAndBelongsToMany(typeof(CredentialGroup), CollectionType = typeof(ObservableIdentifierBagType<ICredentialGroup>), ColumnKey = "RoleId", ColumnRef = "CredentialGroupId", CustomAccess = "BelriZo.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Data", Lazy = true, RelationType = RelationType.IdBag, Table = "RoleCredentialGroup")]
		public virtual IObservableList<ICredentialGroup> CredentialGroups
		{
			get
			{
				return _credentialGroups;
			}
		}

		private IObservableList<IRole> ParentRolesInternal
		{
			get
			{
				return _parentRoles.List;
			}
			set
			{
				_parentRoles.List = value;
			}
		}

		/// <summary>
		/// Inverse on the RoleRole table: links are written only from the parent's ChildRoles
		/// mapping below, so a ParentRoles change is stored once its mirror appears in the parent's
		/// ChildRoles.
		/// </summary>
		[CollectionID(CollectionIDType.GuidComb, "Id", "Guid")]
		[HasAndBelongsToMany(typeof(Role), CollectionType = typeof(ObservableIdentifierBagType<IRole>), ColumnKey = "ChildRoleId", ColumnRef = "ParentRoleId", CustomAccess = "BelriZo.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Data", Inverse = true, Lazy = true, RelationType = RelationType.IdBag, Table = "RoleRole")]
		public virtual IObservableList<IRole> ParentRoles
		{
			get
			{
				return _parentRoles;
			}
		}

		IObservableList<Pleasant.Users.IRole> Pleasant.Users.IRole.ParentRoles
		{
			get
			{
				if (_pleasantUsersParentRoles == null)
				{
					_pleasantUsersParentRoles = new CastingObservableListWrapper<Pleasant.Users.IRole, IRole>(this.ParentRoles);
				}
				return _pleasantUsersParentRoles;
			}
		}
		private CastingObservableListWrapper<Pleasant.Users.IRole, IRole> _pleasantUsersParentRoles;

		private IObservableList<IRole> ChildRolesInternal
		{
			get
			{
				return _childRoles.List;
			}
			set
			{
				_childRoles.List = value;
			}
		}

		/// <summary>
		/// The owning side of RoleRole, with this role stored as ParentRoleId and each child stored
		/// as ChildRoleId.
		/// </summary>
		[CollectionID(CollectionIDType.GuidComb, "Id", "Guid")]
		[HasAndBelongsToMany(typeof(Role), CollectionType = typeof(ObservableIdentifierBagType<IRole>), ColumnKey = "ParentRoleId", ColumnRef = "ChildRoleId", CustomAccess = "BelriZo.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Data", Lazy = true, RelationType = RelationType.IdBag, Table = "RoleRole")]
		public virtual IObservableList<IRole> ChildRoles
		{
			get
			{
				return _childRoles;
			}
		}

		IObservableList<Pleasant.Users.IRole> Pleasant.Users.IRole.ChildRoles
		{
			get
			{
				if (_pleasantUsersChildRoles == null)
				{
					_pleasantUsersChildRoles = new CastingObservableListWrapper<Pleasant.Users.IRole, IRole>(this.ChildRoles);
				}
				return _pleasantUsersChildRoles;
			}
		}
		private CastingObservableListWrapper<Pleasant.Users.IRole, IRole> _pleasantUsersChildRoles;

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
		/// Inverse, and OptimisticLock = false, so adding or removing users does not raise this
		/// role's version for optimistic locking.
		/// </summary>
		[CollectionID(CollectionIDType.GuidComb, "Id", "Guid")]
		[HasAndBelongsToMany(typeof(User), CollectionType = typeof(ObservableIdentifierBagType<IUser>), ColumnKey = "RoleId", ColumnRef = "UserId", CustomAccess = "BelriZo.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Data", Inverse = true, Lazy = true, OptimisticLock = false, RelationType = RelationType.IdBag, Table = "UserRole")]
		public virtual IObservableList<IUser> Users
		{
			get
			{
				return _users;
			}
		}

		IObservableList<Pleasant.Users.IUser> Pleasant.Users.IRole.Users
		{
			get
			{
				if (_pleasantUsersUsers == null)
				{
					_pleasantUsersUsers = new CastingObservableListWrapper<Pleasant.Users.IUser, IUser>(this.Users);
				}
				return _pleasantUsersUsers;
			}
		}
		private CastingObservableListWrapper<Pleasant.Users.IUser, IUser> _pleasantUsersUsers;

		/// <summary>
		/// Casts to Role, so this handler assumes the concrete instance is a Role; any other
		/// RoleBase subclass would throw InvalidCastException here.
		/// </summary>
		private void AssignedPermissionsItemAdded(IAssignedPermission item)
		{
			item.Role = (Role)this;
		}

		private void AssignedPermissionsItemRemoved(IAssignedPermission item)
		{
			item.Role = null;
		}

		/// <summary>
		/// The Contains guard makes this a no-op when the credential already lists the role, which
		/// ends the back-and-forth when the credential reacts to the add the same way.
		/// </summary>
		private void CredentialsItemAdded(ICredential item)
		{
			if(!item.Roles.Contains(this))
			{
				item.Roles.Add(this);
			}
		}

		private void CredentialsItemRemoved(ICredential item)
		{
			if(item.Roles.Contains(this))
			{
				item.Roles.Remove(this);
			}
		}

		private void CredentialGroupsItemAdded(ICredentialGroup item)
		{
			if(!item.Roles.Contains(this))
			{
				item.Roles.Add(this);
			}
		}

		/// <summary>
		/// Mirror of the add handler: drops the role from the group only if the group still lists
		/// it, so a repeated removal does nothing.
		/// </summary>
		private void CredentialGroupsItemRemoved(ICredentialGroup item)
		{
			if(item.Roles.Contains(this))
			{
				item.Roles.Remove(this);
			}
		}

		/// <summary>
		/// Parent and child links are kept symmetric: when B is added to A's ParentRoles, A is
		/// added to B's ChildRoles, and the ChildRoles handlers below do the reverse.
		/// </summary>
		private void ParentRolesItemAdded(IRole item)
		{
			if(!item.ChildRoles.Contains(this))
			{
				item.ChildRoles.Add(this);
			}
		}

		private void ParentRolesItemRemoved(IRole item)
		{
			if(item.ChildRoles.Contains(this))
			{
				item.ChildRoles.Remove(this);
			}
		}

		private void ChildRolesItemAdded(IRole item)
		{
			if(!item.ParentRoles.Contains(this))
			{
				item.ParentRoles.Add(this);
			}
		}

		private void ChildRolesItemRemoved(IRole item)
		{
			if(item.ParentRoles.Contains(this))
			{
				item.ParentRoles.Remove(this);
			}
		}

		/// <summary>
		/// A role's Users list pairs with each user's DirectRoles.
		/// </summary>
		private void UsersItemAdded(IUser item)
		{
			if(!item.DirectRoles.Contains(this))
			{
				item.DirectRoles.Add(this);
			}
		}

		private void UsersItemRemoved(IUser item)
		{
			if(item.DirectRoles.Contains(this))
			{
				item.DirectRoles.Remove(this);
			}
		}

		/// <summary>
		/// Equality is decided by EntityHelper, while the hash code comes from ModellerRecordBase.
		/// </summary>
		public override bool Equals(object obj)
		{
			return EntityHelper.EntityReferenceEquals(this, obj);
		}
		
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
			
		/// <summary>
		/// These operators bind by static type, so == between variables typed as IRole uses plain
		/// reference equality rather than EntityHelper.
		/// </summary>
		public static bool operator ==(RoleBase a, RoleBase b)
		{
			return EntityHelper.EntityReferenceEquals(a, b);
		}

		public static bool operator !=(RoleBase a, RoleBase b)
		{
			return !(a == b);
		}
		
		#region Pleasant.Users.IRole Members
		/// <summary>
		/// Built once on first read, then cached and never rebuilt. The loop walks a ToList
		/// snapshot because it may remove from AssignedPermissions as it goes. Any assignment whose
		/// identifier is unknown or repeated is removed, and with AllDeleteOrphan its row is
		/// removed too. For example, identifiers a, a, x with x not in the dictionary give
		/// Permissions [a], and the second a and the x are removed. The change handler is attached
		/// only after the loop, so filling the list does not create new assigned permissions.
		/// </summary>
		public virtual IObservableList<IPermission> Permissions
		{
			get 
			{ 
				if (_Permissions == null)
				{
					_Permissions = new ObservableList<IPermission>();
					var availablePermissions = PermissionSetupScope.AvailablePermissionsDictionary;
					foreach(IAssignedPermission ap in this.AssignedPermissions.ToList())
					{
						if(availablePermissions.ContainsKey(ap.Identifier) && !_Permissions.Contains(availablePermissions[ap.Identifier]))
						{
							_Permissions.Add(availablePermissions[ap.Identifier]);
						}
						else
						{
							this.AssignedPermissions.Remove(ap);
						}
					}
					_Permissions.CollectionChanged += Permissions_CollectionChanged;
				}
				return _Permissions;
			}
		}
		private IObservableList<IPermission> _Permissions = null;

		/// <summary>
		/// Turns edits to Permissions into assigned-permission edits. A Replace runs both the
		/// removal and the addition. A Reset rebuilds AssignedPermissions from the list's current
		/// contents, reading the cached _Permissions through the property.
		/// </summary>
		private void Permissions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if(e.Action == NotifyCollectionChangedAction.Remove || e.Action == NotifyCollectionChangedAction.Replace)
			{
				RemoveAssignedPermissions(e.OldItems.Cast<IPermission>());
			}
			if(e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Replace)
			{
				AddAssignedPermissions(e.NewItems.Cast<IPermission>());
			}
			if(e.Action == NotifyCollectionChangedAction.Reset)
			{
				AssignedPermissions.Clear();
				AddAssignedPermissions(this.Permissions);
			}
		}

		/// <summary>
		/// Removes every assigned permission with a matching identifier, so if two had the same
		/// identifier, both go.
		/// </summary>
		private void RemoveAssignedPermissions(IEnumerable<IPermission> permissions)
		{
			foreach(IPermission permission in permissions)
			{
				this.AssignedPermissions.RemoveMatching(ap => ap.Identifier == permission.Identifier);
			}
		}

		/// <summary>
		/// Creates a fresh entity for each permission. Adding it fires
		/// AssignedPermissionsItemAdded, which sets its Role to this role.
		/// </summary>
		private void AddAssignedPermissions(IEnumerable<IPermission> permissions)
		{
			foreach(IPermission permission in permissions)
			{
				IAssignedPermission ap = EntityFactory.Create<IAssignedPermission>();
				ap.Identifier = permission.Identifier;
				this.AssignedPermissions.Add(ap);
			}
		}

		/// <summary>
		/// The recursive sub-role search and the permission checks are left to the concrete
		/// subclass.
		/// </summary>
		public abstract bool ContainsSubRoleRecursive(Guid subRoleId);

		public abstract bool HasPermission(IPermission permission);

		public abstract bool HasPermission(string permissionIdentifier);

		#endregion
	}
}
