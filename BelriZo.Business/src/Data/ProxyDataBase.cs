namespace BelriZo.Business.Data {
    using System;
    using System.Collections.Generic;
    using Castle.ActiveRecord;
    using SelviTia.Support;
    using Pleasant.VirtualFileSystem;
    using Pleasant.Watchers;
    using Wpf = SelviTia.Support.Wpf;
    /// <summary>
    /// Extra POST data for proxied sites. A null User or a null Domain widens the record to all
    /// users or all domains.
    /// </summary>
    public abstract class ProxyDataBase : ModellerRecordBase, IProxyData
    {
        public const string DomainProperty = "Domain";
        public const string PostDataProperty = "PostData";
        public const string PostDataInvalidProperty = "PostDataInvalid";
        public const string UserProperty = "User";
        /// <summary>
        /// Creates a new instance of <see cref="ProxyDataBase"/>.
        /// </summary>
        public ProxyDataBase()
        {
            PartialClassInitializer<ProxyDataBase>.Initialize(this);
        }
        private string _domain;
        /// <summary>
        /// The name of the domain, such as "www.example.com". If <c>null</c> (Nothing in Visual Basic), the data in this record applies to all domains.
        /// </summary>
        [PropertyAttribute(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string Domain
        {
            get
            {
                return _domain;
            }
            set
            {
                // Strings compare by value, and null and the empty string count as different. Only
                // null carries the "all domains" meaning given above.
                if (_domain != value)
                {
                    _domain = value;
                    NotifyPropertyChanged(DomainProperty);
                }
            }
        }
        private string _postData;
        /// <summary>
        /// Additional data to send in POST messages to websites to be proxied.
        /// </summary>
        [PropertyAttribute(ColumnType = "StringClob", Access = PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string PostData
        {
            get
            {
                return _postData;
            }
            set
            {
                if (_postData != value)
                {
                    _postData = value;
                    NotifyPropertyChanged(PostDataProperty);
                }
            }
        }
        /// <summary>
        /// Mapped not-null; a new record starts as false, so its PostData counts as complete until
        /// this is set.
        /// </summary>
        private bool _postDataInvalid;
        /// <summary>
        /// If <c>true</c>, the data in <see cref="PostData"/> is not complete and must be combined with data provided by the end user.
        /// </summary>
        [PropertyAttribute(ColumnType = "Boolean", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
        public virtual bool PostDataInvalid
        {
            get
            {
                return _postDataInvalid;
            }
            set
            {
                if (_postDataInvalid != value)
                {
                    _postDataInvalid = value;
                    NotifyPropertyChanged(PostDataInvalidProperty);
                }
            }
        }
        private IUser _user;
        /// <summary>
        /// The user for whom these instructions are given. Can be <c>null</c> (<c>Nothing</c>) if these instructions apply to all users.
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
                // Goes through SetUser with default options so that the user's ProxyDatas
                // collection stays in step.
                SetUser(value, SetOptions.Default);
            }
        }
        /// <summary>
        /// Sets the value of <see cref="User"/>.
        /// </summary>
        /// <param name="value">A value to set.</param>
        /// <param name="options">The options for <paramref name="value"/>.</param>
        public virtual void SetUser(IUser value, SetOptions options)
        {
            // Reference comparison through object casts; assigning the current user does nothing
            // and raises no notification.
            if ((object)_user != (object)value)
            {
                IUser oldValue = _user;
                // Field first. A callback from Add or Remove that sets the same user returns early
                // at the check above.
                _user = value;
                // With Bidirectional False, only the field and notification change; otherwise the
                // record is moved between the old and new users' ProxyDatas lists.
                if (options.Bidirectional != BooleanOrDefault.False)
                {
                    // Contains guards keep the record in a user's list at most once.
                    if (oldValue != null && oldValue.ProxyDatas.Contains((IProxyData)this))
                    {
                        oldValue.ProxyDatas.Remove((IProxyData)this);
                    }
                    if (value != null && !value.ProxyDatas.Contains((IProxyData)this))
                    {
                        value.ProxyDatas.Add((IProxyData)this);
                    }
                }
                // Raised once after both users' lists are updated; a null user removes the record
                // from the old list only.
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
        public static bool operator ==(ProxyDataBase a, ProxyDataBase b)
        {
            return EntityHelper.EntityReferenceEquals(a, b);
        }
        /// <summary>
        /// Implements the operator !=
        /// </summary>
        /// <param name="a">A to perform inequality test with</param>
        /// <param name="b">B to perform inequality test with</param>
        /// <returns>result of inequality operator</returns>
        public static bool operator !=(ProxyDataBase a, ProxyDataBase b)
        {
            return !(a == b);
        }
    }
}
