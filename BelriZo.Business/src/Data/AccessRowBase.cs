using System;
using System.Collections.Generic;
using System.Linq;
using Castle.ActiveRecord;
using SelviTia.Support.UserTypes;
using Pleasant.Processing;
using BeltaTor.Model;
using MelveTec;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using Pleasant.Templating;
using Pleasant.Watchers;
using Pleasant.VirtualFileSystem;
namespace BelriZo.Business.Data
{
    /// <summary>
    /// Model-generated base class for AccessRow
    /// </summary>
    public abstract class AccessRowBase :
        ModellerRecordBase,
        IAccessRow,
        IAuditNamed
    {
        private System.Nullable<System.DateTimeOffset> _accessExpiry;
        public const string AccessExpiryProperty = "AccessExpiry";
        private ICredentialObject _credentialObject;
        public const string CredentialObjectProperty = "CredentialObject";
        private IPermissionSet _permissionSet;
        public const string PermissionSetProperty = "PermissionSet";
        private IRole _role;
        public const string RoleProperty = "Role";
        private IUser _user;
        public const string UserProperty = "User";

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessRowBase" /> class.
        /// </summary>
        public AccessRowBase()
        {
            PartialClassInitializer<AccessRowBase>.Initialize(this);
        }


        #region SELVITIA GENERATED PROPERTIES

        /// <summary>
        /// Gets or sets the AccessExpiry value.
        /// </summary>
        [Property(ColumnType = "SelviTia.Support.UserTypes.DateTimeOffsetUtcUserType, SelviTia.Support", Access = PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual System.Nullable<System.DateTimeOffset> AccessExpiry
        {
            get { return _accessExpiry; }
            set
            {
                // Lifted comparison on the nullable: null to null counts as unchanged, null to a
                // value counts as a change. Only a real change raises a notification.
                if (_accessExpiry != value)
                {
                    _accessExpiry = value;
                    NotifyPropertyChanged(AccessExpiryProperty);
                 }
            }
        }

        /// <summary>
        /// Gets or sets the CredentialObject instance.
        /// </summary>
        [BelongsTo("CredentialObjectId", Type=typeof(CredentialObject), Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual ICredentialObject CredentialObject
        {
            get { return _credentialObject; }
            set
            {
                SetCredentialObject(value, SetOptions.Default);
            }
        }

        /// <summary>
        /// Sets the value of the CredentialObject property
        /// </summary>
        public virtual void SetCredentialObject(ICredentialObject value, SetOptions options)
        {
            // Reassigning the same instance does nothing: no collection changes and no
            // notification. This also ends the round trip if adding to the other side's AccessRows
            // sets this property again.
            if (!ReferenceEquals(_credentialObject, value))
            {
                var old = _credentialObject;
                // The field is set before the collections are touched, so code reacting to those
                // collection changes already reads the new credential object.
                _credentialObject = value;
                // Bidirectional False means the caller keeps the other side in step itself, so
                // AccessRows is left alone. True and Default both sync it here.
                if (options.Bidirectional != BooleanOrDefault.False)
                {
                    // The Contains checks keep each AccessRows free of duplicates and skip
                    // removing a row that is not there.
                    if (old != null && old.AccessRows.Contains(this)) old.AccessRows.Remove(this);
                    if (value != null && !value.AccessRows.Contains(this)) value.AccessRows.Add(this);
                }
                // Raised last, after both collections reflect the new link.
                NotifyPropertyChanged(CredentialObjectProperty);
            }
        }

        /// <summary>
        /// Gets or sets the PermissionSet instance.
        /// </summary>
        [BelongsTo("PermissionSetId", Type=typeof(PermissionSet), Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual IPermissionSet PermissionSet
        {
            get { return _permissionSet; }
            set
            {
                SetPermissionSet(value, SetOptions.Default);
            }
        }

        /// <summary>
        /// Sets the value of the PermissionSet property
        /// </summary>
        public virtual void SetPermissionSet(IPermissionSet value, SetOptions options)
        {
            if (!ReferenceEquals(_permissionSet, value))
            {
                var old = _permissionSet;
                _permissionSet = value;
                // Same sync rules as SetCredentialObject, applied to the permission set's
                // AccessRows.
                if (options.Bidirectional != BooleanOrDefault.False)
                {
                    if (old != null && old.AccessRows.Contains(this)) old.AccessRows.Remove(this);
                    if (value != null && !value.AccessRows.Contains(this)) value.AccessRows.Add(this);
                }
                NotifyPropertyChanged(PermissionSetProperty);
            }
        }

        /// <summary>
        /// Gets or sets the Role instance.
        /// </summary>
        [BelongsTo("RoleId", Type=typeof(Role), Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual IRole Role
        {
            get { return _role; }
            set
            {
                SetRole(value, SetOptions.Default);
            }
        }

        /// <summary>
        /// Sets the value of the Role property
        /// </summary>
        public virtual void SetRole(IRole value, SetOptions options)
        {
            if (!ReferenceEquals(_role, value))
            {
                var old = _role;
                _role = value;
                // Same sync rules as SetCredentialObject, applied to the role's AccessRows.
                if (options.Bidirectional != BooleanOrDefault.False)
                {
                    if (old != null && old.AccessRows.Contains(this)) old.AccessRows.Remove(this);
                    if (value != null && !value.AccessRows.Contains(this)) value.AccessRows.Add(this);
                }
                NotifyPropertyChanged(RoleProperty);
            }
        }

        /// <summary>
        /// Gets or sets the User instance.
        /// </summary>
        [BelongsTo("UserId", Type=typeof(User), Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual IUser User
        {
            get { return _user; }
            set
            {
                SetUser(value, SetOptions.Default);
            }
        }

        /// <summary>
        /// Sets the value of the User property
        /// </summary>
        public virtual void SetUser(IUser value, SetOptions options)
        {
            if (!ReferenceEquals(_user, value))
            {
                var old = _user;
                _user = value;
                // Same sync rules as SetCredentialObject, applied to the user's AccessRows.
                if (options.Bidirectional != BooleanOrDefault.False)
                {
                    if (old != null && old.AccessRows.Contains(this)) old.AccessRows.Remove(this);
                    if (value != null && !value.AccessRows.Contains(this)) value.AccessRows.Add(this);
                }
                NotifyPropertyChanged(UserProperty);
            }
        }
        #endregion

        #region SELVITIA GENERATED SUPPORT

        /// <summary>
        /// Compares AccessRow instances.
        /// </summary>
        /// <returns>True if the two instances are equal, false if not.</returns>
        public override bool Equals(object obj)
        {
            return EntityHelper.EntityReferenceEquals(this, obj);
        }

        /// <summary>
        /// Custom, AccessRow specific iplementation of GetHashCode.
        /// </summary>
        /// <returns>A hashcode of the instance.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Custom, AccessRow specific implementation of the equals operator.
        /// </summary>
        public static bool operator ==(AccessRowBase a, AccessRowBase b)
        {
            return EntityHelper.EntityReferenceEquals(a, b);
        }

        /// <summary>
        /// Custom, AccessRow specific implementation of the not equals operator.
        /// </summary>
        public static bool operator !=(AccessRowBase a, AccessRowBase b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Gets the audit identifier that identifies this entity type
        /// </summary>
        public virtual Guid AuditId
        {
            get
            {
                // The audit id is this row's own entity Id, while AuditName comes from the linked
                // credential object.
                return Id;
            }
        }

        /// <summary>
        /// Gets the audit name that identifies this type to users
        /// </summary>
        public virtual string AuditName
        {
            get
            {
                // Opens its own DataScope on every read, so each call costs a repository lookup.
                // It reloads the credential object by Id rather than using the held reference.
                using (var dataScope = new DataScope())
                {
                    // A row with no credential object has no audit name. The scope is still
                    // disposed on this return.
                    if (CredentialObject == null)
                        return null;

                    var realObj = dataScope.Repository.SingleOrDefault<ICredentialObject>(CredentialObject.Id);

                    // Null when the credential object is no longer found. The cast throws
                    // InvalidCastException if the loaded object does not implement IAuditNamed.
                    return realObj == null ? null : ((IAuditNamed)realObj).AuditName;
                }
            }
        }
        #endregion
    }
}
