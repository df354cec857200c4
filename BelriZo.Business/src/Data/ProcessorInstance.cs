/*
 * Adds checks to the generated ProcessorInstanceBase record when its two string columns are
 * written. Setting ProcessorType resolves the name to a runtime type. It rejects the value unless
 * that type is a concrete IProcessor implementation. When the name actually changes, the setter
 * also clears ParameterObject. Setting SerializedParameterObject to different text clears the
 * _parameter field. Assigning an unchanged value to either property keeps what it has.
 */
namespace BelriZo.Business.Data
{
    /// <summary>
    /// A stored processor together with its serialized parameters.
    /// </summary>
    [global::Castle.ActiveRecord.ActiveRecordAttribute(Lazy=true)]
    public partial class ProcessorInstance : ProcessorInstanceBase
    {
        public ProcessorInstance()
        {
        }

        public override string ProcessorType
        {
            get
            {
                return base.ProcessorType;
            }
            set
            {
                // Type.GetType returns null for a name it cannot resolve. A name without an
                // assembly qualifier is found only in this assembly or mscorlib.
                global::System.Type processorType = global::System.Type.GetType(value);
                if (processorType == null)
                {
                    throw new global::System.Exception("ProcessorType: '" + value + "' is not a valid type.");
                }
                // Each of the three checks throws before anything is stored, so a rejected name
                // leaves the previous type and parameters untouched.
                if (!typeof(global::Pleasant.Processing.IProcessor).IsAssignableFrom(processorType))
                {
                    throw new global::System.Exception("ProcessorType must implement Pleasant.Processing.IProcessor.");
                }
                if (processorType.IsInterface || processorType.IsAbstract)
                {
                    throw new global::System.Exception("ProcessorType must be instantiable (ie. cannot be an interface or abstract)");
                }
                // Comparing against the stored name means re-assigning the same processor keeps
                // its parameters.
                string previousType = base.ProcessorType;
                base.ProcessorType = value;
                if (previousType != base.ProcessorType)
                {
                    // a different processor cannot reuse the old parameters
                    ParameterObject = null;
                }
            }
        }

        public override string SerializedParameterObject
        {
            get
            {
                return base.SerializedParameterObject;
            }
            set
            {
                string previousValue = base.SerializedParameterObject;
                base.SerializedParameterObject = value;
                // Only a real change to the text clears _parameter.
                if (previousValue != base.SerializedParameterObject)
                {
                    _parameter = null;
                }
            }
        }
    }
}
