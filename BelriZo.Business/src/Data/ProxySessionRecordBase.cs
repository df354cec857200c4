namespace BelriZo.Business.Data {
    using System;
    using System.Collections.Generic;
    using Castle.ActiveRecord;
    using SelviTia.Support;
    using Pleasant.VirtualFileSystem;
    using Pleasant.Watchers;
    using Wpf = SelviTia.Support.Wpf;
    /// <summary>
    /// Log entry for one proxy session: times, type, optional user and credential, and name text
    /// stored alongside the references.
    /// </summary>
    public abstract class ProxySessionRecordBase : ModellerRecordBase, IProxySessionRecord
    {
        public const string CredentialNameProperty = "CredentialName";
        public const string KeyProperty = "Key";
        public const string TimeEndedProperty = "TimeEnded";
        public const string TimeStartedProperty = "TimeStarted";
        public const string TypeProperty = "Type";
        public const string UsernameProperty = "Username";
        public const string CredentialProperty = "Credential";
        public const string UserProperty = "User";
        /// <summary>
        /// Creates a new instance of <see cref="ProxySessionRecordBase"/>.
        /// </summary>
        public ProxySessionRecordBase()
        {
            PartialClassInitializer<ProxySessionRecordBase>.Initialize(this);
        }
        /// <summary>
        /// Kept apart from Credential; setting Credential never updates this name, so it stays as
        /// written.
        /// </summary>
        private string _credentialName;
        /// <summary>
        /// The name of the credential for this session.
        /// </summary>
        [PropertyAttribute(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string CredentialName
        {
            get
            {
                return _credentialName;
            }
            set
            {
                if (_credentialName != value)
                {
                    _credentialName = value;
                    NotifyPropertyChanged(CredentialNameProperty);
                }
            }
        }
        private byte[] _key;
        /// <summary>
        /// Session key.
        /// </summary>
        [PropertyAttribute(ColumnType = "BinaryBlob", Access = PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual byte[] Key
        {
            get
            {
                return _key;
            }
            set
            {
                // Arrays compare by reference. A new array with the same bytes still counts as a
                // change, and editing the current array in place raises no notification.
                if (_key != value)
                {
                    _key = value;
                    NotifyPropertyChanged(KeyProperty);
                }
            }
        }
        /// <summary>
        /// Nullable, with nothing enforcing TimeEnded after TimeStarted.
        /// </summary>
        private DateTimeOffset? _timeEnded;
        /// <summary>
        /// The time the session ended or <c>null</c>.
        /// </summary>
        [PropertyAttribute(ColumnType = "SelviTia.Support.UserTypes.DateTimeOffsetUtcUserType, SelviTia.Support", Access = PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual DateTimeOffset? TimeEnded
        {
            get
            {
                return _timeEnded;
            }
            set
            {
                // DateTimeOffset equality compares instants. Moving to the same instant with
                // another offset is treated as no change, so the stored offset stays as it was.
                if (_timeEnded != value)
                {
                    _timeEnded = value;
                    NotifyPropertyChanged(TimeEndedProperty);
                }
            }
        }
        private DateTimeOffset? _timeStarted;
        /// <summary>
        /// The time the session occurred (or began) or <c>null</c>.
        /// </summary>
        [PropertyAttribute(ColumnType = "SelviTia.Support.UserTypes.DateTimeOffsetUtcUserType, SelviTia.Support", Access = PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual DateTimeOffset? TimeStarted
        {
            get
            {
                return _timeStarted;
            }
            set
            {
                // Same instant-based comparison as TimeEnded; only a different instant replaces
                // the value.
                if (_timeStarted != value)
                {
                    _timeStarted = value;
                    NotifyPropertyChanged(TimeStartedProperty);
                }
            }
        }
        private ProxySessionType? _type;
        /// <summary>
        /// The method of authentication to use with the session.
        /// </summary>
        [PropertyAttribute(ColumnType = "BelriZo.Business.Data.BelriZoModelEnumStringUserTypeProxySessionType, BelriZo.Business", Access = PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual ProxySessionType? Type
        {
            get
            {
                return _type;
            }
            set
            {
                // Lifted comparison, so null and each enum member count as distinct values.
                if (_type != value)
                {
                    _type = value;
                    NotifyPropertyChanged(TypeProperty);
                }
            }
        }
        private string _username;
        /// <summary>
        /// The optional username for the session.
        /// </summary>
        [PropertyAttribute(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string Username
        {
            get
            {
                return _username;
            }
            set
            {
                // String compare by value; kept apart from User, so changing User never changes
                // this text.
                if (_username != value)
                {
                    _username = value;
                    NotifyPropertyChanged(UsernameProperty);
                }
            }
        }
        /// <summary>
        /// Nullable mapping, unlike the post and redirect URL records.
        /// </summary>
        private ICredential _credential;
        /// <summary>
        /// The credential used for the session. Can be <c>null</c> (<c>Nothing</c>) if <see cref="Type"/> is <see cref="ProxySessionType.RootCertificate"/> and <see cref="ProxyRootCertificateOrCredential"/> is true.
        /// </summary>
        [BelongsTo("CredentialId", Access = PropertyAccess.FieldCamelcaseUnderscore, Type = typeof(Credential))]
        public virtual ICredential Credential
        {
            get
            {
                return _credential;
            }
            set
            {
                // Goes through SetCredential so the credential's ProxySessionRecords list stays in
                // step.
                SetCredential(value, SetOptions.Default);
            }
        }
        private IUser _user;
        /// <summary>
        /// <see cref="User"/> can be used to log into the proxy server.
        /// </summary>
        [BelongsTo("UserId", Access = PropertyAccess.FieldCamelcaseUnderscore, Type = typeof(User))]
        public virtual IUser User
        {
            get
            {
                return _user;
            }
            set
            {
                // Goes through SetUser; User and Credential are linked independently, and setting
                // one never touches the other.
                SetUser(value, SetOptions.Default);
            }
        }
        /// <summary>
        /// Sets the value of <see cref="Credential"/>.
        /// </summary>
        /// <param name="value">A value to set.</param>
        /// <param name="options">The options for <paramref name="value"/>.</param>
        public virtual void SetCredential(ICredential value, SetOptions options)
        {
            // Reference comparison; setting the same credential is a no-op with no notification.
            if ((object)_credential != (object)value)
            {
                ICredential oldValue = _credential;
                // Field first, so a callback setting the same credential stops at the check above.
                _credential = value;
                // Bidirectional False changes only the field and notification. Otherwise the record
                // moves between the old and new credentials' ProxySessionRecords lists.
                if (options.Bidirectional != BooleanOrDefault.False)
                {
                    // Contains guards keep the record in each list at most once.
                    if (oldValue != null && oldValue.ProxySessionRecords.Contains((IProxySessionRecord)this))
                    {
                        oldValue.ProxySessionRecords.Remove((IProxySessionRecord)this);
                    }
                    if (value != null && !value.ProxySessionRecords.Contains((IProxySessionRecord)this))
                    {
                        value.ProxySessionRecords.Add((IProxySessionRecord)this);
                    }
                }
                // Raised once, after both lists are updated.
                NotifyPropertyChanged(CredentialProperty);
            }
        }
        /// <summary>
        /// Sets the value of <see cref="User"/>.
        /// </summary>
        /// <param name="value">A value to set.</param>
        /// <param name="options">The options for <paramref name="value"/>.</param>
        public virtual void SetUser(IUser value, SetOptions options)
        {
            // Reference comparison; setting the same user is a no-op with no notification.
            if ((object)_user != (object)value)
            {
                IUser oldValue = _user;
                // Field first, so a callback setting the same user stops at the check above.
                _user = value;
                // Bidirectional False changes only the field and notification. Otherwise the record
                // moves between the old and new users' ProxySessionRecords lists.
                if (options.Bidirectional != BooleanOrDefault.False)
                {
                    // Contains guards keep the record in each user's list at most once.
                    if (oldValue != null && oldValue.ProxySessionRecords.Contains((IProxySessionRecord)this))
                    {
                        oldValue.ProxySessionRecords.Remove((IProxySessionRecord)this);
                    }
                    if (value != null && !value.ProxySessionRecords.Contains((IProxySessionRecord)this))
                    {
                        value.ProxySessionRecords.Add((IProxySessionRecord)this);
                    }
                }
                // Raised once, after both users' lists are updated.
                NotifyPropertyChanged(UserProperty);
            }
        }
        /// <summary>
        /// Determines whether the specified object is equal to the current object
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        /// <remarks>
        /// This checks only for object (reference) equality. Equality by primary key can be used
        /// in custom code, when needed.
        /// </remarks>
        public override bool Equals(object obj)
        {
            return EntityHelper.EntityReferenceEquals(this, obj);
        }
        /// <summary>
        /// Serves as a hash function for a particular type. IsTransient to calling GetHashCode should be considered as a
        /// buggy operation and calls to this method should be avoided for IsTransient instances.
        /// </summary>
        /// <returns>A hash code for the current Object.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// Implements the operator ==
        /// </summary>
        /// <param name="a">A to perform equality test with</param>
        /// <param name="b">B to perform equality test with</param>
        /// <returns>result of equality operator</returns>
        public static bool operator ==(ProxySessionRecordBase a, ProxySessionRecordBase b)
        {
            return EntityHelper.EntityReferenceEquals(a, b);
        }
        /// <summary>
        /// Implements the operator !=
        /// </summary>
        /// <param name="a">A to perform inequality test with</param>
        /// <param name="b">B to perform inequality test with</param>
        /// <returns>result of inequality operator</returns>
        public static bool operator !=(ProxySessionRecordBase a, ProxySessionRecordBase b)
        {
            return !(a == b);
        }
    }
}
