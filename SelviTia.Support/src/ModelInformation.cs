using System;
using System.Collections.Generic;
using System.Linq;

namespace SelviTia.Support
{
    /// <summary>
    /// Describes one generated model: its mapped types, the audited ones, the interface to class
    /// map that EntityFactory registers, and the relations auditing needs.
    /// </summary>
    public class ModelInformation
    {
        public Type[] Types { get; private set; }
        public Type[] AuditTypes { get; private set; }
        public IEnumerable<KeyValuePair<Type, Type>> TypeMap { get; private set; }
        public RevisionEntityInformation RevisionEntity { get; private set; }
        public IEnumerable<RelationInfo> Relations { get; private set; }

        public ModelInformation(IEnumerable<Type> types)
            : this(types.ToArray(), new Type[0], new KeyValuePair<Type, Type>[0], new RelationInfo[0])
        {
        }

        public ModelInformation(Type[] types, Type[] auditTypes, IEnumerable<KeyValuePair<Type, Type>> typeMap, IEnumerable<RelationInfo> relations)
            : this(types, auditTypes, typeMap, null, relations)
        {
        }

        public ModelInformation(Type[] types, Type[] auditTypes, IEnumerable<KeyValuePair<Type, Type>> typeMap, RevisionEntityInformation revisionEntity, IEnumerable<RelationInfo> relations)
        {
            Types = types;
            AuditTypes = auditTypes;
            TypeMap = typeMap.ToArray();
            RevisionEntity = revisionEntity;
            Relations = relations.ToArray();
        }
    }

    /// <summary>
    /// The entity that records revisions, with the names of its revision number and date properties.
    /// </summary>
    public class RevisionEntityInformation
    {
        public Type EntityType { get; private set; }
        public string RevisionNumberProperty { get; private set; }
        public string RevisionDateProperty { get; private set; }

        public RevisionEntityInformation(Type entityType, string revisionNumberProperty, string revisionDateProperty)
        {
            EntityType = entityType;
            RevisionNumberProperty = revisionNumberProperty;
            RevisionDateProperty = revisionDateProperty;
        }
    }

    public enum RelationTypeEnum
    {
        OneToOne,
        OneToMany,
        ManyToOne,
        ManyToMany,
        IndependentChild
    }

    /// <summary>
    /// One relation between two entity types: the type holding the reference, the type it points
    /// to, the kind of relation, the property on each side, and whether history follows it.
    /// </summary>
    public class RelationInfo
    {
        public Type Type { get; private set; }
        public Type OtherType { get; private set; }
        public RelationTypeEnum RelationType { get; private set; }
        public string PropertyName { get; private set; }
        public string OtherPropertyName { get; private set; }
        public bool Audited { get; private set; }

        public RelationInfo(Type type, Type otherType, RelationTypeEnum relationType, string propertyName, string otherPropertyName, bool audited)
        {
            Type = type;
            OtherType = otherType;
            RelationType = relationType;
            PropertyName = propertyName;
            OtherPropertyName = otherPropertyName;
            Audited = audited;
        }
    }
}
