namespace BelriZo.Business.Data
{
    
    
    /// <summary>
    /// The generated Activerecord for the ProxyData object that maps to the 'ProxyData' table.
    /// </summary>
    /// <remarks>
    /// To extend this class, modify the <see cref="ProxyData"/> class.
    /// </remarks>
    [global::Castle.ActiveRecord.ActiveRecordAttribute(Lazy=true)]
    public class ProxyDataBase : global::Castle.ActiveRecord.ActiveRecordBase<ProxyData>
    {
        
        /// <summary>
        /// Zero until first save, when the database generates the key.
        /// </summary>
        private int _id;
        
        /// <summary>
        /// Mapped as a BinaryBlob and NotNull, so saving with a null array fails at the database.
        /// </summary>
        private byte[] _data;

        /// <summary>
        /// The unique ID for this ProxyData
        /// </summary>
        [global::Castle.ActiveRecord.PrimaryKeyAttribute(global::Castle.ActiveRecord.PrimaryKeyType.Native, "ProxyDataId")]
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
        /// The array is stored as given, so changing its contents afterwards changes what is saved.
        /// </summary>
        [global::Castle.ActiveRecord.PropertyAttribute(ColumnType="BinaryBlob", NotNull=true)]
        public virtual byte[] Data
        {
            get
            {
                return _data;
            }
            set
            {
                this._data = value;
            }
        }
    }
}
