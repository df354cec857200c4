namespace BelriZo.Business.Data
{
    
    
    /// <summary>
    /// The generated Activerecord for the ProxyRootCertificate object that maps to the 'ProxyRootCertificate' table.
    /// </summary>
    /// <remarks>
    /// To extend this class, modify the <see cref="ProxyRootCertificate"/> class.
    /// </remarks>
    [global::Castle.ActiveRecord.ActiveRecordAttribute(Lazy=true)]
    public class ProxyRootCertificateBase : global::Castle.ActiveRecord.ActiveRecordBase<ProxyRootCertificate>
    {
        
        /// <summary>
        /// Zero until the first save, when the database assigns the key.
        /// </summary>
        private int _id;
        
        /// <summary>
        /// DateTime is a value type, so an unset value is DateTime.MinValue rather than null and
        /// still passes the NotNull rule.
        /// </summary>
        private global::System.DateTime _dateProvisioned;
        
        /// <summary>
        /// Mapped as StringClob because certificate text can exceed a normal string column; NotNull
        /// means it must be set before saving.
        /// </summary>
        private string _certificateData;

        /// <summary>
        /// The Unique ID for this ProxyRootCertificate
        /// </summary>
        [global::Castle.ActiveRecord.PrimaryKeyAttribute(global::Castle.ActiveRecord.PrimaryKeyType.Native, "ProxyRootCertificateId")]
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
        /// The date this certificate was provisioned
        /// </summary>
        [global::Castle.ActiveRecord.PropertyAttribute(NotNull=true)]
        public virtual global::System.DateTime DateProvisioned
        {
            get
            {
                return _dateProvisioned;
            }
            set
            {
                this._dateProvisioned = value;
            }
        }
        
        /// <summary>
        /// The textual data defining this certificate
        /// </summary>
        [global::Castle.ActiveRecord.PropertyAttribute(ColumnType="StringClob", NotNull=true)]
        public virtual string CertificateData
        {
            get
            {
                return _certificateData;
            }
            set
            {
                this._certificateData = value;
            }
        }
    }
}
