namespace BelriZo.Business.Data
{
    
    
    /// <summary>
    /// The generated Activerecord for the ProxyPostUrl object that maps to the 'ProxyPostUrl' table.
    /// </summary>
    /// <remarks>
    /// To extend this class, modify the <see cref="ProxyPostUrl"/> class.
    /// </remarks>
    [global::Castle.ActiveRecord.ActiveRecordAttribute(Lazy=true)]
    public class ProxyPostUrlBase : global::Castle.ActiveRecord.ActiveRecordBase<ProxyPostUrl>
    {
        
        /// <summary>
        /// Zero until first save; the database generates the key.
        /// </summary>
        private int _id;
        
        private string _url;
        
        /// <summary>
        /// Required parent; a post URL cannot be saved without a session record because the foreign
        /// key column is NotNull.
        /// </summary>
        private ProxySessionRecord _sessionRecord;

        /// <summary>
        /// The Unique ID for this ProxyPostUrl
        /// </summary>
        [global::Castle.ActiveRecord.PrimaryKeyAttribute(global::Castle.ActiveRecord.PrimaryKeyType.Native, "ProxyPostUrlId")]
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
        /// The URL
        /// </summary>
        [global::Castle.ActiveRecord.PropertyAttribute(NotNull=true)]
        public virtual string Url
        {
            get
            {
                return _url;
            }
            set
            {
                this._url = value;
            }
        }
        
        /// <summary>
        /// The Proxy session record that this entry belongs to
        /// </summary>
        [global::Castle.ActiveRecord.BelongsToAttribute("ProxySessionRecordId", NotNull=true)]
        public virtual ProxySessionRecord SessionRecord
        {
            get
            {
                return _sessionRecord;
            }
            // Setting this alone does not add the entry to the session's PostUrls list; keep both
            // sides in step.
            set
            {
                _sessionRecord = value;
            }
        }
    }
}
