// Stands in for NHibernate.Envers (not served): audit queries, their criteria and projection, turned
// into HQL over the "_AUD" entities, and the entity instantiator that makes historical objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NHibernate.Envers.Configuration;
using NHibernate.Envers.Query.Criteria;
using NHibernate.Envers.Reader;
using NHibernate.Type;

namespace NHibernate.Envers.Query
{
    public class AuditQueryCreator
    {
        private readonly AuditConfiguration _cfg;
        private readonly IAuditReaderImplementor _reader;

        internal AuditQueryCreator(AuditConfiguration cfg, IAuditReaderImplementor reader)
        {
            _cfg = cfg;
            _reader = reader;
        }

        /// <summary>
        /// Each audit row of the type, by revision. Rows are the entities, or when entitiesOnly is
        /// false object[] { entity, revision entity, RevisionType }. A deleted row's entity has only its id.
        /// </summary>
        public IAuditQuery ForRevisionsOfEntity(System.Type type, bool selectEntitiesOnly, bool selectDeletedEntities)
        {
            return new AuditQuery(_cfg.Audited(type), _reader, selectEntitiesOnly, null,
                selectDeletedEntities ? null : "e.REVTYPE <> " + (short)RevisionType.Deleted);
        }

        /// <summary>The entities of the type that existed at the revision, as they were then.</summary>
        public IAuditQuery ForEntitiesAtRevision(System.Type type, long revision)
        {
            var audited = _cfg.Audited(type);
            return new AuditQuery(audited, _reader, true, revision,
                $"e.originalId.REV = (select max(e2.originalId.REV) from {audited.AuditEntityName} e2 where e2.originalId.REV <= {revision}"
                + $" and e2.originalId.{audited.IdProperty} = e.originalId.{audited.IdProperty}) and e.REVTYPE <> {(short)RevisionType.Deleted}");
        }

        /// <summary>The entities of the type that were added, changed or deleted in the revision.</summary>
        public IAuditQuery ForEntitiesModifiedAtRevision(System.Type type, long revision)
        {
            return new AuditQuery(_cfg.Audited(type), _reader, true, revision, "e.originalId.REV = " + revision);
        }
    }

    public interface IAuditQuery
    {
        IAuditQuery Add(IAuditCriterion criterion);

        IAuditQuery AddProjection(IAuditProjection projection);

        IList GetResultList();

        IList<T> GetResultList<T>();
    }

    internal class AuditQuery : IAuditQuery
    {
        private readonly AuditedEntity _audited;
        private readonly IAuditReaderImplementor _reader;
        private readonly bool _entitiesOnly;
        private readonly long? _revision;
        private readonly List<string> _conditions = new List<string>();
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        private IAuditProjection _projection;

        public AuditQuery(AuditedEntity audited, IAuditReaderImplementor reader, bool entitiesOnly, long? revision, string condition)
        {
            _audited = audited;
            _reader = reader;
            _entitiesOnly = entitiesOnly;
            _revision = revision;
            if (condition != null)
            {
                _conditions.Add(condition);
            }
        }

        public IAuditQuery Add(IAuditCriterion criterion)
        {
            _conditions.Add(criterion.ToHql("e", _audited.IdProperty, _parameters));
            return this;
        }

        public IAuditQuery AddProjection(IAuditProjection projection)
        {
            // A second projection replaces the first in this stub; NHibernate.Envers keeps every
            // projection added and returns one object[] per result, with one value for each
            // projection.
            _projection = projection;
            return this;
        }

        public IList GetResultList()
        {
            var hql = $"select {(_projection == null ? "e" : _projection.ToHql("e", _audited.IdProperty))} from {_audited.AuditEntityName} e"
                + (_conditions.Count == 0 ? "" : " where " + string.Join(" and ", _conditions)) + " order by e.originalId.REV";
            var query = _reader.Session.CreateQuery(hql);
            foreach (var parameter in _parameters)
            {
                query.SetParameter(parameter.Key, parameter.Value);
            }
            var rows = query.List();
            if (_projection != null)
            {
                return rows;
            }
            var result = new ArrayList();
            foreach (IDictionary row in rows)
            {
                var revision = Convert.ToInt64(((IDictionary)row["originalId"])["REV"]);
                var entity = _reader.EntityInstantiator.Instantiate(row, _revision ?? revision);
                result.Add(_entitiesOnly ? entity
                    : new[] { entity, _reader.FindRevision(revision), (RevisionType)Convert.ToInt32(row["REVTYPE"]) });
            }
            return result;
        }

        public IList<T> GetResultList<T>()
        {
            return GetResultList().Cast<T>().ToList();
        }
    }

    public static class AuditEntity
    {
        /// <summary>The audited entity's identifier.</summary>
        public static AuditProperty Id()
        {
            return new AuditProperty((e, id) => $"{e}.originalId.{id}", v => v);
        }

        /// <summary>The identifier a many-to-one property pointed at.</summary>
        public static AuditProperty RelatedId(string property)
        {
            return new AuditProperty((e, id) => $"{e}.{property}", v => v);
        }

        public static AuditProperty RevisionNumber()
        {
            return new AuditProperty((e, id) => $"{e}.originalId.REV", v => v);
        }

        public static AuditProperty RevisionType()
        {
            return new AuditProperty((e, id) => $"{e}.REVTYPE", v => (short)(RevisionType)v);
        }
    }
}

namespace NHibernate.Envers.Query.Criteria
{
    public interface IAuditCriterion
    {
        /// <summary>The HQL condition on the audit entity alias; values go into parameters.</summary>
        string ToHql(string alias, string idProperty, IDictionary<string, object> parameters);
    }

    public interface IAuditProjection
    {
        string ToHql(string alias, string idProperty);
    }

    /// <summary>A value of the audit rows a query can compare or select.</summary>
    public class AuditProperty : IAuditProjection
    {
        private readonly Func<string, string, string> _path;
        private readonly Func<object, object> _convert;

        internal AuditProperty(Func<string, string, string> path, Func<object, object> convert)
        {
            _path = path;
            _convert = convert;
        }

        public IAuditCriterion Eq(object value)
        {
            return new Comparison(this, "=", value);
        }

        public IAuditCriterion Le(object value)
        {
            return new Comparison(this, "<=", value);
        }

        public string ToHql(string alias, string idProperty)
        {
            return _path(alias, idProperty);
        }

        private class Comparison : IAuditCriterion
        {
            private readonly AuditProperty _property;
            private readonly string _op;
            private readonly object _value;

            public Comparison(AuditProperty property, string op, object value)
            {
                _property = property;
                _op = op;
                _value = value;
            }

            public string ToHql(string alias, string idProperty, IDictionary<string, object> parameters)
            {
                var path = _property.ToHql(alias, idProperty);
                if (_value == null)
                {
                    return path + (_op == "=" ? " is null" : " " + _op + " null");
                }
                var name = "p" + parameters.Count;
                parameters[name] = _property._convert(_value);
                return $"{path} {_op} :{name}";
            }
        }
    }

    /// <summary>The audited entity's identifier equals (or, with equals false, differs from) the id.</summary>
    public class IdentifierEqAuditExpression : IAuditCriterion
    {
        private readonly object _id;
        private readonly bool _equals;

        public IdentifierEqAuditExpression(object id, bool equals)
        {
            _id = id;
            _equals = equals;
        }

        public string ToHql(string alias, string idProperty, IDictionary<string, object> parameters)
        {
            var name = "p" + parameters.Count;
            parameters[name] = _id;
            return $"{alias}.originalId.{idProperty} {(_equals ? "=" : "<>")} :{name}";
        }
    }
}

namespace NHibernate.Envers.Entities
{
    /// <summary>Makes historical entities from audit rows, once per entity, id and revision of a reader.</summary>
    public class EntityInstantiator
    {
        private readonly AuditConfiguration _cfg;
        private readonly IAuditReaderImplementor _reader;
        private readonly Dictionary<string, object> _made = new Dictionary<string, object>();

        internal EntityInstantiator(AuditConfiguration cfg, IAuditReaderImplementor reader)
        {
            _cfg = cfg;
            _reader = reader;
        }

        /// <summary>The entity of an audit row; its relations are resolved as at the revision.</summary>
        public object Instantiate(IDictionary row, long revision)
        {
            var audited = _cfg.AuditedByAuditName((string)row["$type$"]);
            var id = ((IDictionary)row["originalId"])[audited.IdProperty];
            var key = audited.Class.RootClazz.EntityName + "#" + id + "#" + revision;
            object entity;
            if (_made.TryGetValue(key, out entity))
            {
                return entity;
            }
            var persister = _reader.Session.GetSessionImplementation().Factory.GetEntityPersister(audited.EntityName);
            entity = persister.Instantiate(id);
            _made[key] = entity;
            if (Convert.ToInt32(row["REVTYPE"]) == (int)RevisionType.Deleted)
            {
                return entity;
            }
            foreach (var name in audited.Properties)
            {
                var i = Array.IndexOf(persister.PropertyNames, name);
                var entityType = persister.PropertyTypes[i] as EntityType;
                var value = row[name];
                persister.SetPropertyValue(entity, i, entityType == null ? value : Resolve(entityType.GetAssociatedEntityName(), value, revision));
            }
            foreach (var collection in audited.Collections)
            {
                persister.SetPropertyValue(entity, Array.IndexOf(persister.PropertyNames, collection.Key),
                    collection.Value.RestoreCollection(_cfg, _reader, id, revision));
            }
            return entity;
        }

        /// <summary>
        /// The entity with the id as at the revision: from its audit rows when its class is audited
        /// (null if deleted by then), else, or before its first audit row, the current entity.
        /// </summary>
        public object Resolve(string entityName, object id, long revision)
        {
            if (id == null)
            {
                return null;
            }
            var audited = _cfg.Audited(entityName);
            if (audited == null)
            {
                return _reader.Session.Load(entityName, id);
            }
            object entity;
            if (_made.TryGetValue(audited.Class.RootClazz.EntityName + "#" + id + "#" + revision, out entity))
            {
                return entity;
            }
            var row = Latest(audited, id, revision);
            return row == null ? _reader.Session.Get(entityName, id) : Convert.ToInt32(row["REVTYPE"]) == (int)RevisionType.Deleted ? null : Instantiate(row, revision);
        }

        internal object Find(string entityName, object id, long revision)
        {
            var row = Latest(_cfg.Audited(entityName), id, revision);
            return row == null || Convert.ToInt32(row["REVTYPE"]) == (int)RevisionType.Deleted ? null : Instantiate(row, revision);
        }

        private IDictionary Latest(AuditedEntity audited, object id, long revision)
        {
            var name = audited.AuditEntityName;
            var hql = $"select e from {name} e where e.originalId.{audited.IdProperty} = :id and e.originalId.REV = "
                + $"(select max(e2.originalId.REV) from {name} e2 where e2.originalId.{audited.IdProperty} = :id and e2.originalId.REV <= :rev)";
            return (IDictionary)_reader.Session.CreateQuery(hql).SetParameter("id", id).SetParameter("rev", revision).UniqueResult();
        }
    }
}
