/*
 * Holds registration data for the SmtpConfig model. An accessor redirects each mapped property to
 * a same-named property ending in Internal. A helper lists the model's single type, its
 * interface-to-class map and empty audit lists, and GetModelInfo bundles them.
 */
using System;
using System.Collections.Generic;
using NHibernate.Properties;
using SelviTia.Support;

namespace Pleasant.Net.Mail.Smtp
{
    public class SmtpClientConfigModelInternalPropertyAccessor : IPropertyAccessor
    {
        private BasicPropertyAccessor accessor = new BasicPropertyAccessor();

        public bool CanAccessThroughReflectionOptimizer
        {
            //force reflection because of externalized setters
            get { return false; }
        }

        public IGetter GetGetter(Type theClass, string propertyName)
        {
            // A mapped property such as Host is read through HostInternal, and the setter below
            // uses the same suffix.
            return accessor.GetGetter(theClass, propertyName + "Internal");
        }

        public ISetter GetSetter(Type theClass, string propertyName)
        {
            return accessor.GetSetter(theClass, propertyName + "Internal");
        }
    }

    public class SmtpClientConfigModelHelper
    {
        public static Type[] GetTypes()
        {
            // SmtpConfig is the only persistent type registered here.
            return new[] { typeof(SmtpConfig) };
        }

        public static IEnumerable<KeyValuePair<Type, Type>> GetConcreteTypeMap()
        {
			// ISmtpConfig is mapped to SmtpConfig, so requests for the interface resolve to that
			// class.
			return new [] { new KeyValuePair<Type, Type>(typeof(ISmtpConfig), typeof(SmtpConfig)) };
        }

        private static Type[] GetAuditTables()
        {
            return new Type[0];
        }

        public static IEnumerable<RelationInfo> GetAuditRelationInfo()
        {
            return new RelationInfo[0];
        }

        public static ModelInformation GetModelInfo()
        {
            // The arguments are passed in this order: types, audit tables, concrete map, audit
            // relations.
            return new ModelInformation(GetTypes(), GetAuditTables(), GetConcreteTypeMap(), GetAuditRelationInfo());
        }
    }
}
