/*
 * Wraps one NHibernate session, held by a SessionHolder, behind query, create, update, delete,
 * transaction, audit and table-lock methods. Each constructor acquires the holder's session and
 * Dispose releases it once, so every repository instance must be disposed. The copy constructor
 * shares the holder, so copies share one session and one invalidation flag. Flush is where a
 * failed write marks the session invalidated; later Flush calls then throw until Refresh clears
 * the flag. The Envers audit reader is built from the session on first use and reused afterwards.
 */
using LinqKit.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Envers;
using NHibernate.Transaction;
using MelveTec.Auditing;
using Pleasant.DependencyInjection;
using NHibernate.Mapping;
using NHibernate.Envers.Query;
using Pleasant.Extensions;
using NHibernate.Linq;

namespace MelveTec
{
    public class DataRepository : DataRepositoryBase
    {
        /// <summary>
        /// Shared with any repository made by the copy constructor; each constructor's
        /// AcquireSession is paired with the ReleaseSession in Dispose.
        /// </summary>
        private readonly SessionHolder _sessionHolder;
        /// <summary>
        /// Null until AuditReader is first read.
        /// </summary>
        private IAuditReader _auditReader;

        /// <summary>
        /// Uses the registry's default engine.
        /// </summary>
        public DataRepository()
            : this(Service.Get<IDatabaseEngineRegistry>().DefaultEngine)
        {
        }

        /// <summary>
        /// Shares both the session holder and the Cache object with the source repository; a later
        /// Refresh on either replaces only that instance's Cache reference.
        /// </summary>
        public DataRepository(DataRepository repository) : base(repository.Engine)
        {
            _sessionHolder = repository._sessionHolder;
            _sessionHolder.AcquireSession();

            Cache = repository.Cache;
        }

        /// <summary>
        /// Each repository built from an engine gets a new holder over that engine's session
        /// factory.
        /// </summary>
        public DataRepository(DatabaseEngine engine) : base(engine)
        {
            _sessionHolder = new SessionHolder(engine.SessionFactory);
            _sessionHolder.AcquireSession();

            Cache = new DataRepositoryCache(this);
        }

        /// <summary>
        /// The engine is chosen by the registry for the given entity type.
        /// </summary>
        public DataRepository(Type entityType)
            : this(Service.Get<IDatabaseEngineRegistry>().GetEngineFor(entityType))
        {
        }

        public DataRepositoryCache Cache { get; private set; }

        protected ISession Session
        {
            get { return _sessionHolder.Session; }
        }

        /// <summary>
        /// The flag is stored on the holder, so setting it here also affects every copy sharing
        /// that holder.
        /// </summary>
        public bool SessionInvalidated
        {
            get { return _sessionHolder.IsSessionInvalidated; }
            protected set { _sessionHolder.IsSessionInvalidated = value; }
        }

        /// <summary>
        /// The base query is wrapped with every registered IPleasantQueryVisitor, then made
        /// expandable so that LinqKit can expand its expression calls before NHibernate translates
        /// the query.
        /// </summary>
        public override IQueryable<T> Linq<T>()
        {
            var baseQuery = Session.Query<T>();

            var visitors = Service.GetAll<IPleasantQueryVisitor>();

            var wrappedQuery = new PleasantVisitingQuery<T>(baseQuery, visitors, Session.GetSessionImplementation());
            var returnQuery = wrappedQuery.AsExpandable();

            return returnQuery;
        }
        public override IQuery Hql(string hqlQuery)
        {
            return Session.CreateQuery(hqlQuery);
        }
        /// <summary>
        /// The string is treated as an HQL query, and each object it returns is deleted through the
        /// session; the returned count is discarded.
        /// </summary>
        public override void DeleteUsingHql(string hqlQuery)
        {
            Session.Delete(hqlQuery);
        }
        /// <summary>
        /// Criteria are added in array order; an empty array gives an unrestricted criteria over T.
        /// </summary>
        public override ICriteria Criteria<T>(params ICriterion[] criteria)
        {
            var criteria1 = Session.CreateCriteria<T>();

            foreach (var criterion in criteria)
            {
                criteria1.Add(criterion);
            }
            return criteria1;
        }
        /// <summary>
        /// Session.Get returns null when no row has this id, so the result is the default for
        /// reference types.
        /// </summary>
        public override T SingleOrDefault<T>(object id)
        {
            return (T)Session.Get(GetConcreteType<T>(), id);
        }

        /// <summary>
        /// Session.Load can return an uninitialized proxy without querying, so a missing row shows
        /// up only when the proxy is first used.
        /// </summary>
        public T GetProxy<T>(object id)
        {
            return (T)Session.Load(GetConcreteType<T>(), id);
        }

        /// <summary>
        /// Clearing detaches every entity in the session, the flag reset makes Flush usable again,
        /// and the cache is rebuilt so it holds nothing from before the clear.
        /// </summary>
        public virtual void Refresh()
        {
            Session.Clear();
            SessionInvalidated = false;

            Cache = new DataRepositoryCache(this);
        }

        #region Statics

        /// <summary>
        /// Runs in its own scope over a new repository, so it neither joins nor affects the
        /// caller's session.
        /// </summary>
        public static void DeleteById<T>(object id) where T : class
        {
            using (var scope = new DataScope(RepoSource.New()))
            {
                scope.Repository.DeleteAndFlush(scope.Repository.Single<T>(id));
            }
        }

        /// <summary>
        /// The scope is disposed as soon as getData returns, so any deferred query it returns runs
        /// after the read transaction has ended.
        /// </summary>
        public static T Select<T>(Func<DataRepository, T> getData)
        {
            using (var scope = new ReadTransactionDataScope(RepoSource.New()))
            {
                return getData(scope.Repository);
            }
        }

        #endregion

        #region INSERT, UPDATE, DELETE

        public override void Create<T>(T item)
        {
            Session.Save(item);
        }
        public void Create<T>(T item, object id)
        {
            Session.Save(item, id);
        }

        /// <summary>
        /// The AndFlush variants rely on Flush, which commits at once only when no transaction is
        /// already active.
        /// </summary>
        public void CreateAndFlush<T>(T item)
        {
            Create(item);
            Flush();
        }
        public void CreateAndFlush<T>(T item, object id)
        {
            Create(item, id);
            Flush();
        }

        public override void Update<T>(T item)
        {
            Session.Update(item);
        }

        public void UpdateAndFlush<T>(T item)
        {
            Update(item);
            Flush();
        }

        /// <summary>
        /// Saves an item after checking to see whether it already exists
        /// and assigns the generated id to the item
        /// if necessary.
        /// </summary>
        public void Save<T>(T item)
        {
            Session.SaveOrUpdate(item);
        }

        public void SaveAndFlush<T>(T item)
        {
            Save(item);
            Flush();
        }

        /// <summary>
        /// Signifies the desire to take the state of a detached object and apply to the equivalent 
        /// persistant object within the session.
        /// </summary>
        public T Merge<T>(T item) where T : class
        {
            // NHibernate returns the persistent instance; the item passed in stays detached, so
            // callers should keep using the returned object.
            return Session.Merge(item);
        }

        /// <summary>
        /// Signifies the desire to take the state of a detached object and apply to the equivalent 
        /// persistant object within the session.
        /// </summary>
        public T MergeAndFlush<T>(T item) where T : class
        {
            var result = Merge(item);
            Flush();
            return result;
        }

        public override void Delete<T>(T item)
        {
            Session.Delete(item);
        }

        public void DeleteAndFlush<T>(T item)
        {
            Delete(item);
            Flush();
        }

        public void Refresh<T>(T item)
        {
            Session.Refresh(item);
        }

        public override ITransaction BeginTransaction(IsolationLevel isolationLevel)
        {
            return Session.BeginTransaction(isolationLevel);
        }

        public override bool TransactionIsActive
        {
            get
            {
                // A session can hold a transaction object that is no longer active, so both checks
                // are needed.
                return Session.Transaction != null && Session.Transaction.IsActive;
            }
        }

        public override IsolationLevel? TransactionIsolationLevel
        {
            get
            {
                // Only AdoTransaction exposes its isolation level; any other transaction type, or
                // no active transaction, gives null.
                if (Session.Transaction != null && Session.Transaction.IsActive && Session.Transaction is AdoTransaction)
                {
                    return (Session.Transaction as AdoTransaction).IsolationLevel;
                }
                return null;
            }
        }

        #endregion

        protected void CheckValidSession()
        {
            // Checked before any flush so that a session left inconsistent by an earlier failure
            // is not written again.
            if (SessionInvalidated)
            {
                throw new Exception("The database session has been invalidated by a previous error and can no longer be used.  You will need to copy your information to a new window and then save again.");
            }
        }


        public void Flush()
        {
            CheckValidSession();

            // Inside a caller's transaction only the flush happens; commit and rollback are left
            // to that caller, and a failure only sets the flag and rethrows.
            if (Session.Transaction != null && Session.Transaction.IsActive)
            {
                try
                {
                    Session.Flush();
                }
                catch
                {
                    SessionInvalidated = true;
                    throw;
                }
                return;
            }

            // With no active transaction, the flush gets its own ReadCommitted transaction, which
            // is committed straight after it.
            var trans = Session.BeginTransaction(IsolationLevel.ReadCommitted);
            try
            {
                Session.Flush();
                trans.Commit();
            }
            catch
            {
                SessionInvalidated = true;
                try
                {
                    // A rollback failure is swallowed so that the bare throw below rethrows the
                    // original flush or commit exception.
                    trans.Rollback();
                }
                catch
                {
                    //swallow exception if handling an exception
                }
                throw;
            }
        }



        #region Auditing

        internal IAuditReader AuditReader
        {
            get
            {
                if (_auditReader == null)
                {
                    // Bound to the session current when first read; Refresh clears the session but
                    // keeps this reader.
                    _auditReader = NHibernate.Envers.AuditReaderFactory.Auditer(Session);
                }
                return _auditReader;
            }
        }

        internal bool IsAudited(Type type)
        {
            return AuditReader.IsEntityClassAudited(type);
        }

        public T SingleAtRevision<T>(Guid id, long revision)
        {
            return (T)AuditReader.Find(GetConcreteType<T>(), id, revision);
        }

        public IEnumerable<long> GetRevisions<T>(Guid id)
        {
            return AuditReader.GetRevisions(GetConcreteType<T>(), id);
        }

        public DateTimeOffset GetRevisionDate(long revisionNumber)
        {
            // The stored revision date is read as UTC and converted to local time, so a
            // DateTimeOffset with the local offset is produced; for example, 12:00 UTC in a +02:00
            // zone becomes 14:00 +02:00.
            return new DateTimeOffset(TimeZoneInfo.ConvertTimeFromUtc(AuditReader.GetRevisionDate(revisionNumber), TimeZoneInfo.Local));
        }

        public IRevisionEntity GetRevisionEntity(long revisionNumber)
        {
            // The as-cast gives null when the revision entity does not implement IRevisionEntity.
            return AuditReader.FindRevision(revisionNumber) as IRevisionEntity;
        }
        public IDictionary<long, IRevisionEntity> GetRevisionEntities(IEnumerable<long> revisionNumbers)
        {
            return AuditReader.FindRevisions<IRevisionEntity>(revisionNumbers);
        }

        /// <summary>
        /// The persist flag is passed straight to Envers, which decides whether the current
        /// revision is saved.
        /// </summary>
        public IRevisionEntity GetCurrentRevision(bool persist)
        {
            return AuditReader.GetCurrentRevision<IRevisionEntity>(persist);
        }

        /// <summary>
        /// Creates a query that returns all revisions that T occurred in.
        /// Returns an add revision, no changes and a delete revision if the atual entity doesn't exist and you have includes
        /// deleted entities.
        /// </summary>
        public IAuditQuery RevisionsForTypeQuery<T>(bool entitiesOnly, bool includeDeleted)
        {
            var type = GetConcreteType<T>();
            return AuditReader.CreateQuery().ForRevisionsOfEntity(type, entitiesOnly, includeDeleted);
        }

        public IAuditQuery EntitiesAtRevisionQuery<T>(long revision, bool includeUnchanged)
        {
            var type = GetConcreteType<T>();
            // true queries every entity of the type as it stood at the revision; false returns
            // only those changed in that revision.
            if (includeUnchanged)
            {
                return AuditReader.CreateQuery().ForEntitiesAtRevision(type, revision);
            }
            return AuditReader.CreateQuery().ForEntitiesModifiedAtRevision(type, revision);
        }

        public void Lock<T>(TableLockLevel level = TableLockLevel.Write)
        {
            // The lock targets the root table of the class mapping, so for a mapped hierarchy it
            // is the table of the root class.
            var persistentClass = Engine.Configuration.GetClassMapping(GetConcreteType<T>());
            var tableName = new MetaTableName(persistentClass.RootTable.Schema, persistentClass.RootTable.Name);
            var sql = Engine.CreateDatabase().GenerateLockTableSQL(tableName, level);

            // An empty statement means the database generates no lock SQL for this table and
            // level, so nothing is executed.
            if (!string.IsNullOrEmpty(sql))
            {
                Session.CreateSQLQuery(sql).ExecuteUpdate();
            }
        }

        #endregion

        #region Releasing Resources

        public override void Dispose()
        {
            // Releases only this instance's acquisition; a session shared with copies stays
            // acquired until they are disposed as well.
            _sessionHolder.ReleaseSession();
        }



        #endregion
    }
}
