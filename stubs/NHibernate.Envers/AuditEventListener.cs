// Stands in for NHibernate.Envers (not served): records a revision for the audited changes of a
// session. The first audited change makes the revision entity (date, IRevisionListener) and a child
// session on the same connection; each change adds or merges an audit row there; the end of the
// session's flush writes them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NHibernate.Collection;
using NHibernate.Engine;
using NHibernate.Envers.Entities.Mapper;
using NHibernate.Event;
using NHibernate.Persister.Entity;
using NHibernate.Proxy;
using NHibernate.Type;

namespace NHibernate.Envers.Configuration
{
    [Serializable]
    internal class AuditEventListener : IPostInsertEventListener, IPostUpdateEventListener, IPostDeleteEventListener,
        IPostCollectionRecreateEventListener, IPreCollectionUpdateEventListener, IPreCollectionRemoveEventListener, IFlushEventListener
    {
        public AuditEventListener(AuditConfiguration configuration)
        {
            Configuration = configuration;
        }

        public AuditConfiguration Configuration { get; private set; }

        public void OnPostInsert(PostInsertEvent e)
        {
            WriteEntity(e.Session, e.Persister, e.Id, e.State, RevisionType.Added);
        }

        public void OnPostUpdate(PostUpdateEvent e)
        {
            var audited = Configuration.Audited(e.Persister.EntityName);
            // Only a change to a kept property makes a revision; collections are seen on their own.
            if (audited != null && (e.OldState == null || audited.Properties.Select(p => Array.IndexOf(e.Persister.PropertyNames, p))
                    .Any(i => !e.Persister.PropertyTypes[i].IsSame(e.OldState[i], e.State[i]))))
            {
                WriteEntity(e.Session, e.Persister, e.Id, e.State, RevisionType.Modified);
            }
        }

        public void OnPostDelete(PostDeleteEvent e)
        {
            WriteEntity(e.Session, e.Persister, e.Id, null, RevisionType.Deleted);
        }

        public void OnPostRecreateCollection(PostCollectionRecreateEvent e)
        {
            OnCollection(e, e.Collection, null);
        }

        public void OnPreUpdateCollection(PreCollectionUpdateEvent e)
        {
            OnCollection(e, e.Collection, OldElements(e.Collection.StoredSnapshot));
        }

        public void OnPreRemoveCollection(PreCollectionRemoveEvent e)
        {
            OnCollection(e, null, OldElements(e.Collection.StoredSnapshot));
        }

        /// <summary>Runs after NHibernate's own flush listener: the pending revision is written and ends.</summary>
        public void OnFlush(FlushEvent e)
        {
            // This stub ends the revision and writes its rows at the end of each flush, so two
            // flushes in one transaction give two revisions; NHibernate.Envers keeps one revision
            // for the whole transaction and writes it before the transaction completes.
            var work = Configuration.PendingWork(e.Session);
            if (work != null)
            {
                Configuration.EndWork(e.Session);
                using (work.Child)
                {
                    work.Child.Flush();
                }
            }
        }

        private void OnCollection(AbstractCollectionEvent e, IPersistentCollection newCollection, object oldCollection)
        {
            IPropertyMapper mapper;
            var audited = Configuration.Audited(e.GetAffectedOwnerEntityName());
            var entry = e.Session.PersistenceContext.GetCollectionEntry(e.Collection);
            var role = e.Collection.Role ?? entry?.CurrentPersister?.Role ?? entry?.LoadedPersister?.Role;
            if (audited == null || role == null || !Configuration.CollectionMappers.TryGetValue(role, out mapper))
            {
                return;
            }
            var changed = mapper.RecordCollectionChanges(e.Session, newCollection, oldCollection, e.AffectedOwnerIdOrNull,
                (entityName, row) => Configuration.Work(e.Session).Write(entityName, row));
            // The owner gets a revision too, unless it has one already.
            var owner = e.AffectedOwnerOrNull;
            if (changed && owner != null && !Configuration.Work(e.Session).HasRow(audited, e.AffectedOwnerIdOrNull))
            {
                var persister = e.Session.GetEntityPersister(audited.EntityName, owner);
                WriteEntity(e.Session, persister, e.AffectedOwnerIdOrNull, persister.GetPropertyValues(owner), RevisionType.Modified);
            }
        }

        private void WriteEntity(ISessionImplementor session, IEntityPersister persister, object id, object[] state, RevisionType type)
        {
            var audited = Configuration.Audited(persister.EntityName);
            if (audited == null)
            {
                return;
            }
            var row = new Dictionary<string, object>
            {
                { "originalId", new Dictionary<string, object> { { audited.IdProperty, id } } },
                { "REVTYPE", (short)type },
            };
            foreach (var name in audited.Properties)
            {
                var i = Array.IndexOf(persister.PropertyNames, name);
                var value = state?[i];
                var entityType = persister.PropertyTypes[i] as EntityType;
                row[name] = value != null && entityType != null ? IdOf(session, entityType.GetAssociatedEntityName(), value) : value;
            }
            Configuration.Work(session).Write(audited.AuditEntityName, row);
        }

        /// <summary>
        /// The elements of a collection's stored snapshot: a map's values, an idbag's element
        /// values (NHibernate keeps them with their row ids), else the snapshot's items.
        /// </summary>
        private static List<object> OldElements(object snapshot)
        {
            var items = snapshot is System.Collections.IDictionary map ? map.Values : snapshot as System.Collections.IEnumerable;
            return items?.Cast<object>().Select(x => x?.GetType().Name == "SnapshotElement" ? x.GetType().GetProperty("Value").GetValue(x) : x).ToList();
        }

        internal static object IdOf(ISessionImplementor session, string entityName, object entity)
        {
            var proxy = entity as INHibernateProxy;
            return proxy != null ? proxy.HibernateLazyInitializer.Identifier
                : session.GetContextEntityIdentifier(entity) ?? session.Factory.GetEntityPersister(entityName).GetIdentifier(entity);
        }

        public Task OnPostInsertAsync(PostInsertEvent e, CancellationToken cancellationToken) { OnPostInsert(e); return Task.CompletedTask; }
        public Task OnPostUpdateAsync(PostUpdateEvent e, CancellationToken cancellationToken) { OnPostUpdate(e); return Task.CompletedTask; }
        public Task OnPostDeleteAsync(PostDeleteEvent e, CancellationToken cancellationToken) { OnPostDelete(e); return Task.CompletedTask; }
        public Task OnPostRecreateCollectionAsync(PostCollectionRecreateEvent e, CancellationToken cancellationToken) { OnPostRecreateCollection(e); return Task.CompletedTask; }
        public Task OnPreUpdateCollectionAsync(PreCollectionUpdateEvent e, CancellationToken cancellationToken) { OnPreUpdateCollection(e); return Task.CompletedTask; }
        public Task OnPreRemoveCollectionAsync(PreCollectionRemoveEvent e, CancellationToken cancellationToken) { OnPreRemoveCollection(e); return Task.CompletedTask; }
        public Task OnFlushAsync(FlushEvent e, CancellationToken cancellationToken) { OnFlush(e); return Task.CompletedTask; }
    }

    /// <summary>The revision a session's changes are recorded under, until its flush ends.</summary>
    internal class AuditWork
    {
        private readonly Dictionary<string, IDictionary<string, object>> _rows = new Dictionary<string, IDictionary<string, object>>();

        public AuditWork(AuditConfiguration cfg, ISessionImplementor session)
        {
            Child = ((ISession)session).SessionWithOptions().Connection().FlushMode(FlushMode.Manual).OpenSession();
            var persister = cfg.RevisionPersister(Child);
            Revision = persister.Instantiate(null);
            persister.SetPropertyValue(Revision, Array.IndexOf(persister.PropertyNames, cfg.RevisionDateProperty), DateTime.UtcNow);
            cfg.Listener?.NewRevision(Revision);
            RevisionId = Child.Save(persister.EntityName, Revision);
        }

        public ISession Child { get; private set; }

        public object Revision { get; private set; }

        public object RevisionId { get; private set; }

        public bool HasRow(AuditedEntity audited, object id)
        {
            return _rows.ContainsKey(Key(audited.AuditEntityName, new Dictionary<string, object> { { audited.IdProperty, id }, { "REV", RevisionId } }));
        }

        /// <summary>
        /// Saves the row under this revision. A second row for the same key in the revision updates
        /// the first: an entity added and then changed stays added, and a delete wins.
        /// </summary>
        public void Write(string auditEntityName, IDictionary<string, object> row)
        {
            var id = (IDictionary<string, object>)row["originalId"];
            id["REV"] = RevisionId;
            var key = Key(auditEntityName, id);
            IDictionary<string, object> existing;
            if (_rows.TryGetValue(key, out existing))
            {
                // An add followed by a delete of the same entity in one revision leaves a single
                // delete row in this stub; NHibernate.Envers drops both changes and writes no row
                // for that entity.
                var type = (short)row["REVTYPE"] == (short)RevisionType.Modified && (short)existing["REVTYPE"] == (short)RevisionType.Added ? (short)RevisionType.Added : row["REVTYPE"];
                foreach (var entry in row.Where(r => r.Key != "originalId"))
                {
                    existing[entry.Key] = entry.Value;
                }
                existing["REVTYPE"] = type;
                return;
            }
            _rows[key] = row;
            Child.Save(auditEntityName, row);
        }

        private static string Key(string entityName, IDictionary<string, object> id)
        {
            return entityName + "#" + string.Join("#", id.OrderBy(k => k.Key).Select(k => k.Key + "=" + k.Value));
        }
    }
}
