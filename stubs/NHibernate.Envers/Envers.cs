// Stands in for NHibernate.Envers (not served): the revision listener, revision types and the audit
// reader the callers use. Audit rows live in NHibernate entities "<Entity>_AUD" that
// AuditConfiguration maps; AuditEventListener writes them and AuditReader reads them back.
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate.Engine;
using NHibernate.Envers.Configuration;
using NHibernate.Envers.Entities;
using NHibernate.Envers.Query;
using NHibernate.Envers.Reader;

namespace NHibernate.Envers
{
    /// <summary>Called with each new revision entity before it is saved.</summary>
    public interface IRevisionListener
    {
        void NewRevision(object revisionEntity);
    }

    /// <summary>Stored in the REVTYPE column as its number.</summary>
    public enum RevisionType
    {
        Added = 0,
        Modified = 1,
        Deleted = 2,
    }

    public static class AuditReaderFactory
    {
        /// <summary>A reader on the session; its factory must have been configured through AuditConfiguration.Integrate.</summary>
        public static IAuditReader Auditer(ISession session)
        {
            var implementor = session.GetSessionImplementation();
            var listener = implementor.Listeners.PostInsertEventListeners.OfType<AuditEventListener>().FirstOrDefault();
            if (listener == null)
            {
                throw new InvalidOperationException("Auditing is not configured for this session factory.");
            }
            return new AuditReader(listener.Configuration, session);
        }
    }

    public interface IAuditReader
    {
        /// <summary>The entity as it was at the revision, or null if it did not exist then.</summary>
        object Find(System.Type type, object id, long revision);

        /// <summary>The revisions in which the entity changed, in ascending order.</summary>
        IEnumerable<long> GetRevisions(System.Type type, object id);

        /// <summary>The timestamp of the revision, as stored (UTC).</summary>
        DateTime GetRevisionDate(long revision);

        object FindRevision(long revision);

        T FindRevision<T>(long revision);

        IDictionary<long, T> FindRevisions<T>(IEnumerable<long> revisions);

        /// <summary>The revision entity the session's pending changes will be recorded under; persist saves it now.</summary>
        T GetCurrentRevision<T>(bool persist);

        bool IsEntityClassAudited(System.Type type);

        AuditQueryCreator CreateQuery();
    }
}

namespace NHibernate.Envers.Reader
{
    /// <summary>What the collection mappers need of a reader: its session and how rows become entities.</summary>
    public interface IAuditReaderImplementor : IAuditReader
    {
        ISession Session { get; }

        EntityInstantiator EntityInstantiator { get; }
    }

    internal class AuditReader : IAuditReaderImplementor
    {
        private readonly AuditConfiguration _cfg;

        public AuditReader(AuditConfiguration cfg, ISession session)
        {
            _cfg = cfg;
            Session = session;
            EntityInstantiator = new EntityInstantiator(cfg, this);
        }

        public ISession Session { get; private set; }

        public EntityInstantiator EntityInstantiator { get; private set; }

        public object Find(System.Type type, object id, long revision)
        {
            return EntityInstantiator.Find(_cfg.Audited(type).EntityName, id, revision);
        }

        public IEnumerable<long> GetRevisions(System.Type type, object id)
        {
            var audited = _cfg.Audited(type);
            return Session.CreateQuery($"select e.originalId.REV from {audited.AuditEntityName} e where e.originalId.{audited.IdProperty} = :id order by e.originalId.REV")
                .SetParameter("id", id).List<object>().Select(Convert.ToInt64).ToList();
        }

        public DateTime GetRevisionDate(long revision)
        {
            var entity = FindRevision(revision);
            if (entity == null)
            {
                throw new ArgumentException("No revision " + revision + ".");
            }
            // A proxy's own fields are empty; the persister reads the loaded entity.
            entity = Session.GetSessionImplementation().PersistenceContext.Unproxy(entity);
            return (DateTime)_cfg.RevisionPersister(Session).GetPropertyValue(entity, _cfg.RevisionDateProperty);
        }

        public object FindRevision(long revision)
        {
            var persister = _cfg.RevisionPersister(Session);
            return Session.Get(persister.EntityName, Convert.ChangeType(revision, persister.IdentifierType.ReturnedClass));
        }

        public T FindRevision<T>(long revision)
        {
            return (T)FindRevision(revision);
        }

        public IDictionary<long, T> FindRevisions<T>(IEnumerable<long> revisions)
        {
            var result = new Dictionary<long, T>();
            foreach (var revision in revisions.Distinct())
            {
                var entity = FindRevision(revision);
                if (entity != null)
                {
                    result[revision] = (T)entity;
                }
            }
            return result;
        }

        public T GetCurrentRevision<T>(bool persist)
        {
            var work = _cfg.Work(Session.GetSessionImplementation());
            if (persist)
            {
                work.Child.Flush();
            }
            return (T)work.Revision;
        }

        public bool IsEntityClassAudited(System.Type type)
        {
            return _cfg.IsAudited(type);
        }

        public AuditQueryCreator CreateQuery()
        {
            return new AuditQueryCreator(_cfg, this);
        }
    }
}
