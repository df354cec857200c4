/*
 * Maps each NHibernate property to a companion member whose name ends in "Internal", handing the
 * lookup to a BasicPropertyAccessor. For example, mapping "Name" reads and writes "NameInternal".
 * The reflection optimizer is turned off for these properties.
 */
using System;
using NHibernate.Properties;

namespace BeltaTor.Model {
    public class IdentityModelInternalPropertyAccessor : IPropertyAccessor {           
        public bool CanAccessThroughReflectionOptimizer {
            get { return false; }
        }

        public IGetter GetGetter(Type theClass, string propertyName) {
            return accessor.GetGetter(theClass, propertyName + "Internal");
        }

        public ISetter GetSetter(Type theClass, string propertyName) {
            return accessor.GetSetter(theClass, propertyName + "Internal");
        }

        private BasicPropertyAccessor accessor = new BasicPropertyAccessor();
    }
}
