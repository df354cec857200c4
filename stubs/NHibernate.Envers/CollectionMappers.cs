// Stands in for NHibernate.Envers (not served): how audited collections are recorded and rebuilt.
// A mapper compares a collection's old and new content and writes a row per changed element to the
// middle audit entity of an owned many-to-many; an initializor rebuilds the collection as at a
// revision from the rows a query generator finds. 029's Auditing derives its own from these bases.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NHibernate.Collection;
using NHibernate.Engine;
using NHibernate.Envers.Configuration;
using NHibernate.Envers.Entities;
using NHibernate.Envers.Entities.Mapper.Relation.Lazy.Initializor;
using NHibernate.Envers.Entities.Mapper.Relation.Query;
using NHibernate.Envers.Reader;
using NHibernate.Type;

namespace NHibernate.Envers.Entities.Mapper
{
    /// <summary>Records and rebuilds one audited collection property.</summary>
    public interface IPropertyMapper
    {
        /// <summary>
        /// Writes through write(auditEntityName, row) a row per element added or removed between the
        /// old content (null for none) and the new collection (null when removed); tells whether any was.
        /// </summary>
        bool RecordCollectionChanges(ISessionImplementor session, IPersistentCollection newCollection, object oldCollection, object ownerId,
            Action<string, IDictionary<string, object>> write);

        /// <summary>The collection of the owner as it was at the revision.</summary>
        object RestoreCollection(AuditConfiguration cfg, IAuditReaderImplementor reader, object ownerId, long revision);
    }
}

namespace NHibernate.Envers.Entities.Mapper.Relation
{
    /// <summary>Made by AuditConfiguration for each audited collection whose collection-type it was given.</summary>
    public interface ICustomCollectionMapperFactory
    {
        IPropertyMapper Create(IEnversProxyFactory enversProxyFactory, CommonCollectionMapperData commonCollectionMapperData,
            MiddleComponentData elementComponentData, MiddleComponentData indexComponentData, bool embeddableElementType);
    }

    /// <summary>Handed to the mapper factories; collections are rebuilt at once, so it makes no proxies.</summary>
    public interface IEnversProxyFactory
    {
    }

    internal class EnversProxyFactory : IEnversProxyFactory
    {
    }

    /// <summary>What all mappers of one collection share.</summary>
    public class CommonCollectionMapperData
    {
        internal CommonCollectionMapperData(string middleEntityName, IRelationQueryGenerator queryGenerator)
        {
            MiddleEntityName = middleEntityName;
            QueryGenerator = queryGenerator;
        }

        /// <summary>The audit entity of the many-to-many table; null for a one-to-many, whose elements are audited themselves.</summary>
        public string MiddleEntityName { get; private set; }

        /// <summary>The owner's key in the middle entity's originalId.</summary>
        public string OwnerKey { get; internal set; }

        public IRelationQueryGenerator QueryGenerator { get; private set; }

        internal CollectionType CollectionType { get; set; }
    }

    /// <summary>A part of the rows of a collection: its mapper and its index in a row.</summary>
    public class MiddleComponentData
    {
        public MiddleComponentData(IMiddleComponentMapper componentMapper, int componentIndex)
        {
            ComponentMapper = componentMapper;
            ComponentIndex = componentIndex;
        }

        public IMiddleComponentMapper ComponentMapper { get; private set; }

        public int ComponentIndex { get; private set; }
    }

    public interface IMiddleComponentMapper
    {
        /// <summary>Puts what identifies the element obj into the middle row (its key part into idData).</summary>
        void MapToMapFromObject(ISessionImplementor session, IDictionary<string, object> idData, IDictionary<string, object> data, object obj);

        /// <summary>The element a row stands for, as at the revision.</summary>
        object MapToObjectFromFullMap(EntityInstantiator entityInstantiator, IDictionary data, object dataObject, long revision);
    }

    /// <summary>The element of a many-to-many: its id, kept in the middle entity's originalId.</summary>
    internal class MiddleRelatedComponentMapper : IMiddleComponentMapper
    {
        private readonly string _entityName;
        private readonly string _key;

        public MiddleRelatedComponentMapper(string entityName, string key)
        {
            _entityName = entityName;
            _key = key;
        }

        public void MapToMapFromObject(ISessionImplementor session, IDictionary<string, object> idData, IDictionary<string, object> data, object obj)
        {
            idData[_key] = AuditEventListener.IdOf(session, _entityName, obj);
        }

        public object MapToObjectFromFullMap(EntityInstantiator entityInstantiator, IDictionary data, object dataObject, long revision)
        {
            return entityInstantiator.Resolve(_entityName, ((IDictionary)data["originalId"])[_key], revision);
        }
    }

    /// <summary>The element of a one-to-many: its own audit row.</summary>
    internal class EntityDataComponentMapper : IMiddleComponentMapper
    {
        public void MapToMapFromObject(ISessionImplementor session, IDictionary<string, object> idData, IDictionary<string, object> data, object obj)
        {
        }

        public object MapToObjectFromFullMap(EntityInstantiator entityInstantiator, IDictionary data, object dataObject, long revision)
        {
            return entityInstantiator.Instantiate(data, revision);
        }
    }

    [Serializable]
    public abstract class AbstractCollectionMapper : IPropertyMapper
    {
        /// <param name="proxyType">The collection type the mapper rebuilds (its initializor makes it).</param>
        /// <param name="ordinalInId">Whether an element's position is part of its key; positions are not kept here.</param>
        /// <param name="revisionTypeInId">Whether REVTYPE is part of the key; it is kept beside the key here.</param>
        protected AbstractCollectionMapper(IEnversProxyFactory enversProxyFactory, CommonCollectionMapperData commonCollectionMapperData,
            System.Type proxyType, bool ordinalInId, bool revisionTypeInId)
        {
            CommonCollectionMapperData = commonCollectionMapperData;
        }

        protected CommonCollectionMapperData CommonCollectionMapperData { get; private set; }

        protected abstract IEnumerable GetNewCollectionContent(IPersistentCollection newCollection);

        /// <summary>oldCollection is the list of elements the collection held when loaded, or null.</summary>
        protected abstract IEnumerable GetOldCollectionContent(object oldCollection);

        protected abstract void MapToMapFromObject(ISessionImplementor session, IDictionary<string, object> idData, IDictionary<string, object> data, object changed);

        protected abstract IInitializor GetInitializor(AuditConfiguration verCfg, IAuditReaderImplementor versionsReader, object primaryKey, long revision, bool removed);

        public bool RecordCollectionChanges(ISessionImplementor session, IPersistentCollection newCollection, object oldCollection, object ownerId,
            Action<string, IDictionary<string, object>> write)
        {
            var removed = (GetOldCollectionContent(oldCollection) ?? new object[0]).Cast<object>().ToList();
            var added = new List<object>();
            foreach (var element in newCollection == null ? new object[0] : GetNewCollectionContent(newCollection).Cast<object>())
            {
                var i = removed.IndexOf(element);
                if (i >= 0)
                {
                    removed.RemoveAt(i);
                }
                else
                {
                    added.Add(element);
                }
            }
            if (CommonCollectionMapperData.MiddleEntityName != null)
            {
                foreach (var change in added.Select(a => new { a, type = RevisionType.Added }).Concat(removed.Select(r => new { a = r, type = RevisionType.Deleted })))
                {
                    var idData = new Dictionary<string, object> { { CommonCollectionMapperData.OwnerKey, ownerId } };
                    var data = new Dictionary<string, object> { { "originalId", idData }, { "REVTYPE", (short)change.type } };
                    MapToMapFromObject(session, idData, data, change.a);
                    write(CommonCollectionMapperData.MiddleEntityName, data);
                }
            }
            return added.Count + removed.Count > 0;
        }

        public object RestoreCollection(AuditConfiguration cfg, IAuditReaderImplementor reader, object ownerId, long revision)
        {
            return GetInitializor(cfg, reader, ownerId, revision, false).Initialize();
        }
    }

    /// <summary>The mapper of collections with no factory: the collection type makes the empty collection.</summary>
    [Serializable]
    internal class ListCollectionMapper : AbstractCollectionMapper
    {
        private readonly MiddleComponentData _element;

        public ListCollectionMapper(CommonCollectionMapperData data, MiddleComponentData element) : base(null, data, null, false, false)
        {
            _element = element;
        }

        protected override IEnumerable GetNewCollectionContent(IPersistentCollection newCollection)
        {
            return (IEnumerable)newCollection;
        }

        protected override IEnumerable GetOldCollectionContent(object oldCollection)
        {
            return (IEnumerable)oldCollection;
        }

        protected override void MapToMapFromObject(ISessionImplementor session, IDictionary<string, object> idData, IDictionary<string, object> data, object changed)
        {
            _element.ComponentMapper.MapToMapFromObject(session, idData, data, changed);
        }

        protected override IInitializor GetInitializor(AuditConfiguration verCfg, IAuditReaderImplementor versionsReader, object primaryKey, long revision, bool removed)
        {
            return new Initializor(verCfg, versionsReader, CommonCollectionMapperData, primaryKey, revision, _element);
        }

        private class Initializor : AbstractCollectionInitializor<object>
        {
            private readonly CommonCollectionMapperData _data;
            private readonly MiddleComponentData _element;

            public Initializor(AuditConfiguration cfg, IAuditReaderImplementor reader, CommonCollectionMapperData data, object ownerId, long revision, MiddleComponentData element)
                : base(cfg, reader, data.QueryGenerator, ownerId, revision, false)
            {
                _data = data;
                _element = element;
            }

            protected override object InitializeCollection(int size)
            {
                return _data.CollectionType.Instantiate(size);
            }

            protected override void AddToCollection(object collection, object collectionRow)
            {
                var element = _element.ComponentMapper.MapToObjectFromFullMap(EntityInstantiator, (IDictionary)((IList)collectionRow)[_element.ComponentIndex], null, Revision);
                collection.GetType().GetMethod("Add", new[] { element?.GetType() ?? typeof(object) })?.Invoke(collection, new[] { element });
            }
        }
    }
}

namespace NHibernate.Envers.Entities.Mapper.Relation.Lazy.Initializor
{
    public interface IInitializor
    {
        object Initialize();
    }

    /// <summary>Builds a collection from the rows its query generator finds for the owner at the revision.</summary>
    public abstract class AbstractCollectionInitializor<T> : IInitializor
    {
        private readonly IAuditReaderImplementor _reader;
        private readonly IRelationQueryGenerator _queryGenerator;
        private readonly object _primaryKey;

        protected AbstractCollectionInitializor(AuditConfiguration verCfg, IAuditReaderImplementor versionsReader, IRelationQueryGenerator queryGenerator,
            object primaryKey, long revision, bool removed)
        {
            _reader = versionsReader;
            _queryGenerator = queryGenerator;
            _primaryKey = primaryKey;
            Revision = revision;
            EntityInstantiator = versionsReader.EntityInstantiator;
        }

        protected EntityInstantiator EntityInstantiator { get; private set; }

        protected long Revision { get; private set; }

        protected abstract T InitializeCollection(int size);

        /// <summary>collectionRow is an IList whose items are the rows' parts (see MiddleComponentData.ComponentIndex).</summary>
        protected abstract void AddToCollection(T collection, object collectionRow);

        public object Initialize()
        {
            var rows = _queryGenerator.GetRows(_reader, _primaryKey, Revision);
            var collection = InitializeCollection(rows.Count);
            foreach (var row in rows)
            {
                AddToCollection(collection, row);
            }
            return collection;
        }
    }
}

namespace NHibernate.Envers.Entities.Mapper.Relation.Query
{
    public interface IRelationQueryGenerator
    {
        /// <summary>The rows (object[] { audit row }) of the owner's collection at the revision.</summary>
        IList GetRows(IAuditReaderImplementor reader, object ownerId, long revision);
    }

    /// <summary>A many-to-many: the middle rows of the owner whose latest change up to the revision is not a removal.</summary>
    internal class MiddleQueryGenerator : IRelationQueryGenerator
    {
        private readonly string _hql;

        public MiddleQueryGenerator(string entityName, string ownerKey, string elementKey)
        {
            _hql = $"select m from {entityName} m where m.originalId.{ownerKey} = :owner and m.REVTYPE <> {(short)RevisionType.Deleted} and m.originalId.REV = "
                + $"(select max(m2.originalId.REV) from {entityName} m2 where m2.originalId.{ownerKey} = :owner"
                + $" and m2.originalId.{elementKey} = m.originalId.{elementKey} and m2.originalId.REV <= :rev)";
        }

        public IList GetRows(IAuditReaderImplementor reader, object ownerId, long revision)
        {
            return reader.Session.CreateQuery(_hql).SetParameter("owner", ownerId).SetParameter("rev", revision)
                .List().Cast<object>().Select(r => new[] { r }).ToList();
        }
    }

    /// <summary>A one-to-many: the elements' own rows whose latest state up to the revision points at the owner.</summary>
    internal class OneToManyQueryGenerator : IRelationQueryGenerator
    {
        private readonly string _hql;

        public OneToManyQueryGenerator(AuditedEntity element, string backProperty)
        {
            var name = element.AuditEntityName;
            var id = element.IdProperty;
            _hql = $"select e from {name} e where e.{backProperty} = :owner and e.REVTYPE <> {(short)RevisionType.Deleted} and e.originalId.REV = "
                + $"(select max(e2.originalId.REV) from {name} e2 where e2.originalId.{id} = e.originalId.{id} and e2.originalId.REV <= :rev)";
        }

        public IList GetRows(IAuditReaderImplementor reader, object ownerId, long revision)
        {
            return reader.Session.CreateQuery(_hql).SetParameter("owner", ownerId).SetParameter("rev", revision)
                .List().Cast<object>().Select(r => new[] { r }).ToList();
        }
    }
}
