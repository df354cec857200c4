namespace BelriZo.Business.Data {
    using System;
    using System.Collections.Generic;
    using Castle.ActiveRecord;
    using SelviTia.Support;
    using Pleasant.VirtualFileSystem;
    using Pleasant.Watchers;
    using Wpf = SelviTia.Support.Wpf;
    /// <summary>
    /// Redirect URL tied to a stored credential. The mapping requires both Url and Credential
    /// before the record can be saved.
    /// </summary>
    public abstract class ProxyRedirectUrlBase : ModellerRecordBase, IProxyRedirectUrl
    {
        public const string UrlProperty = "Url";
        public const string CredentialProperty = "Credential";
        /// <summary>
        /// Creates a new instance of <see cref="ProxyRedirectUrlBase"/>.
        /// </summary>
        public ProxyRedirectUrlBase()
        {
            PartialClassInitializer<ProxyRedirectUrlBase>.Initialize(this);
        }
        private string _url;
        /// <summary>
        /// A URL to which redirects can not occur.
        /// </summary>
        [PropertyAttribute(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
        public virtual string Url
        {
            get
            {
                return _url;
            }
            set
            {
                // String compare by value; equal text raises no notification.
                if (_url != value)
                {
                    _url = value;
                    // Null passes this setter, but the column is mapped not-null, so it fails when
                    // the record is saved.
                    NotifyPropertyChanged(UrlProperty);
                }
            }
        }
        private ICredential _credential;
        /// <summary>
        /// The credential to use when redirecting to another site from <see cref="Url"/>.
        /// </summary>
        [BelongsTo("CredentialId", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true, Type = typeof(Credential))]
        public virtual ICredential Credential
        {
            get
            {
                return _credential;
            }
            set
            {
                // Goes through SetCredential so the credential's ProxyRedirectUrls list stays in
                // step.
                SetCredential(value, SetOptions.Default);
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
                // Bidirectional False leaves both ProxyRedirectUrls lists alone. Any other value
                // moves this URL from the old credential's list to the new one's.
                if (options.Bidirectional != BooleanOrDefault.False)
                {
                    // Contains guards keep the URL in a list at most once.
                    if (oldValue != null && oldValue.ProxyRedirectUrls.Contains((IProxyRedirectUrl)this))
                    {
                        oldValue.ProxyRedirectUrls.Remove((IProxyRedirectUrl)this);
                    }
                    if (value != null && !value.ProxyRedirectUrls.Contains((IProxyRedirectUrl)this))
                    {
                        value.ProxyRedirectUrls.Add((IProxyRedirectUrl)this);
                    }
                }
                // Null is accepted and only detaches from the old credential; saving then fails
                // the not-null mapping.
                NotifyPropertyChanged(CredentialProperty);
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
        public static bool operator ==(ProxyRedirectUrlBase a, ProxyRedirectUrlBase b)
        {
            return EntityHelper.EntityReferenceEquals(a, b);
        }
        /// <summary>
        /// Implements the operator !=
        /// </summary>
        /// <param name="a">A to perform inequality test with</param>
        /// <param name="b">B to perform inequality test with</param>
        /// <returns>result of inequality operator</returns>
        public static bool operator !=(ProxyRedirectUrlBase a, ProxyRedirectUrlBase b)
        {
            return !(a == b);
        }
    }
}
