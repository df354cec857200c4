/*
 * Lets NHibernate map a property by its plain name while reading and writing a member with the
 * suffix Internal. For example, a mapped Name goes through NameInternal via NHibernate's
 * BasicPropertyAccessor.
 */
using System;
using NHibernate.Properties;
using BelriZo.Data;
using SelviTia.Support;

namespace BelriZo.Data {
	public class BelriZoModelInternalPropertyAccessor : IPropertyAccessor {
		public bool CanAccessThroughReflectionOptimizer { get { return false; } }
		public IGetter GetGetter(System.Type theClass, string propertyName) {
			return this.accessor.GetGetter(theClass, propertyName + "Internal");
		}
		public ISetter GetSetter(System.Type theClass, string propertyName) {
			return this.accessor.GetSetter(theClass, propertyName + "Internal");
		}
		private BasicPropertyAccessor accessor = new BasicPropertyAccessor();
	}
}
