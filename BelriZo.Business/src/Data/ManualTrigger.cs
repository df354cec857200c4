/*
 * Persisted manual trigger whose TriggerType must name a concrete class implementing ITrigger;
 * every check runs before the value reaches the base property, so a rejected name is never stored
 * or announced.
 */
using System;
using Castle.ActiveRecord;
using Pleasant.Processing.Triggers;

namespace BelriZo.Business.Data
{
	[ActiveRecord(Lazy=true)]
    public class ManualTrigger : ManualTriggerBase
    {
        public override string TriggerType
        {
            get { return base.TriggerType; }
            set 
            {
                // An unresolvable name yields null, which the next check turns into an exception;
                // a null value throws from GetType itself.
                Type triggerType = Type.GetType(value);
                if (triggerType == null)
                {
                    throw new Exception("TriggerType: '" + value + "' is not a valid type.");
                }
                if (typeof(ITrigger).IsAssignableFrom(triggerType) == false)
                {
                    throw new Exception("TriggerType must implement Pleasant.Processing.Triggers.ITrigger.");
                }
                if (triggerType.IsInterface || triggerType.IsAbstract)
                {
                    throw new Exception("TriggerType must be instantiable (ie. cannot be an interface or abstract)");
                }
                base.TriggerType = value;
            }
        }
    } // ManualTrigger
} // BelriZo.Business.Data
