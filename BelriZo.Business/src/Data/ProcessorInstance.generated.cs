namespace BelriZo.Business.Data
{
    
    
    /// <summary>
    /// The generated Activerecord for the ProcessorInstance object that maps to the 'ProcessorInstance' table.
    /// </summary>
    /// <remarks>
    /// To extend this class, modify the <see cref="ProcessorInstance"/> class, which is partial.
    /// </remarks>
    [global::Castle.ActiveRecord.ActiveRecordAttribute(Lazy=true)]
    public class ProcessorInstanceBase : global::Castle.ActiveRecord.ActiveRecordBase<ProcessorInstance>
    {
        
        /// <summary>
        /// Stays zero until the record is saved; the Native key type has the database assign the
        /// value on insert.
        /// </summary>
        private uint _id;
        
        private string _name;
        
        /// <summary>
        /// Holds an assembly-qualified type name as accepted by Type.GetType; the derived class
        /// checks it before storing it here.
        /// </summary>
        private string _processorType;
        
        /// <summary>
        /// Mapped as StringClob so long serialized settings are not cut to the default string
        /// column length; may be null.
        /// </summary>
        private string _serializedParameterObject;

        /// <summary>
        /// The unique ID for this ProcessorInstance
        /// </summary>
        [global::Castle.ActiveRecord.PrimaryKeyAttribute(global::Castle.ActiveRecord.PrimaryKeyType.Native, "ProcessorInstanceId")]
        public virtual uint Id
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
        /// The name of this processor instance
        /// </summary>
        [global::Castle.ActiveRecord.PropertyAttribute(NotNull=true)]
        public virtual string Name
        {
            get
            {
                return _name;
            }
            // Setters are virtual with no checks of their own so the derived class and
            // NHibernate's lazy proxies can override them.
            set
            {
                this._name = value;
            }
        }
        
        /// <summary>
        /// The type of <see cref="Pleasant.Processing.IProcessor"/>
        /// </summary>
        [global::Castle.ActiveRecord.PropertyAttribute(NotNull=true)]
        public virtual string ProcessorType
        {
            get
            {
                return _processorType;
            }
            set
            {
                this._processorType = value;
            }
        }
        
        /// <summary>
        /// The serialized <see cref="Pleasant.Processing.ProcessorBase{P}"/>
        /// </summary>
        [global::Castle.ActiveRecord.PropertyAttribute(ColumnType="StringClob")]
        public virtual string SerializedParameterObject
        {
            get
            {
                return _serializedParameterObject;
            }
            set
            {
                this._serializedParameterObject = value;
            }
        }
    }
}
