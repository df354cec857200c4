/*
 * Lets NHibernate reach a mapped property through a private companion property whose name adds the
 * suffix Internal. A mapping on Actions therefore reads and writes ActionsInternal.
 */
using Castle.ActiveRecord;
using NHibernate.Properties;

namespace Pleasant.Processing.Database
{
    public class ProcessingModelInternalPropertyAccessor : IPropertyAccessor
    {
        public bool CanAccessThroughReflectionOptimizer
        {
            get
            {
                // Returning false keeps NHibernate from using its reflection optimizer for these
                // accessors.
                return false;
            }
        }

        public IGetter GetGetter(global::System.Type theClass, string propertyName)
        {
            // Example: propertyName Locks is resolved as LocksInternal through the basic accessor.
            return this.accessor.GetGetter(theClass, propertyName + "Internal");
        }

        public ISetter GetSetter(global::System.Type theClass, string propertyName)
        {
            return this.accessor.GetSetter(theClass, propertyName + "Internal");
        }

        /// <summary>
        /// Shared basic accessor that does the reflection lookup on the suffixed name.
        /// </summary>
        BasicPropertyAccessor accessor = new BasicPropertyAccessor();



    }
}
