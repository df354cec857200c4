using System;
using NHibernate.Properties;

namespace BelriZo.Business.Data {
    /// <summary>
    /// The entities' collections are mapped through CustomAccess onto a backing member named with an "Internal"
    /// suffix, so a mapped "Roles" reads and writes "RolesInternal".
    /// </summary>
    public class BelriZoModelInternalPropertyAccessor : IPropertyAccessor {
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
