/*
 * NHibernate property accessor that appends "Internal" to each mapped property name before
 * delegating to the basic reflection accessor, so mapping Name reads and writes NameInternal.
 */
using System;
using NHibernate.Properties;

namespace Pleasant.Net.Mail.Logging
{
    public class MailLoggingModelInternalPropertyAccessor : IPropertyAccessor
    {
        #region Implementation
        private BasicPropertyAccessor accessor = new BasicPropertyAccessor();

        #region IPropertyAccessor Members
        /// <summary>
        /// Declines the reflection optimizer so access goes through the redirected getters and
        /// setters.
        /// </summary>
        public bool CanAccessThroughReflectionOptimizer
        {
            get { return false; }
        }

        public IGetter GetGetter(System.Type theClass, string propertyName)
        {
            return this.accessor.GetGetter(theClass, propertyName + "Internal");
        }

        public ISetter GetSetter(System.Type theClass, string propertyName)
        {
            return this.accessor.GetSetter(theClass, propertyName + "Internal");
        }
        #endregion
        #endregion
    }
}
