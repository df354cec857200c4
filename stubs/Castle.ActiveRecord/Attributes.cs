// Stands in for Castle ActiveRecord (not served): the mapping attributes and enums the entities use,
// with the arguments they pass. XmlGenerationVisitor turns them into NHibernate hbm.xml.
using System;

namespace Castle.ActiveRecord
{
    /// <summary>How NHibernate reaches a mapped member. A field is looked up by the convention the
    /// name gives first, then by the others (see XmlGenerationVisitor.Access).</summary>
    public enum PropertyAccess
    {
        Property = 0,
        PropertyOrField = 1,
        AutomaticProperty = 2,
        FieldCamelcase = 3,
        FieldLowercaseUnderscore = 4,
        /// <summary>030's UserDirectoryBase writes (PropertyAccess)5 for its "_camelCase" fields.</summary>
        FieldCamelcaseUnderscore = 5,
        StrictCamelCaseField = 6,
        AlwaysValid = 7,
        NosetterCamelcase = 8,
        NosetterCamelcaseUnderscore = 9,
        NosetterLowerCamelcaseField = 10,
    }

    public enum PrimaryKeyType { Native, Assigned, GuidComb }

    public enum CollectionIDType { Guid, GuidComb }

    public enum RelationType { Bag, IdBag, List, Set }

    public enum ManyRelationCascadeEnum { None, All, AllDeleteOrphan, SaveUpdate, Delete }

    public enum CascadeEnum { None, All, SaveUpdate }

    /// <summary>Marks a class as an entity; its table is the class name.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ActiveRecordAttribute : Attribute
    {
        public ActiveRecordAttribute() { }
        public ActiveRecordAttribute(string table) { Table = table; }
        public string Table { get; set; }
        public bool Lazy { get; set; }
        public string DiscriminatorValue { get; set; }
        public string DiscriminatorColumn { get; set; }
        public string DiscriminatorType { get; set; }
    }

    /// <summary>The class is the root of a table-per-subclass hierarchy.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class JoinedBaseAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyAttribute : Attribute
    {
        public PropertyAttribute() { }
        public PropertyAttribute(string column) { Column = column; }
        public string Column { get; set; }
        public PropertyAccess Access { get; set; }
        public string ColumnType { get; set; }
        public bool NotNull { get; set; }
        public string Default { get; set; }
        public bool Unique { get; set; }
        public string UniqueKey { get; set; }
        public string Index { get; set; }
        public bool OptimisticLock { get; set; } = true;
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : Attribute
    {
        public PrimaryKeyAttribute() : this(PrimaryKeyType.Native) { }
        public PrimaryKeyAttribute(PrimaryKeyType generator) { Generator = generator; }
        public PrimaryKeyAttribute(PrimaryKeyType generator, string column) : this(generator) { Column = column; }
        public PrimaryKeyType Generator { get; set; }
        public string Column { get; set; }
        public string ColumnType { get; set; }
        public PropertyAccess Access { get; set; }
    }

    /// <summary>The key of a joined subclass' table.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class JoinedKeyAttribute : Attribute
    {
        public JoinedKeyAttribute() { }
        public JoinedKeyAttribute(string column) { Column = column; }
        public string Column { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class VersionAttribute : Attribute
    {
        public string Column { get; set; }
        public string Type { get; set; }
        public PropertyAccess Access { get; set; }
    }

    /// <summary>Many-to-one.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class BelongsToAttribute : Attribute
    {
        public BelongsToAttribute() { }
        public BelongsToAttribute(string column) { Column = column; }
        public string Column { get; set; }
        public Type Type { get; set; }
        public PropertyAccess Access { get; set; }
        public bool NotNull { get; set; }
        public bool Insert { get; set; } = true;
        public bool Update { get; set; } = true;
        public CascadeEnum Cascade { get; set; }
        public string UniqueKey { get; set; }
    }

    /// <summary>Common arguments of the collection attributes.</summary>
    public abstract class RelationAttribute : Attribute
    {
        protected RelationAttribute(Type mapType) { MapType = mapType; }
        public Type MapType { get; private set; }
        public string Table { get; set; }
        public string ColumnKey { get; set; }
        public bool Inverse { get; set; }
        public bool Lazy { get; set; }
        public ManyRelationCascadeEnum Cascade { get; set; }
        public bool OptimisticLock { get; set; } = true;
        /// <summary>The index column of a list.</summary>
        public string Index { get; set; }
        /// <summary>An NHibernate IUserCollectionType.</summary>
        public Type CollectionType { get; set; }
        public RelationType RelationType { get; set; }
        /// <summary>An NHibernate IPropertyAccessor type name; it wins over Access.</summary>
        public string CustomAccess { get; set; }
        public PropertyAccess Access { get; set; }
    }

    /// <summary>One-to-many: the element table holds ColumnKey.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class HasManyAttribute : RelationAttribute
    {
        /// <summary>Without a type the element type is the collection property's type argument.</summary>
        public HasManyAttribute() : base(null) { }
        public HasManyAttribute(Type mapType) : base(mapType) { }
    }

    /// <summary>Many-to-many through Table (ColumnKey to this side, ColumnRef to the element).</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class HasAndBelongsToManyAttribute : RelationAttribute
    {
        public HasAndBelongsToManyAttribute(Type mapType) : base(mapType) { }
        public string ColumnRef { get; set; }
    }

    /// <summary>The row id of an idbag.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class CollectionIDAttribute : Attribute
    {
        public CollectionIDAttribute(CollectionIDType generator, string column, string columnType)
        {
            Generator = generator;
            Column = column;
            ColumnType = columnType;
        }
        public CollectionIDType Generator { get; private set; }
        public string Column { get; private set; }
        public string ColumnType { get; private set; }
    }

    /// <summary>A component: the members of MapType (else the property's type) are columns of the owner's table.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class NestedAttribute : Attribute
    {
        public PropertyAccess Access { get; set; }
        public Type MapType { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class OneToOneAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property)]
    public class CompositeUserTypeAttribute : Attribute { }
}
