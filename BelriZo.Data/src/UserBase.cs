/*
 * A persisted user record holding a full name, a stored password hash, a username and three
 * many-to-many collections: roles, credentials and credential groups. Each collection is an
 * observable wrapper whose add and remove events put this user into, or take it out of, the
 * related item's Users list, so both sides stay in step. Static helpers open their own DataScope
 * to create a default account (optionally with a role carrying given permissions), look up a user
 * by name and password, and test whether any user exists. Permission checks expand the direct
 * roles through their child roles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pleasant.Security;
using Castle.ActiveRecord;
using NHibernate.Criterion;
using SelviTia.Support;
using Pleasant.Extensions;
using Pleasant.Users;
using MelveTec;
using SelviTia.Support.Wpf;

namespace BelriZo.Data {

	///<summary>Represents a user object.</summary>
	public abstract class UserBase : ModellerRecordBase, IUser {

		/// <summary>
		/// These names are passed to NotifyPropertyChanged, and UsernameProperty also names the
		/// column in the NHibernate Restrictions.Eq queries below.
		/// </summary>
		public const string FullNameProperty = "FullName";
		public const string PasswordProperty = "Password";
		public const string UsernameProperty = "Username";
		public const string DirectRolesProperty = "DirectRoles";
		public const string CredentialsProperty = "Credentials";
		public const string CredentialGroupsProperty = "CredentialGroups";

		private string _fullName;
		private string _password;
		private string _username;
		/// <summary>
		/// Each collection field is a wrapper around an inner ObservableList; the constructor
		/// subscribes to the wrapper's ItemAdded and ItemRemoved events.
		/// </summary>
		private AutomaticObservableCollection<IRole> _directRoles;
		/// <summary>
		/// Created on first access through the explicit Pleasant.Users.IUser property and reused
		/// after that.
		/// </summary>
		private CastingObservableListWrapper<Pleasant.Users.IRole, IRole> _pleasantUsersDirectRoles;
		private AutomaticObservableCollection<ICredential> _credentials;
		private AutomaticObservableCollection<ICredentialGroup> _credentialGroups;



		/// <summary>
		/// Initializes a new instance of the <see cref="UserBase"/> class.
		/// </summary>
		public UserBase() {
			_directRoles = new AutomaticObservableCollection<IRole>(new ObservableList<IRole>());
			_directRoles.ItemAdded += DirectRolesItemAdded;
			_directRoles.ItemRemoved += DirectRolesItemRemoved;
			_credentials = new AutomaticObservableCollection<ICredential>(new ObservableList<ICredential>());
			_credentials.ItemAdded += CredentialsItemAdded;
			_credentials.ItemRemoved += CredentialsItemRemoved;
			_credentialGroups = new AutomaticObservableCollection<ICredentialGroup>(new ObservableList<ICredentialGroup>());
			_credentialGroups.ItemAdded += CredentialGroupsItemAdded;
			_credentialGroups.ItemRemoved += CredentialGroupsItemRemoved;
			// Called last, once all three collections and their handlers are in place.
			PartialClassInitializer.Initialize(typeof(UserBase), this);
		}

		[Property(Access = PropertyAccess.FieldCamelcaseUnderscore, ColumnType = "String")]
		public virtual string FullName {
			get { return _fullName; }
			set {
				// Notification fires only when the value actually changes; string != compares by
				// value, so assigning an equal string is a no-op.
				if (_fullName != value) {
					_fullName = value;
					NotifyPropertyChanged(FullNameProperty);
				}
			}
		}

		/// <summary>
		/// Holds whatever string is assigned; SetPassword and CreateMasterUser assign a
		/// PasswordEncryptor hash, and CheckPassword and FindOne test plain text against it.
		/// </summary>
		[Property(Access = PropertyAccess.FieldCamelcaseUnderscore, ColumnType = "String")]
		public virtual string Password {
			get { return _password; }
			set {
				if (_password != value) {
					_password = value;
					NotifyPropertyChanged(PasswordProperty);
				}
			}
		}

		[Property(Access = PropertyAccess.FieldCamelcaseUnderscore, ColumnType = "String")]
		public virtual string Username {
			get { return _username; }
			set {
				if (_username != value) {
					_username = value;
					NotifyPropertyChanged(UsernameProperty);
				}
			}
		}

		/// <summary>
		/// Reads or swaps the wrapper's inner list; the _directRoles wrapper object and the
		/// handlers attached to it stay the same.
		/// </summary>
		private IObservableList<IRole> DirectRolesInternal {
			get { return _directRoles.List; }
			set { _directRoles.List = value; }
		}

		/// <summary>
		/// Lazy many-to-many through table UserRole (UserId to RoleId), mapped as an id bag whose
		/// row ids are GuidComb values in column Id; OptimisticLock = false keeps changes to this
		/// collection from counting toward the entity's version check.
		/// </summary>
		[HasAndBelongsToMany(typeof(Role), Lazy = true, OptimisticLock = false, CollectionType = typeof(ObservableIdentifierBagType<IRole>), Table = "UserRole", ColumnKey = "UserId", ColumnRef = "RoleId", RelationType = RelationType.IdBag, CustomAccess = "BelriZo.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Data")]
		[CollectionID(CollectionIDType.GuidComb, "Id", "Guid")]
		public virtual IObservableList<IRole> DirectRoles {
			get { return _directRoles; }
		}

		/// <summary>
		/// Exposes the same DirectRoles list, seen through a casting wrapper, so adding through
		/// either property changes one underlying list.
		/// </summary>
		IObservableList<Pleasant.Users.IRole> Pleasant.Users.IUser.DirectRoles {
			get {
				if (_pleasantUsersDirectRoles == null) {
					_pleasantUsersDirectRoles = new CastingObservableListWrapper<Pleasant.Users.IRole, IRole>(DirectRoles);
				}
				return _pleasantUsersDirectRoles;
			}
		}

		private IObservableList<ICredential> CredentialsInternal {
			get { return _credentials.List; }
			set { _credentials.List = value; }
		}

		[HasAndBelongsToMany(typeof(Credential), Lazy = true, CollectionType = typeof(ObservableIdentifierBagType<ICredential>), Table = "CredentialUser", ColumnKey = "UserId", ColumnRef = "CredentialId", RelationType = RelationType.IdBag, CustomAccess = "BelriZo.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Data")]
		[CollectionID(CollectionIDType.GuidComb, "Id", "Guid")]
		public virtual IObservableList<ICredential> Credentials {
			get { return _credentials; }
		}

		private IObservableList<ICredentialGroup> CredentialGroupsInternal {
			get { return _credentialGroups.List; }
			set { _credentialGroups.List = value; }
		}

		[HasAndBelongsToMany(typeof(CredentialGroup), Lazy = true, CollectionType = typeof(ObservableIdentifierBagType<ICredentialGroup>), Table = "CredentialGroupUser", ColumnKey = "UserId", ColumnRef = "CredentialGroupId", RelationType = RelationType.IdBag, CustomAccess = "BelriZo.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Data")]
		[CollectionID(CollectionIDType.GuidComb, "Id", "Guid")]
		public virtual IObservableList<ICredentialGroup> CredentialGroups {
			get { return _credentialGroups; }
		}

		/// <summary>
		/// Called when an Item has been added to the list.
		/// </summary>
		/// <param name="item">The item.</param>
		private void DirectRolesItemAdded(IRole item) {
			// The Contains check keeps the role's Users list from getting this user twice, for
			// example when the role already lists it.
			if (!item.Users.Contains(this as User)) {
				item.Users.Add(this as User);
			}
		}

		/// <summary>
		/// Called when an Item has been removed from the list.
		/// </summary>
		/// <param name="item">The item.</param>
		private void DirectRolesItemRemoved(IRole item) {
			// Removes this user from the role's side only when it is there.
			if (item.Users.Contains(this as User)) {
				item.Users.Remove(this as User);
			}
		}

		/// <summary>
		/// Called when an Item has been added to the list.
		/// </summary>
		/// <param name="item">The item.</param>
		private void CredentialsItemAdded(ICredential item) {
			// Same two-way sync as for roles, against the credential's Users list.
			if (!item.Users.Contains(this as User)) {
				item.Users.Add(this as User);
			}
		}

		/// <summary>
		/// Called when an Item has been removed from the list.
		/// </summary>
		/// <param name="item">The item.</param>
		private void CredentialsItemRemoved(ICredential item) {
			if (item.Users.Contains(this as User)) {
				item.Users.Remove(this as User);
			}
		}

		/// <summary>
		/// Called when an Item has been added to the list.
		/// </summary>
		/// <param name="item">The item.</param>
		private void CredentialGroupsItemAdded(ICredentialGroup item) {
			// Same two-way sync, against the credential group's Users list.
			if (!item.Users.Contains(this as User)) {
				item.Users.Add(this as User);
			}
		}

		/// <summary>
		/// Called when an Item has been removed from the list.
		/// </summary>
		/// <param name="item">The item.</param>
		private void CredentialGroupsItemRemoved(ICredentialGroup item) {
			if (item.Users.Contains(this as User)) {
				item.Users.Remove(this as User);
			}
		}

		/// <summary>
		/// Equals and both operators go through EntityHelper.EntityReferenceEquals, so == and
		/// Equals give the same answer.
		/// </summary>
		public override bool Equals(object obj) {
			return EntityHelper.EntityReferenceEquals(this, obj);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public static bool operator ==(UserBase a, UserBase b) {
			return EntityHelper.EntityReferenceEquals(a, b);
		}

		public static bool operator !=(UserBase a, UserBase b) {
			// Defined through == so the two operators cannot disagree.
			return !(a == b);
		}


		public static void CreateMasterUser() {

			// The scope is disposed when the using block ends, after CreateAndFlush has written
			// the user.
			using (var dataScope = new DataScope()) {

				// Create master user
				var masterUser = dataScope.Repository.New<IUser>();
				masterUser.Username = "admin";
				masterUser.FullName = "Administrator";
				// The password is stored as a hash made by PasswordEncryptor, not as the plain
				// text.
				masterUser.Password = PasswordEncryptor.CreatePasswordHash("admin");

				// Save user to the database
				dataScope.Repository.CreateAndFlush(masterUser);
			}
		}

		/// <summary>
		/// The user is created and flushed in one scope, and the role in a second scope. The role
		/// step runs only when the name is neither null nor empty and the permissions sequence has
		/// at least one item; because &amp;&amp; short-circuits, the permissions are not read at
		/// all when the name fails.
		/// </summary>
		public static void CreateMasterUser(string initialRoleName, IEnumerable<Pleasant.Users.IPermission> initialRolePermissions) {
			
			// First, create the master account
			CreateMasterUser();

			// If an initial role name and permissions were given, create the role and assign the permissions to it
			if (
				initialRoleName != null && // This is not null
				initialRoleName != string.Empty && // Name wasn't an empty string
				initialRolePermissions.Any() // There must be more than zero
			) {
				using (var dataScope = new DataScope()) {
					// Create role
					var dbInitialRole = dataScope.Repository.New<IRole>();
					dbInitialRole.Name = initialRoleName;

					// Assign permissions to it
					foreach (var initialPermission in initialRolePermissions) {
						// Each incoming permission is copied into a new assigned-permission record
						// by Identifier only; three permissions give the role three records.
						var newAssignedPermission = dataScope.Repository.New<IAssignedPermission>();
						newAssignedPermission.Identifier = initialPermission.Identifier;
						dbInitialRole.AssignedPermissions.Add(newAssignedPermission);
					}

					// Save role
					dataScope.Repository.Save(dbInitialRole);

					// Add role to user
					var masterUser = dataScope.Repository.Criteria<IUser>(Restrictions.Eq(UsernameProperty, "admin"))
						.SingleOrDefault<IUser>();
					masterUser.DirectRoles.Add(dbInitialRole);
					dataScope.Repository.SaveAndFlush(masterUser);

				}
			}
		}

		/// <summary>
		/// Find the user with the matching credentials.
		/// </summary>
		/// <param name="username">The user name.</param>
		/// <param name="password">The password.</param>
		/// <returns></returns>
		public static IUser FindOne(string username, string password) {
			// The username match ignores case, so "Admin" and "ADMIN" find the same row. An
			// unknown name and a wrong password both return null, so a caller cannot tell the two
			// apart.
			using (var dataScope = new DataScope()) {
				var returningUser = dataScope.Repository.Criteria<IUser>(Restrictions.Eq(UsernameProperty, username).IgnoreCase())
					.SingleOrDefault<IUser>();

				if (returningUser == null) {
					return null;
				}

				// Compares the given plain-text password with the stored hash.
				if (!PasswordEncryptor.CheckPassword(password, returningUser.Password)) {
					return null;
				}

				return returningUser;
			}
		}

		public static bool AnyUsersExist() {
			using (var dataScope = new DataScope()) {
				// Returns true as soon as at least one user row exists.
				return dataScope.Repository.Linq<IUser>().Any();
			}
		}

		public virtual IEnumerable<Pleasant.Users.IRole> Roles {
			// Flattens the direct roles together with the roles reached through ChildRoles,
			// following each role's children in turn.
			get { return DirectRoles.SelectManyRecursiveCyclic(r => r.ChildRoles); }
		}

		public virtual bool HasPermission(Pleasant.Users.IPermission permission) {
			return HasPermission(permission.Identifier);
		}

		public virtual bool HasPermission(string permissionIdentifier) {
			// The identifier match uses string ==, which is case-sensitive. Example: a user whose
			// only direct role R1 has child R2, and R2 holds identifier "X", gets true for "X" and
			// false for "x".
			return Roles.Any(r => r.AssignedPermissions.Any(ap => ap.Identifier == permissionIdentifier));
		}

		public virtual void SetPassword(string password) {
			// Assigns through the Password setter, so a change notification fires when the new
			// hash differs from the old one.
			Password = Pleasant.Security.PasswordEncryptor.CreatePasswordHash(password);
		}

		public virtual bool CheckPassword(string password) {
			return Pleasant.Security.PasswordEncryptor.CheckPassword(password, Password);
		}
	}
}
