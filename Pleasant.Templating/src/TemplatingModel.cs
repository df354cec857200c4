/*
 * Supplies NHibernate mapping metadata for the templating model. A property accessor redirects
 * mapped property names to members with an "Internal" suffix. A helper lists the mapped classes,
 * the interface-to-class map, audit tables and one audit relation, and GetModelInfo bundles all of
 * these.
 */
using NHibernate.Properties;
using MelveTec;
using SelviTia.Support;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Pleasant.Watchers;
using Castle.ActiveRecord;
namespace Pleasant.Templating
{
    public class TemplatingModelInternalPropertyAccessor : IPropertyAccessor
    {
        /// <summary>
        /// Does the actual reflection work once the property name has been rewritten.
        /// </summary>
        private BasicPropertyAccessor accessor = new BasicPropertyAccessor();

        public bool CanAccessThroughReflectionOptimizer
        {
            get
            {
                // Returning false keeps NHibernate off its reflection optimizer, so every read and
                // write goes through the renamed getters and setters below.
                return false;
            }
        }
        public IGetter GetGetter(Type theClass, string propertyName)
        {
            // For example, a mapped property "Parts" is read through "PartsInternal".
            return this.accessor.GetGetter(theClass, (propertyName + "Internal"));
        }
        public ISetter GetSetter(Type theClass, string propertyName)
        {
            return this.accessor.GetSetter(theClass, (propertyName + "Internal"));
        }
    }
    public class TemplatingModelHelper
    {
        public static Type[] GetTypes()
        {
            return new Type[] {
                    typeof(Pleasant.Templating.Template),
                    typeof(Pleasant.Templating.TemplateContent)};
        }
        
        public static IEnumerable<KeyValuePair<Type, Type>> GetConcreteTypeMap()
        {
            return new KeyValuePair<Type, Type>[] {
                    new KeyValuePair<Type, Type>(typeof(Pleasant.Templating.ITemplate), typeof(Pleasant.Templating.Template)),
                    new KeyValuePair<Type, Type>(typeof(Pleasant.Templating.ITemplateContent), typeof(Pleasant.Templating.TemplateContent))};
        }

        /// <summary>
        /// The empty array means no type is given an audit table.
        /// </summary>
        private static Type[] GetAuditTables()
        {
            return new Type[] {
                    };
        }
        
        public static IEnumerable<RelationInfo> GetAuditRelationInfo()
        {
            // The single relation links TemplateContent to its Template as many-to-one, naming
            // "Template" on the child and "Parts" on the parent.
            return new RelationInfo[] {
                    new RelationInfo(typeof(Pleasant.Templating.TemplateContent), typeof(Pleasant.Templating.Template), RelationTypeEnum.ManyToOne, "Template", "Parts", false)};
        }
    
        public static ModelInformation GetModelInfo()
        {
            // Arguments go in this order: types, audit tables, concrete map, then relations.
            return new ModelInformation(GetTypes(), GetAuditTables(), GetConcreteTypeMap(), GetAuditRelationInfo());
        }
    }
}
