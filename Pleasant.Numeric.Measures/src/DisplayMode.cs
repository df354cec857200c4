/*
 * Abstract base for display modes, where a mode's identity is its runtime type. Two instances are
 * equal and hash alike exactly when their types match. A mode's parent is a fresh instance of its
 * base class.
 */
using System;

namespace Pleasant.Numeric.Measures
{
    public abstract class DisplayMode
    {
        public abstract string Name { get; }

        public virtual DisplayMode Parent
        {
            // A direct DisplayMode subclass has no parent. For ImperialUKMode this builds a new
            // ImperialUSMode through its parameterless constructor, which may be non-public; the
            // new instance still equals the singleton because equality compares types.
            get { return (GetType().BaseType == typeof (DisplayMode))?null: (DisplayMode) Activator.CreateInstance(GetType().BaseType, true); }
        }

        public virtual string Identifier
        {
            get { return GetType().FullName; }
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            return GetType().Equals(obj.GetType());
        }

        public override int GetHashCode()
        {
            return GetType().GetHashCode();
        }
    }
}
