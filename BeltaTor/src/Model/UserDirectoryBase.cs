/*
 * Defines the persisted base entity for a user directory connection: mapped settings whose setters
 * raise a change notification only when the value actually changes, plus Roles and Users
 * collections that this directory owns. The constructor wraps each collection in an
 * AutomaticObservableCollection and subscribes to its add and remove events, so adding an item
 * sets that item's Directory to this object and removing one clears it. Equality and the == and !=
 * operators go through EntityHelper rather than plain reference comparison. PlainTextPassword
 * converts between a readable string and the encoded bytes kept in Password. The constructor calls
 * PartialClassInitializer last, after both collections and their handlers are ready.
 */
using System;
using System.Linq;
using BeltaTor.DirectoryServices;
using Pleasant.Security;
using Pleasant.Watchers;
using SelviTia.Support;
using SelviTia.Support.Wpf;

namespace BeltaTor.Model
{
    /// <summary>
    /// Abstract, so instances come from derived types; the Roles and Users handlers cast this to
    /// UserDirectory, so the concrete object has to be one.
    /// </summary>
    public abstract class UserDirectoryBase : ModellerRecordBase, IUserDirectory
    {
        private string _alias;
        private bool _allowDefaultCredentials;
        private bool _allowPasswordChanges;
        private DirectoryAuthType _authType;
        private bool _autoImport;
        private string _connectionType;
        private string _host;
        private string _name;
        /// <summary>
        /// Holds encoded bytes, not readable text; PlainTextPassword is the way to read or write
        /// the value as a string.
        /// </summary>
        private byte[] _password;
        private int _port;
        private string _schema;
        private DirectorySyncStatus _syncFields;
        private DirectorySyncStatus _syncGroups;
        private string _username;
        private bool _useSSL;

        /// <summary>
        /// The wrapper stays the same object for the entity's lifetime, even when its inner List is
        /// replaced through RolesInternal.
        /// </summary>
        private AutomaticObservableCollection<IRole> _roles;

        public UserDirectoryBase()
        {
            // The wrapper starts over an empty ObservableList, and the handlers are attached right
            // away, so every later add or remove updates the item's Directory.
            _roles =
                new AutomaticObservableCollection<IRole>(new ObservableList<IRole>());
            _roles.ItemAdded += RolesItemAdded;
            _roles.ItemRemoved += RolesItemRemoved;

            _users =
                new AutomaticObservableCollection<IUser>(new ObservableList<IUser>());
            _users.ItemAdded += UsersItemAdded;
            _users.ItemRemoved += UsersItemRemoved;

            // Runs after both collections and their handlers exist, so initialization code can
            // rely on them.
            PartialClassInitializer<UserDirectoryBase>.Initialize(this);
        }

        /// <summary>
        /// Alias is mapped as unique and non-null, so two directories cannot share an alias once
        /// saved.
        /// </summary>
        [Castle.ActiveRecord.PropertyAttribute(ColumnType = "String",
             Access = (Castle.ActiveRecord.PropertyAccess)5, NotNull = true,
             Unique = true, Default = "unnamed")]
        public virtual string Alias
        {
            get
            {
                return _alias;
            }
            set
            {
                // Strings compare by value here, so assigning equal text raises no notification.
                // Every setter below follows the same compare-then-notify pattern.
                if (_alias != value)
                {
                    _alias = value;
                    NotifyPropertyChanged("Alias");
                }
            }
        }

        /// <summary>
        /// Allow us to use the credentials of the executing assembly.
        /// </summary>
        [Castle.ActiveRecord.PropertyAttribute(ColumnType = "Boolean",
             Access = (Castle.ActiveRecord.PropertyAccess)5,
             NotNull = true, Default = "false")]
        public virtual bool AllowDefaultCredentials
        {
            get
            {
                return _allowDefaultCredentials;
            }
            set
            {
                if (_allowDefaultCredentials != value)
                {
                    _allowDefaultCredentials = value;
                    NotifyPropertyChanged("AllowDefaultCredentials");
                }
            }
        }

        [Castle.ActiveRecord.PropertyAttribute(ColumnType = "Boolean",
             Access = (Castle.ActiveRecord.PropertyAccess)5,
             NotNull = true, Default = "false")]
        public virtual bool AllowPasswordChanges
        {
            get
            {
                return _allowPasswordChanges;
            }
            set
            {
                if (_allowPasswordChanges != value)
                {
                    _allowPasswordChanges = value;
                    NotifyPropertyChanged("AllowPasswordChanges");
                }
            }
        }

        /// <summary>
        /// The enum is stored through the custom user type named in ColumnType, with "Negotiate" as
        /// the column default.
        /// </summary>
        [Castle.ActiveRecord.PropertyAttribute(
             ColumnType =
                 "BeltaTor.Model.IdentityModelEnumStringUserTypePleasant_Identity_DirectoryServices_DirectoryAuthType, BeltaTor",
             Access = (Castle.ActiveRecord.PropertyAccess)5,
             NotNull = true, Default = "Negotiate")]
        public virtual DirectoryAuthType AuthType
        {
            get
            {
                return _authType;
            }
            set
            {
                if (_authType != value)
                {
                    _authType = value;
                    NotifyPropertyChanged("AuthType");
                }
            }
        }

        [Castle.ActiveRecord.PropertyAttribute(ColumnType = "Boolean",
             Access = (Castle.ActiveRecord.PropertyAccess)5,
             NotNull = true, Default = "false")]
        public virtual bool AutoImport
        {
            get
            {
                return _autoImport;
            }
            set
            {
                if (_autoImport != value)
                {
                    _autoImport = value;
                    NotifyPropertyChanged("AutoImport");
                }
            }
        }

        /// <summary>
        /// LDAP or MS AD?  
        /// </summary>
        [Castle.ActiveRecord.PropertyAttribute(ColumnType = "String",
             Access = (Castle.ActiveRecord.PropertyAccess)5,
             NotNull = true)]
        public virtual string ConnectionType
        {
            get
            {
                return _connectionType;
            }
            set
            {
                if (_connectionType != value)
                {
                    _connectionType = value;
                    NotifyPropertyChanged("ConnectionType");
                }
            }
        }

        /// <summary>
        /// Non-null with a column default of "default".
        /// </summary>
        [Castle.ActiveRecord.PropertyAttribute(ColumnType = "String",
             Access = (Castle.ActiveRecord.PropertyAccess)5, NotNull = true,
             Default = "default")]
        public virtual string Host
        {
            get
            {
                return _host;
            }
            set
            {
                if (_host != value)
                {
                    _host = value;
                    NotifyPropertyChanged("Host");
                }
            }
        }

        /// <summary>
        /// Like Alias, Name is unique and non-null with default "unnamed".
        /// </summary>
        [Castle.ActiveRecord.PropertyAttribute(ColumnType = "String",
             Access = (Castle.ActiveRecord.PropertyAccess)5, NotNull = true,
             Unique = true, Default = "unnamed")]
        public virtual string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Stored in obfuscation
        /// </summary>
        [Castle.ActiveRecord.PropertyAttribute(ColumnType = "BinaryBlob",
             Access = (Castle.ActiveRecord.PropertyAccess)5)]
        public virtual byte[] Password
        {
            get
            {
                return _password;
            }
            set
            {
                // Arrays compare by reference, so a new array with identical bytes still raises a
                // notification. Changing bytes inside the current array raises none.
                if (_password != value)
                {
                    _password = value;
                    NotifyPropertyChanged("Password");
                }
            }
        }

        /// <summary>
        /// 0 denotes default
        /// </summary>
        [Castle.ActiveRecord.PropertyAttribute(ColumnType = "Int32",
             Access = (Castle.ActiveRecord.PropertyAccess)5,
             NotNull = true, Default = "0")]
        public virtual int Port
        {
            get
            {
                return _port;
            }
            set
            {
                if (_port != value)
                {
                    _port = value;
                    NotifyPropertyChanged("Port");
                }
            }
        }

        /// <summary>
        /// StringClob maps to a large text column, and Schema may be null because NotNull is not
        /// set.
        /// </summary>
        [Castle.ActiveRecord.PropertyAttribute(ColumnType = "StringClob",
             Access = (Castle.ActiveRecord.PropertyAccess)5)]
        public virtual string Schema
        {
            get
            {
                return _schema;
            }
            set
            {
                if (_schema != value)
                {
                    _schema = value;
                    NotifyPropertyChanged("Schema");
                }
            }
        }

        /// <summary>
        /// SyncFields and SyncGroups share the same enum user type and the same column default,
        /// "Automatic".
        /// </summary>
        [Castle.ActiveRecord.PropertyAttribute(
             ColumnType =
                 "BeltaTor.Model.IdentityModelEnumStringUserTypePleasant_Identity_DirectoryServices_DirectorySyncStatus, BeltaTor",
             Access = (Castle.ActiveRecord.PropertyAccess)5,
             NotNull = true, Default = "Automatic")]
        public virtual DirectorySyncStatus SyncFields
        {
            get
            {
                return _syncFields;
            }
            set
            {
                if (_syncFields != value)
                {
                    _syncFields = value;
                    NotifyPropertyChanged("SyncFields");
                }
            }
        }

        [Castle.ActiveRecord.PropertyAttribute(
             ColumnType =
                 "BeltaTor.Model.IdentityModelEnumStringUserTypePleasant_Identity_DirectoryServices_DirectorySyncStatus, BeltaTor",
             Access = (Castle.ActiveRecord.PropertyAccess)5,
             NotNull = true, Default = "Automatic")]
        public virtual DirectorySyncStatus SyncGroups
        {
            get
            {
                return _syncGroups;
            }
            set
            {
                if (_syncGroups != value)
                {
                    _syncGroups = value;
                    NotifyPropertyChanged("SyncGroups");
                }
            }
        }

        /// <summary>
        /// if not using default credentials.
        /// </summary>
        [Castle.ActiveRecord.PropertyAttribute(ColumnType = "String",
             Access = (Castle.ActiveRecord.PropertyAccess)5)]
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
                    NotifyPropertyChanged("Username");
                }
            }
        }

        /// <summary>
        /// Only the flag is stored; the port stays whatever Port holds.
        /// </summary>
        [Castle.ActiveRecord.PropertyAttribute(ColumnType = "Boolean",
             Access = (Castle.ActiveRecord.PropertyAccess)5,
             NotNull = true, Default = "false")]
        public virtual bool UseSSL
        {
            get
            {
                return _useSSL;
            }
            set
            {
                if (_useSSL != value)
                {
                    _useSSL = value;
                    NotifyPropertyChanged("UseSSL");
                }
            }
        }

        /// <summary>
        /// Gets or replaces the list inside the _roles wrapper. The wrapper object itself stays the
        /// same, so the instance returned by Roles does not change.
        /// </summary>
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

        #region IUserDirectory Members

        /// <summary>
        /// List of Roles assigned to this user directory
        /// </summary>
        [Castle.ActiveRecord.HasManyAttribute(typeof(Role),
             CustomAccess = "BeltaTor.Model.IdentityModelInternalPropertyAccessor, BeltaTor",
             ColumnKey = "DirectoryId", CollectionType = typeof(ObservableBagType<IRole>),
             Inverse = true, Lazy = true, OptimisticLock = false, RelationType
            =
            Castle.ActiveRecord.RelationType.Bag)]
        public virtual IObservableList<IRole> Roles
        {
            // Returns the wrapper rather than _roles.List, so additions and removals made through
            // Roles raise ItemAdded and ItemRemoved.
            get
            {
                return _roles;
            }
        }

        #endregion

        private void RolesItemAdded(IRole item)
        {
            // Keeps the item's back-reference in step with the collection. The cast requires the
            // runtime object to be a UserDirectory.
            item.Directory = (UserDirectory)this;
        }

        private void RolesItemRemoved(IRole item)
        {
            // Clears the back-reference so a removed role no longer points at this directory.
            item.Directory = null;
        }

        private AutomaticObservableCollection<IUser> _users;

        /// <summary>
        /// Same role as RolesInternal, but for the _users wrapper.
        /// </summary>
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

        #region IUserDirectory Members

        /// <summary>
        /// A list of Users who are active in this Directory.
        /// </summary>
        [Castle.ActiveRecord.HasManyAttribute(typeof(User),
             CustomAccess = "BeltaTor.Model.IdentityModelInternalPropertyAccessor, BeltaTor",
             ColumnKey = "DirectoryId", CollectionType = typeof(ObservableBagType<IUser>),
             Inverse = true, Lazy = true, OptimisticLock = false, RelationType
            =
            Castle.ActiveRecord.RelationType.Bag)]
        public virtual IObservableList<IUser> Users
        {
            get
            {
                // As with Roles, the wrapper is returned so membership changes update each user's
                // Directory.
                return _users;
            }
        }

        #endregion

        private void UsersItemAdded(IUser item)
        {
            // A user added to Users gets this directory as its Directory.
            item.Directory = (UserDirectory)this;
        }

        private void UsersItemRemoved(IUser item)
        {
            // A user removed from Users has its Directory set to null.
            item.Directory = null;
        }

        public override bool Equals(object obj)
        {
            // Equality is decided by EntityHelper.EntityReferenceEquals, not by object reference.
            return EntityHelper.EntityReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            // The hash comes from the base class, separate from the EntityHelper check that Equals
            // uses.
            return base.GetHashCode();
        }

        public static bool operator ==(UserDirectoryBase a, UserDirectoryBase b)
        {
            // Typed comparisons use the same EntityHelper check as Equals, so == and Equals agree
            // for UserDirectoryBase operands.
            return EntityHelper.EntityReferenceEquals(a, b);
        }

        public static bool operator !=(UserDirectoryBase a, UserDirectoryBase b)
        {
            // Defined as the negation of ==, so the two operators never disagree.
            return !(a == b);
        }

        #region IUserDirectory Members

        public virtual string PlainTextPassword
        {
            get
            {
                // A null array and a zero-length array both read back as null. For example,
                // Password = new byte[0] gives PlainTextPassword == null without calling the
                // decoder.
                if (Password == null || !Password.Any())
                {
                    return null;
                }
                // Any non-empty array is passed to the decoder and the resulting string is
                // returned.
                return Obfuscation.DeobfuscateToString(Password);
            }
            set
            {
                // Always assigns through the Password setter, so the bytes and its change
                // notification come from the Password rules above.
                Password = Obfuscation.ObfuscateToBytes(value);
            }
        }

        #endregion

        [PartialClassInitializerAttribute]
        protected virtual void Initialize()
        {
            // _connectionType starts as null, so this assignment differs from it and raises a
            // ConnectionType change notification.
            this.ConnectionType = "DefaultLdap";
        }
    }
}
