using System;
using System.Collections.Generic;
using NHibernate.Properties;
using SelviTia.Support;

namespace MelveTec.LimitTracking
{
    /// <summary>
    /// Describes the limit tracking model: its mapped types, the interface map and the
    /// many-to-many relation between trackers and counts. Nothing is audited.
    /// </summary>
    public static class LimitTrackingModelHelper
    {
        public static Type[] GetTypes()
        {
            return new[] { typeof(LimitTracker), typeof(LimitRemaining) };
        }

        public static IEnumerable<KeyValuePair<Type, Type>> GetConcreteTypeMap()
        {
            return new[]
            {
                new KeyValuePair<Type, Type>(typeof(ILimitTracker), typeof(LimitTracker)),
                new KeyValuePair<Type, Type>(typeof(ILimitRemaining), typeof(LimitRemaining))
            };
        }

        public static IEnumerable<RelationInfo> GetAuditRelationInfo()
        {
            return new[]
            {
                new RelationInfo(typeof(LimitTracker), typeof(LimitRemaining), RelationTypeEnum.ManyToMany, "LimitRemainings", "LimitTrackers", false)
            };
        }

        public static ModelInformation GetModelInfo()
        {
            return new ModelInformation(GetTypes(), new Type[0], GetConcreteTypeMap(), GetAuditRelationInfo());
        }
    }

    /// <summary>
    /// Maps a collection property to the member of the same name with the "Internal" suffix, which
    /// swaps the list inside the entity's observable wrapper.
    /// </summary>
    public class LimitTrackingModelInternalPropertyAccessor : IPropertyAccessor
    {
        private readonly BasicPropertyAccessor _accessor = new BasicPropertyAccessor();

        public bool CanAccessThroughReflectionOptimizer
        {
            get { return false; }
        }

        public IGetter GetGetter(Type theClass, string propertyName)
        {
            return _accessor.GetGetter(theClass, propertyName + "Internal");
        }

        public ISetter GetSetter(Type theClass, string propertyName)
        {
            return _accessor.GetSetter(theClass, propertyName + "Internal");
        }
    }
}
