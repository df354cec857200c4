namespace BelriZo.Business.Data {
    using System;
    using Castle.ActiveRecord;
    using SelviTia.Support;
    using Pleasant.VirtualFileSystem;
    using Pleasant.Watchers;
    using Wpf = SelviTia.Support.Wpf;
    /// <summary>
    /// Holds the proxy's root certificate and its key as text. Both columns are nullable, and each
    /// can be set on its own.
    /// </summary>
    public abstract class ProxyRootCertificateBase : ModellerRecordBase, IProxyRootCertificate
    {
        public const string CertificateProperty = "Certificate";
        public const string KeyProperty = "Key";
        /// <summary>
        /// Creates a new instance of <see cref="ProxyRootCertificateBase"/>.
        /// </summary>
        public ProxyRootCertificateBase()
        {
            PartialClassInitializer<ProxyRootCertificateBase>.Initialize(this);
        }
        /// <summary>
        /// Mapped as StringClob so the whole PEM text, with its header lines and line breaks, is
        /// kept in one column.
        /// </summary>
        private string _certificate;
        /// <summary>
        /// A PEM-encoded certificate.
        /// </summary>
        [PropertyAttribute(ColumnType = "StringClob", Access = PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string Certificate
        {
            get
            {
                return _certificate;
            }
            set
            {
                // Compared by value: identical PEM text raises nothing, while text that differs
                // only in line endings counts as a change.
                if (_certificate != value)
                {
                    _certificate = value;
                    NotifyPropertyChanged(CertificateProperty);
                }
            }
        }
        /// <summary>
        /// Nothing here checks that Key belongs to Certificate. Each raises its own notification,
        /// so a reader can see one updated before the other.
        /// </summary>
        private string _key;
        /// <summary>
        /// A PEM-encoded RSA key or PKCS8-encoded key.
        /// </summary>
        [PropertyAttribute(ColumnType = "StringClob", Access = PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string Key
        {
            get
            {
                return _key;
            }
            set
            {
                // Same value comparison as Certificate; reassigning identical text raises no
                // notification.
                if (_key != value)
                {
                    _key = value;
                    NotifyPropertyChanged(KeyProperty);
                }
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
        public static bool operator ==(ProxyRootCertificateBase a, ProxyRootCertificateBase b)
        {
            return EntityHelper.EntityReferenceEquals(a, b);
        }
        /// <summary>
        /// Implements the operator !=
        /// </summary>
        /// <param name="a">A to perform inequality test with</param>
        /// <param name="b">B to perform inequality test with</param>
        /// <returns>result of inequality operator</returns>
        public static bool operator !=(ProxyRootCertificateBase a, ProxyRootCertificateBase b)
        {
            return !(a == b);
        }
    }
}
