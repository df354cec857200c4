/*
 * Validates TriggerType before storing it: the string must resolve through Type.GetType to a
 * concrete class implementing ITrigger, so that the base class can later build it with
 * Activator.CreateInstance.
 */
using System;
using Pleasant.Processing.Triggers;
using Castle.ActiveRecord;

namespace Pleasant.Processing
{
    [ActiveRecord(Lazy = true)]
    public class ManualTrigger : ManualTriggerBase
    {
        public override string TriggerType
        {
            get { return base.TriggerType; }
            set
            {
                // Type.GetType returns null for a name it cannot resolve, and the first check
                // turns that into an exception.
                var type = Type.GetType(value);
                if (type == null)
                {
                    throw new Exception("TriggerType: '" + value + "' is not a valid type.");
                }
                if (!typeof(ITrigger).IsAssignableFrom(type))
                {
                    throw new Exception("TriggerType must implement Pleasant.Processing.Triggers.ITrigger.");
                }
                if (type.IsInterface || type.IsAbstract)
                {
                    throw new Exception("TriggerType must be instantiable (ie. cannot be an interface or abstract)");
                }
                base.TriggerType = value;
            }
        }
    }
}
