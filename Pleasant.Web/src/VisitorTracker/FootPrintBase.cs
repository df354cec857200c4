/*
 * Defines the abstract persisted record of one tracked request, mapped to database columns through
 * Castle ActiveRecord attributes. Each mapped property is a plain get/set over a private field,
 * and the mapper reads and writes those fields directly. Uri and ReferrerUri are not stored; they
 * are computed from the stored URL strings on every call. Equals and both equality operators use
 * EntityHelper.EntityReferenceEquals, while the hash code comes from the base record class.
 */
namespace Pleasant.Web.VisitorTracker {
    
    
    /// <summary>
    /// FootPrint base
    /// </summary>
    public abstract class FootPrintBase : global::MelveTec.ModellerRecordBase, global::Pleasant.Web.VisitorTracker.IFootPrint, IModellerRecordBase, global::MelveTec.IModellerRecordBase, global::System.ComponentModel.INotifyPropertyChanged {
        
        private string _browser;
        
        private global::System.Nullable<global::System.Guid> _cookieId;
        
        private string _data;
        
        private string _exception;
        
        private string _filterType;
        
        private string _ip;
        
        private string _referrerUrl;
        
        private global::System.Nullable<short> _statusCode;
        
        private global::System.Nullable<global::System.TimeSpan> _timeElapsed;
        
        private global::System.Nullable<global::System.DateTimeOffset> _timeStamp;
        
        private string _url;
        
        /// <summary>
        /// Builds a new Uri from Url on every read. A null Url makes the Uri constructor throw
        /// ArgumentNullException, and a relative or malformed string throws UriFormatException.
        /// </summary>
        public virtual global::System.Uri Uri {
            get {
                return new global::System.Uri(this.Url);
            }
        }
        
        /// <summary>
        /// Unlike Uri, a null ReferrerUrl yields null here rather than an exception. A non-null but
        /// malformed value still throws UriFormatException.
        /// </summary>
        public virtual global::System.Uri ReferrerUri {
            get {
                if ((this.ReferrerUrl != null)) {
                    return new global::System.Uri(this.ReferrerUrl);
                }
                return null;
            }
        }
        
        /// <summary>
        /// Every instance is passed to PartialClassInitializer for FootPrintBase as soon as it is
        /// constructed.
        /// </summary>
        public FootPrintBase() {
            global::SelviTia.Support.PartialClassInitializer<global::Pleasant.Web.VisitorTracker.FootPrintBase>.Initialize(this);
        }
        
        /// <summary>
        /// FieldCamelcaseUnderscore access makes the mapper read and write _browser directly, so
        /// logic added to a setter is skipped when records load. Long free text such as Browser,
        /// Exception, ReferrerUrl and Url is mapped as StringClob, while Data, FilterType and Ip
        /// use the plain String type.
        /// </summary>
        [global::Castle.ActiveRecord.PropertyAttribute(ColumnType="StringClob", Access=global::Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string Browser {
            get {
                return this._browser;
            }
            set {
                this._browser = value;
            }
        }
        
        [global::Castle.ActiveRecord.PropertyAttribute(ColumnType="Guid", Access=global::Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual global::System.Nullable<global::System.Guid> CookieId {
            get {
                return this._cookieId;
            }
            set {
                this._cookieId = value;
            }
        }
        
        [global::Castle.ActiveRecord.PropertyAttribute(ColumnType="String", Access=global::Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string Data {
            get {
                return this._data;
            }
            set {
                this._data = value;
            }
        }
        
        [global::Castle.ActiveRecord.PropertyAttribute(ColumnType="StringClob", Access=global::Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string Exception {
            get {
                return this._exception;
            }
            set {
                this._exception = value;
            }
        }
        
        [global::Castle.ActiveRecord.PropertyAttribute(ColumnType="String", Access=global::Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string FilterType {
            get {
                return this._filterType;
            }
            set {
                this._filterType = value;
            }
        }
        
        [global::Castle.ActiveRecord.PropertyAttribute(ColumnType="String", Access=global::Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string Ip {
            get {
                return this._ip;
            }
            set {
                this._ip = value;
            }
        }
        
        [global::Castle.ActiveRecord.PropertyAttribute(ColumnType="StringClob", Access=global::Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string ReferrerUrl {
            get {
                return this._referrerUrl;
            }
            set {
                this._referrerUrl = value;
            }
        }
        
        /// <summary>
        /// Stored as a 16-bit column, so values must fit in a short, from -32768 to 32767; a status
        /// such as 404 fits easily.
        /// </summary>
        [global::Castle.ActiveRecord.PropertyAttribute(ColumnType="Int16", Access=global::Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual global::System.Nullable<short> StatusCode {
            get {
                return this._statusCode;
            }
            set {
                this._statusCode = value;
            }
        }
        
        [global::Castle.ActiveRecord.PropertyAttribute(ColumnType="TimeSpan", Access=global::Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual global::System.Nullable<global::System.TimeSpan> TimeElapsed {
            get {
                return this._timeElapsed;
            }
            set {
                this._timeElapsed = value;
            }
        }
        
        /// <summary>
        /// The column type is named by an assembly-qualified string that is only resolved when the
        /// mapping is built. Renaming or moving that user type therefore breaks mapping at runtime,
        /// not at compile time.
        /// </summary>
        [global::Castle.ActiveRecord.PropertyAttribute(ColumnType="SelviTia.Support.UserTypes.DateTimeOffsetUtcUserType, SelviTia.Support", Access=global::Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual global::System.Nullable<global::System.DateTimeOffset> TimeStamp {
            get {
                return this._timeStamp;
            }
            set {
                this._timeStamp = value;
            }
        }
        
        [global::Castle.ActiveRecord.PropertyAttribute(ColumnType="StringClob", Access=global::Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string Url {
            get {
                return this._url;
            }
            set {
                this._url = value;
            }
        }
        
        /// <summary>
        /// Equals and the == operator share the same helper, so both give the same answer for two
        /// FootPrintBase instances.
        /// </summary>
        public override bool Equals(object obj) {
            return global::SelviTia.Support.EntityHelper.EntityReferenceEquals(this, obj);
        }
        
        /// <summary>
        /// The hash code comes from the base record, not from the equality helper, so changes to
        /// Equals must keep equal records hashing alike.
        /// </summary>
        public override int GetHashCode() {
            return base.GetHashCode();
        }
        
        /// <summary>
        /// These operators take FootPrintBase parameters, so they are chosen only at compile time.
        /// Two records held in object-typed variables compare by reference with ==.
        /// </summary>
        public static bool operator ==(FootPrintBase a, FootPrintBase b) {
            return global::SelviTia.Support.EntityHelper.EntityReferenceEquals(a, b);
        }
        
        /// <summary>
        /// Defined as the negation of ==, so the two operators can never disagree.
        /// </summary>
        public static bool operator !=(FootPrintBase a, FootPrintBase b) {
            return !(a == b);
        }
    }
}
