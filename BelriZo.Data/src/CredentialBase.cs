using Castle.ActiveRecord;
using Pleasant.Users;
using Pleasant.Watchers;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using System;
using System.Linq;

namespace BelriZo.Data
{
	/// <summary>
	/// A stored login entry. Each collection is wrapped so that adding or removing an item also
	/// updates the other end of the relation. All four mappings are Inverse=true, so this side
	/// never writes the link columns or join rows itself.
	/// </summary>
	public abstract class CredentialBase : AssignedIdRecordBase, ICredential, IAssignedIdRecordBase 
	{
		
			
		/// <summary>Gets the name of the <see cref="CredentialBase.Created" /> property.</summary>
		public const string CreatedProperty = "Created";
		
			
		/// <summary>Gets the name of the <see cref="CredentialBase.Deleted" /> property.</summary>
		public const string DeletedProperty = "Deleted";
		
			
		/// <summary>Gets the name of the <see cref="CredentialBase.Expires" /> property.</summary>
		public const string ExpiresProperty = "Expires";
		
			
		/// <summary>Gets the name of the <see cref="CredentialBase.Modified" /> property.</summary>
		public const string ModifiedProperty = "Modified";
		
			
		/// <summary>Gets the name of the <see cref="CredentialBase.Name" /> property.</summary>
		public const string NameProperty = "Name";
		
			
		/// <summary>Gets the name of the <see cref="CredentialBase.Notes" /> property.</summary>
		public const string NotesProperty = "Notes";
		
			
		/// <summary>Gets the name of the <see cref="CredentialBase.Password" /> property.</summary>
		public const string PasswordProperty = "Password";
		
			
		/// <summary>Gets the name of the <see cref="CredentialBase.Url" /> property.</summary>
		public const string UrlProperty = "Url";
		
			
		/// <summary>Gets the name of the <see cref="CredentialBase.Username" /> property.</summary>
		public const string UsernameProperty = "Username";
		
			
		/// <summary>Gets the name of the <see cref="CredentialBase.CustomApplicationFields" /> property.</summary>
		public const string CustomApplicationFieldsProperty = "CustomApplicationFields";
		
			
		/// <summary>Gets the name of the <see cref="CredentialBase.CustomUserFields" /> property.</summary>
		public const string CustomUserFieldsProperty = "CustomUserFields";
		
			
		/// <summary>Gets the name of the <see cref="CredentialBase.CredentialGroup" /> property.</summary>
		public const string CredentialGroupProperty = "CredentialGroup";
		
			
		/// <summary>Gets the name of the <see cref="CredentialBase.Users" /> property.</summary>
		public const string UsersProperty = "Users";
		
			
		/// <summary>Gets the name of the <see cref="CredentialBase.Roles" /> property.</summary>
		public const string RolesProperty = "Roles";
		
		/// <summary>Backing field for the <see cref="CredentialBase.Created" /> property.</summary>
		private DateTimeOffset _created;
		
		/// <summary>Backing field for the <see cref="CredentialBase.Deleted" /> property.</summary>
		private bool _deleted;
		
		/// <summary>Backing field for the <see cref="CredentialBase.Expires" /> property.</summary>
		private DateTimeOffset? _expires;
		
		/// <summary>Backing field for the <see cref="CredentialBase.Modified" /> property.</summary>
		private DateTimeOffset _modified;
		
		/// <summary>Backing field for the <see cref="CredentialBase.Name" /> property.</summary>
		private string _name;
		
		/// <summary>Backing field for the <see cref="CredentialBase.Notes" /> property.</summary>
		private string _notes;
		
		/// <summary>Backing field for the <see cref="CredentialBase.Password" /> property.</summary>
		private byte[] _password;
		
		/// <summary>Backing field for the <see cref="CredentialBase.Url" /> property.</summary>
		private string _url;
		
		/// <summary>Backing field for the <see cref="CredentialBase.Username" /> property.</summary>
		private string _username;
		
		/// <summary>Backing field for the <see cref="CredentialBase.CustomApplicationFields" /> property.</summary>
		private AutomaticObservableCollection<ICustomApplicationField> _customApplicationFields;
		
		/// <summary>Backing field for the <see cref="CredentialBase.CustomUserFields" /> property.</summary>
		private AutomaticObservableCollection<ICustomUserField> _customUserFields;
		
		/// <summary>Backing field for the <see cref="CredentialBase.CredentialGroup" /> property.</summary>
		private ICredentialGroup _credentialGroup;
		
		/// <summary>Backing field for the <see cref="CredentialBase.Users" /> property.</summary>
		private AutomaticObservableCollection<IUser> _users;
		
		/// <summary>Backing field for the <see cref="CredentialBase.Roles" /> property.</summary>
		private AutomaticObservableCollection<IRole> _roles;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="CredentialBase"/> class.
		/// </summary>
		public CredentialBase()
		{
			// Every collection is created and its add and remove handlers wired before Initialize
			// runs last. Initializers that touch collections therefore already get the two-way
			// sync.
			this._customApplicationFields = new AutomaticObservableCollection<ICustomApplicationField>(new ObservableList<ICustomApplicationField>());
			this._customApplicationFields.ItemAdded += CustomApplicationFieldsItemAdded;
			this._customApplicationFields.ItemRemoved += CustomApplicationFieldsItemRemoved;
			this._customUserFields = new AutomaticObservableCollection<ICustomUserField>(new ObservableList<ICustomUserField>());
			this._customUserFields.ItemAdded += CustomUserFieldsItemAdded;
			this._customUserFields.ItemRemoved += CustomUserFieldsItemRemoved;
			this._users = new AutomaticObservableCollection<IUser>(new ObservableList<IUser>());
			this._users.ItemAdded += UsersItemAdded;
			this._users.ItemRemoved += UsersItemRemoved;
			this._roles = new AutomaticObservableCollection<IRole>(new ObservableList<IRole>());
			this._roles.ItemAdded += RolesItemAdded;
			this._roles.ItemRemoved += RolesItemRemoved;
			PartialClassInitializer.Initialize(typeof(CredentialBase), this);
		}
		
			
		/// <summary>Gets or sets the Created.</summary>
		        [Property(ColumnType="SelviTia.Support.UserTypes.DateTimeOffsetUtcUserType, SelviTia.Support", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual DateTimeOffset Created
		{
			get
			{
				return _created;
			}
			set
			{
				// Created, Expires and Modified are all stored through DateTimeOffsetUtcUserType.
				if (_created != value)
				{
					_created = value;
					NotifyPropertyChanged(CreatedProperty);
				}
			}
		}
		
			
		/// <summary>Gets or sets the Deleted.</summary>
		        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore, Default="false")]
		public virtual bool Deleted
		{
			get
			{
				return _deleted;
			}
			set
			{
				// NotNull with a schema default of false.
				if (_deleted != value)
				{
					_deleted = value;
					NotifyPropertyChanged(DeletedProperty);
				}
			}
		}
		
			
		/// <summary>Gets or sets the Expires.</summary>
		        [Property(ColumnType="SelviTia.Support.UserTypes.DateTimeOffsetUtcUserType, SelviTia.Support", Access=PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual DateTimeOffset? Expires
		{
			get
			{
				return _expires;
			}
			set
			{
				// Nullable. Going from null to a date, or back, counts as a change and raises the
				// event.
				if (_expires != value)
				{
					_expires = value;
					NotifyPropertyChanged(ExpiresProperty);
				}
			}
		}
		
			
		/// <summary>Gets or sets the Modified.</summary>
		        [Property(ColumnType="SelviTia.Support.UserTypes.DateTimeOffsetUtcUserType, SelviTia.Support", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual DateTimeOffset Modified
		{
			get
			{
				return _modified;
			}
			set
			{
				if (_modified != value)
				{
					_modified = value;
					NotifyPropertyChanged(ModifiedProperty);
				}
			}
		}
		
			
		/// <summary>Gets or sets the Name.</summary>
		        [Property(ColumnType="String", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual string Name
		{
			get
			{
				return _name;
			}
			set
			{
				// Name and Username are NotNull columns and must be set before saving. Url and
				// Notes may be null.
				if (_name != value)
				{
					_name = value;
					NotifyPropertyChanged(NameProperty);
				}
			}
		}
		
			
		/// <summary>Gets or sets the Notes.</summary>
		        [Property(ColumnType="StringClob", Access=PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual string Notes
		{
			get
			{
				return _notes;
			}
			set
			{
				// Mapped as StringClob, so long notes are not cut to a normal string column
				// length.
				if (_notes != value)
				{
					_notes = value;
					NotifyPropertyChanged(NotesProperty);
				}
			}
		}
		
			
		/// <summary>Gets or sets the Password.</summary>
		        [Property(ColumnType="BinaryBlob", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual byte[] Password
		{
			get
			{
				return _password;
			}
			set
			{
				// Arrays compare by reference. Re-encrypting the same text yields a new array and
				// still raises a change.
				if (_password != value)
				{
					_password = value;
					NotifyPropertyChanged(PasswordProperty);
				}
			}
		}
		
			
		/// <summary>Gets or sets the Url.</summary>
		        [Property(ColumnType="String", Access=PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual string Url
		{
			get
			{
				return _url;
			}
			set
			{
				if (_url != value)
				{
					_url = value;
					NotifyPropertyChanged(UrlProperty);
				}
			}
		}
		
			
		/// <summary>Gets or sets the Username.</summary>
		        [Property(ColumnType="String", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual string Username
		{
			get
			{
				return _username;
			}
			set
			{
				if (_username != value)
				{
					_username = value;
					NotifyPropertyChanged(UsernameProperty);
				}
			}
		}
		
		private IObservableList<ICustomApplicationField> CustomApplicationFieldsInternal
		{
			get
			{
				// NHibernate reads and replaces the inner list through this private property via
				// BelriZoModelInternalPropertyAccessor. Swapping List keeps the same wrapper and
				// its subscriptions.
				return _customApplicationFields.List;
			}
			set
			{
				_customApplicationFields.List = value;
			}
		}
		
			
		/// <summary>Gets or sets the CustomApplicationFields.</summary>
        [HasMany(
			typeof(CustomApplicationField), 
			CollectionType = typeof(ObservableBagType<ICustomApplicationField>),
			CustomAccess="BelriZo.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Data", 
			Cascade=ManyRelationCascadeEnum.All, 
			ColumnKey="CredentialId", 
			RelationType=RelationType.Bag, 
			Inverse=true, 
			Lazy=true)]
		public virtual IObservableList<ICustomApplicationField> CustomApplicationFields
		{
			get
			{
				// There is no setter, so the wrapper is never replaced. Inverse=true means
				// CredentialId is written from each field's Credential, which the add and remove
				// handlers keep in step. Cascade All saves and deletes fields along with this
				// credential.
				return _customApplicationFields;
			}
		}
		
		private IObservableList<ICustomUserField> CustomUserFieldsInternal
		{
			get
			{
				return _customUserFields.List;
			}
			set
			{
				_customUserFields.List = value;
			}
		}
		
			
		/// <summary>Gets or sets the CustomUserFields.</summary>
        [HasMany(
			typeof(CustomUserField), 
			CollectionType = typeof(ObservableBagType<ICustomUserField>),
			CustomAccess="BelriZo.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Data", 
			Cascade=ManyRelationCascadeEnum.All, 
			ColumnKey="CredentialId", 
			RelationType=RelationType.Bag, 
			Inverse=true, 
			Lazy=true)]
		public virtual IObservableList<ICustomUserField> CustomUserFields
		{
			get
			{
				return _customUserFields;
			}
		}
		
			
		/// <summary>Gets or sets the CredentialGroup.</summary>
		        [BelongsTo(Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, Type=typeof(CredentialGroup), Column="CredentialGroupId")]
		public virtual BelriZo.Data.ICredentialGroup CredentialGroup
		{
			get
			{
				return _credentialGroup;
			}
			set
			{
				if (_credentialGroup != value)
				{
					// Only this reference changes here, and no group collection is touched. The
					// column is NotNull, so a group must be set before saving.
					_credentialGroup = value;
					
					NotifyPropertyChanged(CredentialGroupProperty);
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
		
			
		/// <summary>Gets or sets the Users.</summary>
        [CollectionID(CollectionIDType.GuidComb, "Id", "Guid")]
        [HasAndBelongsToMany(
			typeof(User), 
			CollectionType = typeof(ObservableIdentifierBagType<IUser>),
			CustomAccess="BelriZo.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Data", 
			Table="CredentialUser", 
			ColumnRef="UserId", 
			ColumnKey="CredentialId", 
			RelationType=RelationType.IdBag, 
			Inverse=true, 
			Lazy=true)]
		public virtual IObservableList<IUser> Users
		{
			get
			{
				// Inverse=true means this side never writes CredentialUser rows. They persist only
				// through the user end, which UsersItemAdded and UsersItemRemoved mirror into.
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
		
			
		/// <summary>Gets or sets the Roles.</summary>
        [CollectionID(CollectionIDType.GuidComb, "Id", "Guid")]
        [HasAndBelongsToMany(
			typeof(Role), 
			CollectionType = typeof(ObservableIdentifierBagType<IRole>),
			CustomAccess="BelriZo.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Data", 
			Table="RoleCredential", 
			ColumnRef="RoleId", 
			ColumnKey="CredentialId", 
			RelationType=RelationType.IdBag, 
			Inverse=true, 
			Lazy=true)]
		public virtual IObservableList<IRole> Roles
		{
			get
			{
				// Same as Users: RoleCredential rows are not written from this side.
				// RolesItemAdded and RolesItemRemoved keep each role's Credentials in step.
				return _roles;
			}
		}
		
		/// <summary>
		/// CustomApplicationFields the item added.
		/// </summary>
		/// <param name="item">The item.</param>
		private void CustomApplicationFieldsItemAdded(ICustomApplicationField item)
		{
			// Sets the owning side, which is what writes CredentialId. The cast throws
			// InvalidCastException if this instance is not a Credential.
			item.Credential = (Credential)this;
		}
		
		/// <summary>
		/// CustomApplicationFields the item removed.
		/// </summary>
		/// <param name="item">The item.</param>
		private void CustomApplicationFieldsItemRemoved(ICustomApplicationField item)
		{
			// Cascade All without orphan deletion does not delete the removed field's row just
			// because it left this list.
			item.Credential = null;
		}
		
		/// <summary>
		/// CustomUserFields the item added.
		/// </summary>
		/// <param name="item">The item.</param>
		private void CustomUserFieldsItemAdded(ICustomUserField item)
		{
			item.Credential = (Credential)this;
		}
		
		/// <summary>
		/// CustomUserFields the item removed.
		/// </summary>
		/// <param name="item">The item.</param>
		private void CustomUserFieldsItemRemoved(ICustomUserField item)
		{
			item.Credential = null;
		}
		
		/// <summary>
		/// Users the item added.
		/// </summary>
		/// <param name="item">The item.</param>
		private void UsersItemAdded(IUser item)
		{
			// The Contains check ends the round trip if user.Credentials adds back into this list.
			// The second pass finds the item already present.
			if (item.Credentials.Contains(this) == false)
			{
				item.Credentials.Add(this);
			}
		}
		
		/// <summary>
		/// Users the item removed.
		/// </summary>
		/// <param name="item">The item.</param>
		private void UsersItemRemoved(IUser item)
		{
			if (item.Credentials.Contains(this))
			{
				item.Credentials.Remove(this);
			}
		}
		
		/// <summary>
		/// Roles the item added.
		/// </summary>
		/// <param name="item">The item.</param>
		private void RolesItemAdded(IRole item)
		{
			// Same guard as for users, so role and credential lists do not recurse.
			if (item.Credentials.Contains(this) == false)
			{
				item.Credentials.Add(this);
			}
		}
		
		/// <summary>
		/// Roles the item removed.
		/// </summary>
		/// <param name="item">The item.</param>
		private void RolesItemRemoved(IRole item)
		{
			if (item.Credentials.Contains(this))
			{
				item.Credentials.Remove(this);
			}
		}
		
		/// <summary>
		/// Operator== override
		/// </summary>
		/// <param name="a">Left hand side</param>
		/// <param name="b">Right hand side.</param>
		/// <returns>True if both sides reference the same instance or have equal Id's and same type, false otherwise.</returns>
		public static bool operator==(CredentialBase a, CredentialBase b)
		{
			return EntityHelper.EntityReferenceEquals(a, b);
		}
		
		/// <summary>
		/// Operator!= override.
		/// </summary>
		/// <param name="a">Left hand side.</param>
		/// <param name="b">Right hand side.</param>
		/// <returns>Negated result of operator ==.</returns>
		public static bool operator!=(CredentialBase a, CredentialBase b)
		{
			return !(a == b);
		}
		
		/// <summary>
		/// Determines whether the specified <see cref="object"/> is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="object"/> to compare with this instance.</param>
		/// <returns>False if it's another type or it's not the same instance, true otherwise.</returns>
		public override bool Equals(object obj)
		{
			return EntityHelper.EntityReferenceEquals(this, obj);
		}
		
		/// <summary>
		/// Gets the hash code of this instance. Hash code is equal to the value of the Id of the object, or if its a transient instance, to the default hash code.
		/// </summary>
		/// <returns>A hash code for the current <see cref="T:System.Object"/>.</returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		
		/// <summary>
		/// Initializes the latest date to now.
		/// </summary>
		[PartialClassInitializer]
		public virtual void CredentialBaseInitializer()
		{
			// This runs on every construction, including when NHibernate creates an instance to
			// load. Loaded values then overwrite these defaults. Now is read twice, so Created and
			// Modified can differ by a few ticks. Deleted is already false, so setting it raises
			// no event.
			this.Created = DateTimeOffset.Now;
			this.Modified = DateTimeOffset.Now;
			this.Deleted = false;
		}
		
		/// <summary>
		/// Gets the plain text password.
		/// </summary>
		/// <value>The plain text password.</value>
		public virtual string PlainTextPassword
		{
			get
			{
				// Each get decrypts afresh. Each set replaces Password with a new array and so
				// always raises a Password change.
				return Encryption.Decrypt(this.Password);
			}
			set
			{
				this.Password = Encryption.Encrypt(value);
			}
		}
		
		/// <summary>
		/// Determines whether the specified user has access.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <returns>
		/// 	<c>true</c> if the specified user has access; otherwise, <c>false</c>.
		/// </returns>
		public virtual bool UserHasAccess(IUser user)
		{
			// Checks run cheapest first and stop at the first match. An AdministerUsers holder
			// never loads the lazy Users, Roles or group. Example: a user with no direct grant
			// whose role R is also in Roles gets true without the group being checked. A null user
			// throws. A null CredentialGroup throws only when every earlier check is false.
			bool has = user.HasPermission(Pleasant.Users.Permissions.AdministerUsers) || this.Users.Contains(user) || ((Pleasant.Users.IUser)user).Roles.Any<Pleasant.Users.IRole>(r=>Roles.Contains<Pleasant.Users.IRole>(r)) || this.CredentialGroup.UserHasAccess(user);
			return has;
		}
	}
}
