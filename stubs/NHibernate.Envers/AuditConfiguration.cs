// Stands in for NHibernate.Envers (not served): which entities are audited, their audit entities and
// how they are joined to an NHibernate Configuration.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using NHibernate.Engine;
using NHibernate.Envers.Entities.Mapper;
using NHibernate.Envers.Entities.Mapper.Relation;
using NHibernate.Envers.Entities.Mapper.Relation.Query;
using NHibernate.Mapping;
using NHibernate.Persister.Entity;
using NHibernate.Util;

namespace NHibernate.Envers.Configuration
{
    /// <summary>
    /// Auditing of a set of mapped entity types. Each audited hierarchy gets the dynamic entity
    /// "&lt;EntityName&gt;_AUD" in table "&lt;RootTable&gt;_AUD": composite id "originalId" (the entity id and
    /// REV, the revision entity's id), REVTYPE, and every property; a many-to-one is kept as the
    /// referenced id. An owned many-to-many gets "&lt;Table&gt;_AUD" with originalId
    /// {&lt;Owner&gt;_&lt;IdName&gt;, &lt;Collection&gt;_&lt;IdName&gt;, REV}.
    /// </summary>
    public class AuditConfiguration
    {
        private static readonly XNamespace Hbm = "urn:nhibernate-mapping-2.2";
        private readonly HashSet<System.Type> _types = new HashSet<System.Type>();
        private readonly Dictionary<System.Type, ICustomCollectionMapperFactory> _factories = new Dictionary<System.Type, ICustomCollectionMapperFactory>();
        private readonly Dictionary<string, AuditedEntity> _entities = new Dictionary<string, AuditedEntity>();
        private readonly ConditionalWeakTable<ISessionImplementor, AuditWork> _work = new ConditionalWeakTable<ISessionImplementor, AuditWork>();
        private NHibernate.Cfg.Configuration _cfg;

        /// <param name="revisionEntity">A mapped entity whose identifier is the revision number.</param>
        /// <param name="revisionDateProperty">Its DateTime property that gets the UTC time of the revision.</param>
        /// <param name="listener">Called with each new revision entity; may be null.</param>
        public AuditConfiguration(System.Type revisionEntity, string revisionDateProperty, IRevisionListener listener)
        {
            RevisionEntity = revisionEntity;
            RevisionDateProperty = revisionDateProperty;
            Listener = listener;
        }

        public System.Type RevisionEntity { get; private set; }

        public string RevisionDateProperty { get; private set; }

        public IRevisionListener Listener { get; private set; }

        /// <summary>Audits the mapped entity type (its subclasses are audited only when passed too).</summary>
        public AuditConfiguration Audit(System.Type entity)
        {
            _types.Add(entity);
            return this;
        }

        /// <summary>Audits collections mapped with this collection-type (an IUserCollectionType) through the factory's mapper.</summary>
        public AuditConfiguration SetCollectionMapperFactory(System.Type collectionType, ICustomCollectionMapperFactory factory)
        {
            _factories[collectionType] = factory;
            return this;
        }

        /// <summary>
        /// Adds the audit mappings to the configuration, whose entities must be mapped already, and
        /// the listeners that record revisions on flush.
        /// </summary>
        public void Integrate(NHibernate.Cfg.Configuration cfg)
        {
            if (_types.Count == 0)
            {
                return;
            }
            _cfg = cfg;
            // Collection keys and element references are bound in NHibernate's second pass.
            cfg.BuildMappings();
            var revisionId = cfg.GetClassMapping(RevisionEntity).Identifier;
            var revType = TypeName(revisionId);
            var classes = _types.Select(t => cfg.GetClassMapping(t) ?? throw new MappingException("Audited type " + t + " is not mapped.")).ToList();
            foreach (var pc in classes)
            {
                _entities[pc.EntityName] = new AuditedEntity(pc);
            }

            // One mapping per hierarchy, holding the audited classes and the classes between them and the root.
            var xml = new XElement(Hbm + "hibernate-mapping", new XAttribute("auto-import", "false"));
            foreach (var root in classes.Select(c => c.RootClazz).Distinct())
            {
                var included = new HashSet<PersistentClass>(classes.Where(c => c.RootClazz == root).SelectMany(Ancestors));
                var cls = AuditClass("class", root, null, root.Discriminator != null);
                cls.Add(new XAttribute("table", root.Table.Name + "_AUD"));
                cls.AddFirst(new XElement(Hbm + "composite-id", new XAttribute("name", "originalId"),
                        KeyProperty(root.IdentifierProperty.Name, TypeName(root.Identifier), root.Identifier),
                        KeyProperty("REV", revType, null)),
                    root.Discriminator == null && included.Count == 1 ? null
                        : new XElement(Hbm + "discriminator", Column(root.Discriminator?.ColumnIterator.First().Text ?? "REVCLASS"),
                            new XAttribute("type", root.Discriminator == null ? "String" : TypeName(root.Discriminator))),
                    Property("REVTYPE", "Int16", "REVTYPE"));
                AddSubclasses(cls, root, included, root.Discriminator != null);
                xml.Add(cls);
            }
            cfg.AddXmlString(new XDocument(xml).ToString());

            // Collections: owned many-to-many get their own audit entity; the mappers rebuild
            // many-to-many and one-to-many collections whose elements are audited.
            var middle = new XElement(Hbm + "hibernate-mapping");
            foreach (var entity in _entities.Values)
            {
                foreach (var property in entity.Class.PropertyClosureIterator.Where(p => p.Value is global::NHibernate.Mapping.Collection))
                {
                    var collection = (global::NHibernate.Mapping.Collection)property.Value;
                    var mapper = CollectionMapper(property, collection, middle, revType);
                    if (mapper != null)
                    {
                        entity.Collections[property.Name] = mapper;
                        CollectionMappers[collection.Role] = mapper;
                    }
                }
            }
            if (middle.HasElements)
            {
                cfg.AddXmlString(new XDocument(middle).ToString());
            }

            var listener = new AuditEventListener(this);
            var listeners = cfg.EventListeners;
            listeners.PostInsertEventListeners = listeners.PostInsertEventListeners.Concat(new[] { listener }).ToArray();
            listeners.PostUpdateEventListeners = listeners.PostUpdateEventListeners.Concat(new[] { listener }).ToArray();
            listeners.PostDeleteEventListeners = listeners.PostDeleteEventListeners.Concat(new[] { listener }).ToArray();
            listeners.PostCollectionRecreateEventListeners = listeners.PostCollectionRecreateEventListeners.Concat(new[] { listener }).ToArray();
            listeners.PreCollectionUpdateEventListeners = listeners.PreCollectionUpdateEventListeners.Concat(new[] { listener }).ToArray();
            listeners.PreCollectionRemoveEventListeners = listeners.PreCollectionRemoveEventListeners.Concat(new[] { listener }).ToArray();
            listeners.FlushEventListeners = listeners.FlushEventListeners.Concat(new[] { listener }).ToArray();
        }

        internal Dictionary<string, IPropertyMapper> CollectionMappers { get; } = new Dictionary<string, IPropertyMapper>();

        internal bool IsAudited(System.Type type)
        {
            return _entities.Values.Any(e => e.Class.MappedClass == type);
        }

        internal AuditedEntity Audited(System.Type type)
        {
            return _entities.Values.FirstOrDefault(e => e.Class.MappedClass == type) ?? throw new ArgumentException(type + " is not audited.");
        }

        internal AuditedEntity Audited(string entityName)
        {
            AuditedEntity entity;
            return entityName != null && _entities.TryGetValue(entityName, out entity) ? entity : null;
        }

        internal AuditedEntity AuditedByAuditName(string auditEntityName)
        {
            return _entities.Values.First(e => e.AuditEntityName == auditEntityName);
        }

        internal IEntityPersister RevisionPersister(ISession session)
        {
            return session.GetSessionImplementation().Factory.GetEntityPersister(RevisionEntity.FullName);
        }

        /// <summary>The pending revision of a session, made on first use: saved through a child session on its connection.</summary>
        internal AuditWork Work(ISessionImplementor session)
        {
            AuditWork work;
            if (!_work.TryGetValue(session, out work))
            {
                work = new AuditWork(this, session);
                _work.Add(session, work);
            }
            return work;
        }

        internal AuditWork PendingWork(ISessionImplementor session)
        {
            AuditWork work;
            return _work.TryGetValue(session, out work) ? work : null;
        }

        internal void EndWork(ISessionImplementor session)
        {
            _work.Remove(session);
        }

        private static IEnumerable<PersistentClass> Ancestors(PersistentClass pc)
        {
            for (; pc != null; pc = pc.Superclass)
            {
                yield return pc;
            }
        }

        private XElement AuditClass(string kind, PersistentClass pc, PersistentClass parent, bool discriminated)
        {
            var element = new XElement(Hbm + kind, new XAttribute("entity-name", pc.EntityName + "_AUD"),
                new XAttribute("discriminator-value", discriminated ? pc.DiscriminatorValue : pc.EntityName));
            var inherited = new HashSet<string>(parent == null ? Enumerable.Empty<string>() : parent.PropertyClosureIterator.Select(p => p.Name));
            foreach (var property in pc.PropertyClosureIterator.Where(p => Kept(p) && !inherited.Contains(p.Name)))
            {
                var type = property.Value is ManyToOne toOne ? TypeName(_cfg.GetClassMapping(toOne.ReferencedEntityName).Identifier) : TypeName(property.Value);
                element.Add(Property(property.Name, type, property.Value, property.IsInsertable));
            }
            Audited(pc.EntityName)?.Properties.AddRange(pc.PropertyClosureIterator.Where(Kept).Select(p => p.Name));
            return element;
        }

        /// <summary>Plain properties and many-to-ones are kept; collections are recorded by their mappers.</summary>
        private static bool Kept(global::NHibernate.Mapping.Property p)
        {
            // Component and any-mapped properties are left out of the audit entity here.
            // NHibernate.Envers audits component properties too.
            return p.Value is ManyToOne || (p.Value is SimpleValue && !(p.Value is Component) && !(p.Value is ToOne) && !(p.Value is Any));
        }

        private void AddSubclasses(XElement element, PersistentClass pc, HashSet<PersistentClass> included, bool discriminated)
        {
            foreach (var sub in pc.DirectSubclasses.Where(included.Contains))
            {
                var child = AuditClass("subclass", sub, pc, discriminated);
                AddSubclasses(child, sub, included, discriminated);
                element.Add(child);
            }
        }

        private IPropertyMapper CollectionMapper(global::NHibernate.Mapping.Property property, global::NHibernate.Mapping.Collection collection, XElement middle, string revType)
        {
            ICustomCollectionMapperFactory factory = null;
            var collectionType = collection.TypeName == null ? null : ReflectHelper.ClassForName(collection.TypeName);
            if (collectionType != null)
            {
                _factories.TryGetValue(collectionType, out factory);
            }
            var owner = collection.Owner;
            CommonCollectionMapperData data;
            IMiddleComponentMapper element;
            if (collection.Element is OneToMany oneToMany)
            {
                var child = Audited(oneToMany.ReferencedEntityName);
                var keyColumn = collection.Key.ColumnIterator.First().Text;
                var back = child?.Class.PropertyClosureIterator.FirstOrDefault(p => p.Value is ManyToOne && p.ColumnIterator.Any(c => c.Text == keyColumn));
                // A one-to-many whose child has no many-to-one on the key column is not audited
                // here. NHibernate.Envers records such a unidirectional collection in a middle
                // audit table.
                if (back == null)
                {
                    return null;
                }
                data = new CommonCollectionMapperData(null, new OneToManyQueryGenerator(child, back.Name));
                element = new EntityDataComponentMapper();
            }
            else if (collection.Element is ManyToOne manyToMany && !collection.IsInverse)
            {
                var target = _cfg.GetClassMapping(manyToMany.ReferencedEntityName);
                var ownerKey = StringHelper.Unqualify(owner.EntityName) + "_" + owner.IdentifierProperty.Name;
                var elementKey = property.Name + "_" + target.IdentifierProperty.Name;
                var entityName = collection.CollectionTable.Name + "_AUD";
                if (!middle.Elements().Any(e => (string)e.Attribute("entity-name") == entityName))
                {
                    middle.Add(new XElement(Hbm + "class", new XAttribute("entity-name", entityName), new XAttribute("table", entityName),
                        new XElement(Hbm + "composite-id", new XAttribute("name", "originalId"),
                            KeyProperty(ownerKey, TypeName(owner.Identifier), collection.Key),
                            KeyProperty(elementKey, TypeName(target.Identifier), manyToMany), KeyProperty("REV", revType, null)),
                        Property("REVTYPE", "Int16", "REVTYPE")));
                }
                data = new CommonCollectionMapperData(entityName, new MiddleQueryGenerator(entityName, ownerKey, elementKey));
                data.OwnerKey = ownerKey;
                element = new MiddleRelatedComponentMapper(manyToMany.ReferencedEntityName, elementKey);
            }
            else
            {
                return null;
            }
            data.CollectionType = collection.CollectionType;
            var elementData = new MiddleComponentData(element, 0);
            return factory != null
                ? factory.Create(new EnversProxyFactory(), data, elementData, null, false)
                : new ListCollectionMapper(data, elementData);
        }

        private static XElement KeyProperty(string name, string type, IValue columns)
        {
            return new XElement(Hbm + "key-property", new XAttribute("name", name), new XAttribute("type", type),
                columns == null ? new[] { Column(name) } : columns.ColumnIterator.OfType<Column>().Select(c => Column(c.Name)));
        }

        private static XElement Property(string name, string type, IValue columns, bool insertable = true)
        {
            return new XElement(Hbm + "property", new XAttribute("name", name), new XAttribute("type", type),
                insertable ? null : new[] { new XAttribute("insert", "false"), new XAttribute("update", "false") },
                columns.ColumnIterator.OfType<Column>().Select(c => Column(c.Name, c.Length)));
        }

        private static XElement Property(string name, string type, string column)
        {
            return new XElement(Hbm + "property", new XAttribute("name", name), new XAttribute("type", type), Column(column));
        }

        private static XElement Column(string name, int length = global::NHibernate.Mapping.Column.DefaultLength)
        {
            return new XElement(Hbm + "column", new XAttribute("name", name), length == global::NHibernate.Mapping.Column.DefaultLength ? null : new XAttribute("length", length));
        }

        private static string TypeName(IValue value)
        {
            return (value as SimpleValue)?.TypeName ?? value.Type.ReturnedClass.AssemblyQualifiedName;
        }
    }

    /// <summary>An audited entity class and its audit entity.</summary>
    internal class AuditedEntity
    {
        public AuditedEntity(PersistentClass pc)
        {
            Class = pc;
            EntityName = pc.EntityName;
            AuditEntityName = pc.EntityName + "_AUD";
            IdProperty = pc.RootClazz.IdentifierProperty.Name;
        }

        public PersistentClass Class { get; private set; }
        public string EntityName { get; private set; }
        public string AuditEntityName { get; private set; }
        public string IdProperty { get; private set; }

        /// <summary>The properties kept in the audit entity, inherited ones included.</summary>
        public List<string> Properties { get; } = new List<string>();

        /// <summary>Collection property name to the mapper that records and rebuilds it.</summary>
        public Dictionary<string, IPropertyMapper> Collections { get; } = new Dictionary<string, IPropertyMapper>();
    }
}
