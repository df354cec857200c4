namespace BelriZo.Business.Data
{
    
    
    /// <summary>
    /// The generated Activerecord for the ProxyRedirectUrl object that maps to the 'ProxyRedirectUrl' table.
    /// </summary>
    /// <remarks>
    /// To extend this class, modify the <see cref="ProxyRedirectUrl"/> class.
    /// </remarks>
    [global::Castle.ActiveRecord.ActiveRecordAttribute(Lazy=true)]
    public class ProxyRedirectUrlBase : global::Castle.ActiveRecord.ActiveRecordBase<ProxyRedirectUrl>
    {
        
        /// <summary>
        /// Zero until first save; the database generates the key.
        /// </summary>
        private int _id;
        
        private string _url;
        
        /// <summary>
        /// Required parent; the NotNull foreign key means an orphan redirect URL cannot be
        /// inserted.
        /// </summary>
        private ProxySessionRecord _sessionRecord;

        /// <summary>
        /// The unique Id for this ProxyRedirectUrl
        /// </summary>
        [global::Castle.ActiveRecord.PrimaryKeyAttribute(global::Castle.ActiveRecord.PrimaryKeyType.Native, "ProxyRedirectUrlId")]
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
        /// The proxy session record this belongs to
        /// </summary>
        [global::Castle.ActiveRecord.BelongsToAttribute("ProxySessionRecordId", NotNull=true)]
        public virtual ProxySessionRecord SessionRecord
        {
            get
            {
                return _sessionRecord;
            }
            // Assigning the parent here does not add the entry to the session's RedirectUrl list;
            // update both sides together.
            set
            {
                _sessionRecord = value;
            }
        }
    }
}
