/*
 * Assembles the model information from four lists, all of them empty arrays as written: mapped
 * types, audit tables, a concrete type map and audit relation info. GetModelInfo calls each getter
 * and passes the results to the ModelInformation constructor in that order. Any entry added to one
 * of these arrays therefore reaches that object.
 */
using System;
using System.Collections.Generic;
using MelveTec;
using SelviTia.Support;
using NHibernate;
using NHibernate.Proxy;

namespace MelveTec
{
    /// <summary>
    /// Provides useful model status information.
    /// </summary>
    public class BaseModelHelper
    {
        public static Type[] GetTypes()
        {
            return new Type[]
                {
                };
        }

        public static IEnumerable<KeyValuePair<Type, Type>> GetConcreteTypeMap()
        {
            return new KeyValuePair<Type, Type>[]
                {
                };
        }

        /// <summary>
        /// Private, unlike its siblings, so callers see audit tables only through GetModelInfo.
        /// </summary>
        static Type[] GetAuditTables()
        {
            return new Type[]
                {
                };
        }

        public static IEnumerable<RelationInfo> GetAuditRelationInfo()
        {
            return new RelationInfo[]
                {
                };
        }

        public static SelviTia.Support.ModelInformation GetModelInfo()
        {
            return new SelviTia.Support.ModelInformation(
                GetTypes(),
                GetAuditTables(),
                GetConcreteTypeMap(),
                GetAuditRelationInfo()
                );
        }
    }
}
