/*
 * Models a user directory connection as an abstract Castle ActiveRecord entity. It holds the
 * scalar connection settings as mapped columns and three one-to-many collections of reset users,
 * roles and users. Each scalar setter stores the value and raises a change notification only when
 * the new value differs. Each collection sits inside an AutomaticObservableCollection whose added
 * and removed handlers set or clear the child's Directory back-reference. This keeps both sides of
 * the inverse mappings consistent. The constructor wires those handlers first and then runs the
 * partial-class initializer, which gives ConnectionType its starting value.
 */
namespace BelriZo.Business.Data {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Castle.ActiveRecord;
    using BeltaTor.DirectoryServices;
    using BeltaTor.Model;
    using Pleasant.Security;
    using BelriZo.Business;
    using SelviTia.Support;
    using SelviTia.Support.Wpf;
    using MelveTec;
    using Pleasant.Processing;
    using Pleasant.Templating;
    using Pleasant.VirtualFileSystem;
    /// <summary>
    /// Modeller generated ActiveRecord class for UserDirectory
    /// </summary>
    public abstract class UserDirectoryBase : ModellerRecordBase, IUserDirectory {
        
        /// <summary>
        /// These names match the property names exactly and are the strings passed to
        /// NotifyPropertyChanged, so listeners can compare against these constants instead of
        /// literals.
        /// </summary>
        public const string AliasProperty = "Alias";
        public const string AllowDefaultCredentialsProperty = "AllowDefaultCredentials";
        public const string AllowPasswordChangesProperty = "AllowPasswordChanges";
        public const string AuthTypeProperty = "AuthType";
        public const string AutoImportProperty = "AutoImport";
        public const string ConnectionTypeProperty = "ConnectionType";
        public const string HostProperty = "Host";
        public const string NameProperty = "Name";
        public const string PasswordProperty = "Password";
        public const string PortProperty = "Port";
        public const string SchemaProperty = "Schema";
        public const string SyncFieldsProperty = "SyncFields";
        public const string SyncGroupsProperty = "SyncGroups";
        public const string UsernameProperty = "Username";
        public const string UseSSLProperty = "UseSSL";
        public const string ResetUsersProperty = "ResetUsers";
        public const string RolesProperty = "Roles";
        public const string UsersProperty = "Users";
        
        private String _alias;
        
        private bool _allowDefaultCredentials;
        
        private bool _allowPasswordChanges;
        
        private DirectoryAuthType _authType;
        
        private bool _autoImport;
        
        private String _connectionType;
        
        private String _host;
        
        private String _name;
        
        /// <summary>
        /// Holds the encoded form of the directory password; PlainTextPassword converts between
        /// this and readable text.
        /// </summary>
        private byte[] _password;
        
        private Int32 _port;
        
        private String _schema;
        
        private DirectorySyncStatus _syncFields;
        
        private DirectorySyncStatus _syncGroups;
        
        private String _username;
        
        private bool _useSSL;
        
        /// <summary>
        /// Each collection field is a wrapper whose inner List can be swapped, so the wrapper
        /// instance and its event subscriptions outlive any reload of the data.
        /// </summary>
        private AutomaticObservableCollection<IResetUser> _resetUsers;
        
        private AutomaticObservableCollection<IRole> _roles;
        
        /// <summary>
        /// Built lazily on first access to the explicit interface Roles property and then reused,
        /// so every call returns the same wrapper.
        /// </summary>
        private CastingObservableListWrapper<BeltaTor.Model.IRole, IRole> _beltaTorModelRoles;

        private AutomaticObservableCollection<IUser> _users;

        private CastingObservableListWrapper<BeltaTor.Model.IUser, IUser> _beltaTorModelUsers;

        /// <summary>
        /// The collections and their ItemAdded/ItemRemoved handlers are set up before the
        /// initializer runs, so any item added during initialization already gets its
        /// back-reference. The instance is handed to PartialClassInitializer last; Initialize at
        /// the end of the class carries the matching attribute.
        /// </summary>
        public UserDirectoryBase() {
            this._resetUsers = new AutomaticObservableCollection<IResetUser>(new ObservableList<IResetUser>());
            _resetUsers.ItemAdded += ResetUsersItemAdded;
            _resetUsers.ItemRemoved += ResetUsersItemRemoved;
            this._roles = new AutomaticObservableCollection<IRole>(new ObservableList<IRole>());
            _roles.ItemAdded += RolesItemAdded;
            _roles.ItemRemoved += RolesItemRemoved;
            this._users = new AutomaticObservableCollection<IUser>(new ObservableList<IUser>());
            _users.ItemAdded += UsersItemAdded;
            _users.ItemRemoved += UsersItemRemoved;
            PartialClassInitializer<UserDirectoryBase>.Initialize(this);
        }

        /// <summary>
        /// Default only sets the column default. The field itself starts as null in a new object
        /// until it is assigned or loaded. NotNull and Unique make two directories with the same
        /// alias fail at the database.
        /// </summary>
        [Property(Access=PropertyAccess.FieldCamelcaseUnderscore, ColumnType="String", NotNull=true, Unique=true, Default = "unnamed")]
        public virtual string Alias {
            get {
                return _alias;
            }
            set {
                // String != compares by value, so assigning an equal string changes nothing and
                // raises no notification.
                if ((_alias != value)) {
                    _alias = value;
                    NotifyPropertyChanged(AliasProperty);
                }
            }
        }
        
        [Property(Access=PropertyAccess.FieldCamelcaseUnderscore, ColumnType="Boolean", NotNull=true, Default = "false")]
        public virtual bool AllowDefaultCredentials {
            get {
                return _allowDefaultCredentials;
            }
            set {
                if ((_allowDefaultCredentials != value)) {
                    _allowDefaultCredentials = value;
                    NotifyPropertyChanged(AllowDefaultCredentialsProperty);
                }
            }
        }
        
        [Property(Access=PropertyAccess.FieldCamelcaseUnderscore, ColumnType="Boolean", NotNull=true, Default = "false")]
        public virtual bool AllowPasswordChanges {
            get {
                return _allowPasswordChanges;
            }
            set {
                if ((_allowPasswordChanges != value)) {
                    _allowPasswordChanges = value;
                    NotifyPropertyChanged(AllowPasswordChangesProperty);
                }
            }
        }

        /// <summary>
        /// The custom user type stores the enum by name rather than number, and the column default
        /// is the "Negotiate" name.
        /// </summary>
        [Property(Access=PropertyAccess.FieldCamelcaseUnderscore, ColumnType = "BelriZo.Business.Data.BelriZoModelEnumStringUserTypePleasant_Identity_DirectoryServices_DirectoryAuthType, BelriZo.Business", NotNull=true, Default = "Negotiate")]
        public virtual DirectoryAuthType AuthType {
            get {
                return _authType;
            }
            set {
                if ((_authType != value)) {
                    _authType = value;
                    NotifyPropertyChanged(AuthTypeProperty);
                }
            }
        }
        
        [Property(Access=PropertyAccess.FieldCamelcaseUnderscore, ColumnType="Boolean", NotNull=true, Default = "false")]
        public virtual bool AutoImport {
            get {
                return _autoImport;
            }
            set {
                if ((_autoImport != value)) {
                    _autoImport = value;
                    NotifyPropertyChanged(AutoImportProperty);
                }
            }
        }
        
        /// <summary>
        /// Not null with no column default. Initialize assigns "DefaultLdap" so a freshly
        /// constructed record has a value before it is saved.
        /// </summary>
        [Property(Access=PropertyAccess.FieldCamelcaseUnderscore, ColumnType="String", NotNull=true)]
        public virtual string ConnectionType {
            get {
                return _connectionType;
            }
            set {
                if ((_connectionType != value)) {
                    _connectionType = value;
                    NotifyPropertyChanged(ConnectionTypeProperty);
                }
            }
        }
        
        [Property(Access=PropertyAccess.FieldCamelcaseUnderscore, ColumnType="String", NotNull=true, Default = "default")]
        public virtual string Host {
            get {
                return _host;
            }
            set {
                if ((_host != value)) {
                    _host = value;
                    NotifyPropertyChanged(HostProperty);
                }
            }
        }
        
        [Property(Access=PropertyAccess.FieldCamelcaseUnderscore, ColumnType="String", NotNull=true, Unique=true, Default = "unnamed")]
        public virtual string Name {
            get {
                return _name;
            }
            set {
                if ((_name != value)) {
                    _name = value;
                    NotifyPropertyChanged(NameProperty);
                }
            }
        }
        
        /// <summary>
        /// Nullable binary column; a directory with no stored password keeps null here, which
        /// PlainTextPassword reports as null.
        /// </summary>
        [Property(Access=PropertyAccess.FieldCamelcaseUnderscore, ColumnType="BinaryBlob")]
        public virtual byte[] Password {
            get {
                return _password;
            }
            set {
                // This compares array references, not contents. Assigning a new array with
                // identical bytes still notifies, while changing bytes inside the current array
                // neither notifies nor counts as a change here.
                if ((_password != value)) {
                    _password = value;
                    NotifyPropertyChanged(PasswordProperty);
                }
            }
        }
        
        /// <summary>
        /// Stored as not null with column default 0; the field also starts at 0 in a new object.
        /// </summary>
        [Property(Access=PropertyAccess.FieldCamelcaseUnderscore, ColumnType="Int32", NotNull=true, Default = "0")]
        public virtual Int32 Port {
            get {
                return _port;
            }
            set {
                if ((_port != value)) {
                    _port = value;
                    NotifyPropertyChanged(PortProperty);
                }
            }
        }
        
        /// <summary>
        /// Mapped as a character large object, so the schema text is not limited to the ordinary
        /// string column length.
        /// </summary>
        [Property(Access=PropertyAccess.FieldCamelcaseUnderscore, ColumnType="StringClob")]
        public virtual string Schema {
            get {
                return _schema;
            }
            set {
                if ((_schema != value)) {
                    _schema = value;
                    NotifyPropertyChanged(SchemaProperty);
                }
            }
        }

        /// <summary>
        /// Stored by enum name through the same kind of custom user type as AuthType, with column
        /// default "Automatic"; SyncGroups below is mapped the same way.
        /// </summary>
        [Property(Access=PropertyAccess.FieldCamelcaseUnderscore, ColumnType = "BelriZo.Business.Data.BelriZoModelEnumStringUserTypePleasant_Identity_DirectoryServices_DirectorySyncStatus, BelriZo.Business", NotNull=true, Default = "Automatic")]
        public virtual DirectorySyncStatus SyncFields {
            get {
                return _syncFields;
            }
            set {
                if ((_syncFields != value)) {
                    _syncFields = value;
                    NotifyPropertyChanged(SyncFieldsProperty);
                }
            }
        }

        [Property(Access=PropertyAccess.FieldCamelcaseUnderscore, ColumnType = "BelriZo.Business.Data.BelriZoModelEnumStringUserTypePleasant_Identity_DirectoryServices_DirectorySyncStatus, BelriZo.Business", NotNull=true, Default = "Automatic")]
        public virtual DirectorySyncStatus SyncGroups {
            get {
                return _syncGroups;
            }
            set {
                if ((_syncGroups != value)) {
                    _syncGroups = value;
                    NotifyPropertyChanged(SyncGroupsProperty);
                }
            }
        }
        
        [Property(Access=PropertyAccess.FieldCamelcaseUnderscore, ColumnType="String")]
        public virtual string Username {
            get {
                return _username;
            }
            set {
                if ((_username != value)) {
                    _username = value;
                    NotifyPropertyChanged(UsernameProperty);
                }
            }
        }
        
        [Property(Access=PropertyAccess.FieldCamelcaseUnderscore, ColumnType="Boolean", NotNull=true, Default = "false")]
        public virtual bool UseSSL {
            get {
                return _useSSL;
            }
            set {
                if ((_useSSL != value)) {
                    _useSSL = value;
                    NotifyPropertyChanged(UseSSLProperty);
                }
            }
        }
        
        /// <summary>
        /// The getter and setter reach the inner list of the wrapper, so replacing the list leaves
        /// the public ResetUsers object and its handlers in place.
        /// </summary>
        private IObservableList<IResetUser> ResetUsersInternal {
            get {
                return (_resetUsers.List);
            }
            set {
                this._resetUsers.List = value;
            }
        }
        
        /// <summary>
        /// Inverse=true means the child's DirectoryId column is written from the child side. The
        /// Directory reference set by ResetUsersItemAdded is what records membership when saved. As
        /// a bag, the collection keeps no order and allows duplicates.
        /// </summary>
        [HasMany(typeof(ResetUser), CustomAccess="BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Lazy=true, OptimisticLock=false, CollectionType=typeof(ObservableBagType<IResetUser>), ColumnKey="DirectoryId", Inverse=true, RelationType=RelationType.Bag)]
        public virtual IObservableList<IResetUser> ResetUsers {
            get {
                return _resetUsers;
            }
        }
        
        private IObservableList<IRole> RolesInternal {
            get {
                return (_roles.List);
            }
            set {
                this._roles.List = value;
            }
        }
        
        [HasMany(typeof(Role), CustomAccess="BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Lazy=true, OptimisticLock=false, CollectionType=typeof(ObservableBagType<IRole>), ColumnKey="DirectoryId", Inverse=true, RelationType=RelationType.Bag)]
        public virtual IObservableList<IRole> Roles {
            get {
                return _roles;
            }
        }

        /// <summary>
        /// Exposes the same Roles data as the interface's IRole type by wrapping Roles in a casting
        /// view rather than copying it, so changes made through either view affect the one
        /// underlying list.
        /// </summary>
        IObservableList<BeltaTor.Model.IRole> BeltaTor.Model.IUserDirectory.Roles
        {
            get
            {
                return _beltaTorModelRoles ?? (_beltaTorModelRoles = new CastingObservableListWrapper<BeltaTor.Model.IRole, IRole>(Roles));
            }
        }
        
        private IObservableList<IUser> UsersInternal {
            get {
                return (_users.List);
            }
            set {
                this._users.List = value;
            }
        }
        
        [HasMany(typeof(User), CustomAccess="BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Lazy=true, OptimisticLock=false, CollectionType=typeof(ObservableBagType<IUser>), ColumnKey="DirectoryId", Inverse=true, RelationType=RelationType.Bag)]
        public virtual IObservableList<IUser> Users {
            get {
                return _users;
            }
        }

        /// <summary>
        /// Same lazily cached casting view as the interface Roles property, here over Users.
        /// </summary>
        IObservableList<BeltaTor.Model.IUser> BeltaTor.Model.IUserDirectory.Users
        {
            get
            {
                return _beltaTorModelUsers ?? (_beltaTorModelUsers = new CastingObservableListWrapper<BeltaTor.Model.IUser, IUser>(Users));
            }
        }
        
        /// <summary>
        /// The cast requires the runtime object to be a UserDirectory; an instance of any other
        /// subclass throws InvalidCastException when an item is added.
        /// </summary>
        private void ResetUsersItemAdded(IResetUser item) {
            item.Directory = (UserDirectory)this;
            
        }
        
        /// <summary>
        /// Clearing the back-reference is what detaches the child under the inverse mapping;
        /// removing it from the list alone would leave its DirectoryId unchanged.
        /// </summary>
        private void ResetUsersItemRemoved(IResetUser item) {
            item.Directory = null;
            
        }
        
        /// <summary>
        /// Same back-reference rule as for reset users: the added role points at this directory,
        /// including the cast to UserDirectory.
        /// </summary>
        private void RolesItemAdded(IRole item) {
            item.Directory = (UserDirectory)this;
            
        }
        
        private void RolesItemRemoved(IRole item) {
            item.Directory = null;
            
        }
        
        /// <summary>
        /// Same back-reference rule for users; together with UsersItemRemoved it keeps each user's
        /// Directory equal to the collection that holds it.
        /// </summary>
        private void UsersItemAdded(IUser item) {
            item.Directory = (UserDirectory)this;
            
        }
        
        private void UsersItemRemoved(IUser item) {
            item.Directory = null;
            
        }

        #region Casted Overrides

        /// <summary>
        /// Equality is delegated to EntityHelper.EntityReferenceEquals; the == and != operators
        /// below use the same helper so both forms of comparison agree.
        /// </summary>
        public override bool Equals(object obj) {
            return EntityHelper.EntityReferenceEquals(this, obj);
        }
        
        public override int GetHashCode() {
            return base.GetHashCode();
        }
        
        /// <summary>
        /// Defined on UserDirectoryBase, so == between two variables of this type uses the helper
        /// instead of plain reference comparison; variables typed as object still compare
        /// references.
        /// </summary>
        public static bool operator ==(UserDirectoryBase a, UserDirectoryBase b) {
            return EntityHelper.EntityReferenceEquals(a, b);
        }
        
        /// <summary>
        /// Defined as the negation of == so the two operators can never disagree.
        /// </summary>
        public static bool operator !=(UserDirectoryBase a, UserDirectoryBase b) {
            return !(a == b);
        }
        #endregion
        #region Extension Methods

        /// <summary>
        /// The getter treats a null Password and a zero-length one alike: an empty array yields
        /// null, not an empty string. Any other bytes are decoded to text by the helper. The setter
        /// always encodes through the helper and assigns through Password, so the notification
        /// raised is for Password, never for PlainTextPassword.
        /// </summary>
        public virtual string PlainTextPassword {
            get {return (Password == null || !Password.Any()) ? null : Obfuscation.DeobfuscateToString(Password);}
            set {Password = Obfuscation.ObfuscateToBytes(value);}
        }

        #endregion

        #region Partial methods

        /// <summary>
        /// Runs once per construction through PartialClassInitializer. Because _connectionType
        /// starts null, the assignment always differs and raises a ConnectionType notification.
        /// Being virtual, a subclass override replaces this default entirely.
        /// </summary>
        [PartialClassInitializer]
        protected virtual void Initialize() { ConnectionType = "DefaultLdap";}
        #endregion
    }
}
