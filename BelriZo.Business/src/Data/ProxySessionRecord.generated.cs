namespace BelriZo.Business.Data
{
    using System;
    using System.Collections.Generic;
    
    
    /// <summary>
    /// The generated Activerecord for the ProxySessionRecord object that maps to the 'ProxySessionRecord' table.
    /// </summary>
    /// <remarks>
    /// To extend this class, modify the <see cref="ProxySessionRecord"/> class.
    /// </remarks>
    [global::Castle.ActiveRecord.ActiveRecordAttribute(Lazy=true)]
    public class ProxySessionRecordBase : global::Castle.ActiveRecord.ActiveRecordBase<ProxySessionRecord>
    {
        
        /// <summary>
        /// Zero until saved; the database assigns the key on insert.
        /// </summary>
        private int _id;
        
        private string _sessionId;
        
        /// <summary>
        /// Unset value is DateTime.MinValue, since a non-nullable DateTime never fails the NotNull
        /// check.
        /// </summary>
        private global::System.DateTime _startTime;
        
        private string _remoteIP;
        
        /// <summary>
        /// Defaults to zero when not assigned; nothing here limits it to a valid port range.
        /// </summary>
        private int _remotePort;
        
        /// <summary>
        /// The only string column here without NotNull, so it may be left null.
        /// </summary>
        private string _remoteUrl;
        
        /// <summary>
        /// Nullable so an open session stores null until it ends.
        /// </summary>
        private global::System.DateTime? _endTime;
        
        /// <summary>
        /// Persisted through the ProxySessionType enum string type, so renaming an enum member
        /// breaks reading existing rows.
        /// </summary>
        private ProxySessionType _sessionType;
        
        /// <summary>
        /// Initialised so a new record can have entries added before any load or save.
        /// </summary>
        private IList<ProxyRedirectUrl> _redirectUrls = new List<ProxyRedirectUrl>();
        
        private IList<ProxyPostUrl> _postUrls = new List<ProxyPostUrl>();

        /// <summary>
        /// The unique ID for this session record
        /// </summary>
        [global::Castle.ActiveRecord.PrimaryKeyAttribute(global::Castle.ActiveRecord.PrimaryKeyType.Native, "ProxySessionRecordId")]
        public virtual int Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }
        
        /// <summary>
        /// The session ID passed in to the constructor
        /// </summary>
        [global::Castle.ActiveRecord.PropertyAttribute(NotNull=true)]
        public virtual string SessionId
        {
            get
            {
                return _sessionId;
            }
            set
            {
                this._sessionId = value;
            }
        }
        
        /// <summary>
        /// The time when this proxy request starts
        /// </summary>
        [global::Castle.ActiveRecord.PropertyAttribute(NotNull=true)]
        public virtual global::System.DateTime StartTime
        {
            get
            {
                return _startTime;
            }
            set
            {
                this._startTime = value;
            }
        }
        
        /// <summary>
        /// The remote IP address connecting
        /// </summary>
        [global::Castle.ActiveRecord.PropertyAttribute(NotNull=true)]
        public virtual string RemoteIP
        {
            get
            {
                return _remoteIP;
            }
            set
            {
                this._remoteIP = value;
            }
        }
        
        /// <summary>
        /// The remot epoint the connection is coming from
        /// </summary>
        [global::Castle.ActiveRecord.PropertyAttribute(NotNull=true)]
        public virtual int RemotePort
        {
            get
            {
                return _remotePort;
            }
            set
            {
                this._remotePort = value;
            }
        }
        
        /// <summary>
        /// The URL for this entry
        /// </summary>
        [global::Castle.ActiveRecord.PropertyAttribute()]
        public virtual string RemoteUrl
        {
            get
            {
                return _remoteUrl;
            }
            set
            {
                this._remoteUrl = value;
            }
        }
        
        /// <summary>
        /// The time that the record ended, until it ends it is null
        /// </summary>
        [global::Castle.ActiveRecord.PropertyAttribute()]
        public virtual global::System.DateTime? EndTime
        {
            get
            {
                return _endTime;
            }
            set
            {
                this._endTime = value;
            }
        }
        
        /// <summary>
        /// The type of proxy session that this is
        /// </summary>
        [global::Castle.ActiveRecord.PropertyAttribute(NotNull=true)]
        public virtual ProxySessionType SessionType
        {
            get
            {
                return _sessionType;
            }
            set
            {
                this._sessionType = value;
            }
        }
        
        /// <summary>
        /// AllDeleteOrphan cascades saves and deletes to the children, and deletes a redirect URL
        /// row once it is removed from this list.
        /// </summary>
        [global::Castle.ActiveRecord.HasManyAttribute(Cascade=global::Castle.ActiveRecord.ManyRelationCascadeEnum.AllDeleteOrphan, Table="ProxyRedirectUrl", ColumnKey="ProxySessionRecordId")]
        public virtual global::System.Collections.Generic.IList<ProxyRedirectUrl> RedirectUrl
        {
            get
            {
                return _redirectUrls;
            }
            // Replacing the list with a new instance, instead of clearing it, can disturb
            // NHibernate's orphan tracking for the old entries.
            set
            {
                _redirectUrls = value;
            }
        }
        
        /// <summary>
        /// Same cascade as RedirectUrl: removing an entry from this list deletes its row on flush.
        /// </summary>
        [global::Castle.ActiveRecord.HasManyAttribute(Cascade=global::Castle.ActiveRecord.ManyRelationCascadeEnum.AllDeleteOrphan, Table="ProxyPostUrl", ColumnKey="ProxySessionRecordId")]
        public virtual global::System.Collections.Generic.IList<ProxyPostUrl> PostUrls
        {
            get
            {
                return _postUrls;
            }
            set
            {
                _postUrls = value;
            }
        }
    }
}
