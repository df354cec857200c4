/*
 * Implements the typed writer operations on a regular NHibernate session supplied by a
 * TypedWriterContext. On top of these it adds saves with assigned ids, merges, flush helpers,
 * table locks and Envers audit queries. Operations check, directly or through the methods they
 * call, that the session is valid and its transaction active. Flush and Commit tell the context to
 * invalidate the session when they fail, then rethrow. The AndFlush helpers run their operation
 * and then Flush. Disposal rolls back an uncommitted transaction and releases the session through
 * the context.
 */
using LinqKit.Core;
namespace MelveTec.Typed
{
  using System;
  using System.Collections.Generic;
  using System.Linq;

  using NHibernate.Criterion;
  using NHibernate.Linq;

  using Pleasant.Extensions;

  using Linq;

  using Pleasant.Logging;

  using IsolationLevel = System.Data.IsolationLevel;

  public abstract class TypedWriter : TypedWriterBase
  {
    private static readonly ILog Log = LogManager.GetCurrentClassLogger();

    private readonly TypedWriterContext _context;

    /// <summary>
    /// Cache comes from the session context, so writers built on the same session context share it.
    /// </summary>
    protected TypedWriter(TypedWriterContext context) : base(context.Configuration, context.Cache)
    {
      if (context == null)
        throw new ArgumentNullException("context");

      this._context = context;
    }

    protected sealed override NHibernate.IQuery HqlQuery(string hqlQuery)
    {
      ThrowIfInvalid();
      return this._context.Session.CreateQuery(hqlQuery);
    }

    protected int HqlDelete(string hqlQuery)
    {
      ThrowIfInvalid();
      // Session.Delete with an HQL string deletes every object the query returns and gives their
      // count.
      return this._context.Session.Delete(hqlQuery);
    }

    protected sealed override IQueryable<T> Linq<T>()
    {
      ThrowIfInvalid();
      return new PleasantVisitingQuery<T>(this._context.Session.Query<T>(), this._context.Configuration.Services.QueryVisitors, this._context.Session.GetSessionImplementation()).AsExpandable<T>();
    }

    protected sealed override NHibernate.ICriteria Criteria<T>(params ICriterion[] criteria)
    {
      ThrowIfInvalid();
      var nhCriteria = this._context.Session.CreateCriteria<T>();
      foreach (var crit in criteria)
        nhCriteria.Add(crit);
      return nhCriteria;
    }

    protected T GetProxy<T>(object id) where T : class
    {
      ThrowIfInvalid();
      // Load may return an uninitialised proxy without querying, so a missing row only shows up
      // when the proxy is used. SingleOrDefault uses Get instead, which returns null.
      return (T)this._context.Session.Load(this._context.Configuration.GetConcreteType(typeof(T)), id);
    }

    protected sealed override T SingleOrDefault<T>(object id)
    {
      ThrowIfInvalid();
      return (T)this._context.Session.Get(this._context.Configuration.GetConcreteType(typeof(T)), id);
    }

    protected sealed override void Create(object item)
    {
      ThrowIfInvalid();
      this._context.Session.Save(item);
    }

    protected void Create(object item, object id)
    {
      ThrowIfInvalid();
      // Saves with the given identifier instead of a generated one.
      this._context.Session.Save(item, id);
    }

    protected void CreateAndFlush(object item)
    {
      Create(item);
      Flush();
    }

    protected void CreateAndFlush(object item, object id)
    {
      Create(item, id);
      Flush();
    }

    protected sealed override void Update(object item)
    {
      ThrowIfInvalid();
      this._context.Session.Update(item);
    }

    protected void UpdateAndFlush(object item)
    {
      Update(item);
      Flush();
    }

    protected void Save(object item)
    {
      ThrowIfInvalid();
      // SaveOrUpdate inserts transient objects and attaches detached ones for update.
      this._context.Session.SaveOrUpdate(item);
    }

    protected void SaveAndFlush<T>(T item)
    {
      this.Save(item);
      this.Flush();
    }

    protected T Merge<T>(T item) where T : class
    {
      ThrowIfInvalid();
      // Returns the persistent instance that now holds the item's state; the argument itself stays
      // detached, so callers should continue with the result.
      return this._context.Session.Merge(item);
    }

    protected T MergeAndFlush<T>(T item) where T : class
    {
      ThrowIfInvalid();
      var persistentItem = Merge(item);
      Flush();
      return persistentItem;
    }

    protected sealed override void Delete(object item)
    {
      ThrowIfInvalid();
      this._context.Session.Delete(item);
    }

    protected void DeleteAndFlush(object item)
    {
      Delete(item);
      Flush();
    }

    protected override void DeleteById<T>(object id)
    {
      // Goes through Single, so an unknown id throws InvalidOperationException before anything is
      // deleted.
      Delete(this.Single<T>(id));
    }

    protected void DeleteByIdAndFlush<T>(object id) where T : class
    {
      this.DeleteById<T>(id);
      Flush();
    }

    protected void Lock<T>(TableLockLevel level = TableLockLevel.Write) where T : class
    {
      ThrowIfInvalid();
      var sql = string.Empty;
      // The database object only generates the lock statement and is disposed straight after. The
      // statement then runs on this session, inside the writer's transaction. When no SQL is
      // generated, no statement runs.
      using (var database = this._context.Configuration.CreateDatabase())
        sql = database.GenerateLockTableSQL(this._context.Configuration.GetTableName(typeof(T)), level);

      if (!string.IsNullOrEmpty(sql))
        this._context.Session.CreateSQLQuery(sql).ExecuteUpdate();
    }

    protected sealed override IsolationLevel? TransactionIsolationLevel
    {
      get { return this._context.TransactionIsolationLevel; }
    }

    protected void Flush()
    {
      ThrowIfInvalid();
      try
      {
        this._context.Session.Flush();
      }
      catch
      {
        // After a failed flush the session state can no longer be relied on, so the context is
        // told to invalidate it before the exception is rethrown.
        this._context.InvalidateSession();
        throw;
      }
    }

    protected override void Commit()
    {
      ThrowIfInvalid();
      try
      {
        this._context.Session.Transaction.Commit();
      }
      catch
      {
        // A failed commit invalidates the session for the same reason as a failed flush.
        this._context.InvalidateSession();
        throw;
      }
    }

    protected void FlushAndCommit()
    {
      // Flushing first makes write errors surface, and invalidate the session, before the commit
      // is attempted.
      this.Flush();
      this.Commit();
    }

    private NHibernate.Envers.IAuditReader AuditReader
    {
      get
      {
        this.ThrowIfInvalid();
        // The reader is bound to this writer's session, created on first use and reused through
        // _auditReader for the writer's lifetime.
        return this._auditReader ?? (this._auditReader = NHibernate.Envers.AuditReaderFactory.Auditer(this._context.Session));
      }
    }

    protected T SingleAtRevision<T>(object id, long revision) where T : class
    {
      ThrowIfInvalid();
      return (T)this.AuditReader.Find(this._context.Configuration.GetConcreteType(typeof(T)), id, revision);
    }

    protected IEnumerable<long> GetRevisions<T>(object id) where T : class
    {
      ThrowIfInvalid();
      return this.AuditReader.GetRevisions(this._context.Configuration.GetConcreteType(typeof(T)), id);
    }

    protected DateTimeOffset GetRevisionDate(long revision)
    {
      ThrowIfInvalid();
      // The stored revision date is treated as UTC and converted to local time, so the result
      // carries the machine's local offset.
      return new DateTimeOffset(TimeZoneInfo.ConvertTimeFromUtc(this.AuditReader.GetRevisionDate(revision), TimeZoneInfo.Local));
    }

    protected T GetRevisionEntity<T>(long revisionNumber) where T : class, Auditing.IRevisionEntity
    {
      ThrowIfInvalid();
      return this.AuditReader.FindRevision<T>(revisionNumber);
    }

    protected IDictionary<long, T> GetRevisionEntities<T>(IEnumerable<long> revisionNumbers) where T : class, Auditing.IRevisionEntity
    {
      ThrowIfInvalid();
      return this.AuditReader.FindRevisions<T>(revisionNumbers);
    }

    protected NHibernate.Envers.Query.IAuditQuery QueryRevisionsOfType<T>(bool entitiesOnly, bool includeDeleted) where T : class
    {
      ThrowIfInvalid();
      // entitiesOnly and includeDeleted are passed straight to Envers' revisions-of-entity query.
      return this.AuditReader.CreateQuery().ForRevisionsOfEntity(this._context.Configuration.GetConcreteType(typeof(T)), entitiesOnly, includeDeleted);
    }

    protected NHibernate.Envers.Query.IAuditQuery QueryTypeAtRevision<T>(long revision, bool includeUnchanged) where T : class
    {
      ThrowIfInvalid();

      var concreteType = this._context.Configuration.GetConcreteType(typeof(T));
      // With includeUnchanged, every entity of the type that existed at the revision is returned;
      // otherwise only those changed in it.
      return includeUnchanged
               ? this.AuditReader.CreateQuery().ForEntitiesAtRevision(concreteType, revision)
               : this.AuditReader.CreateQuery().ForEntitiesModifiedAtRevision(concreteType, revision);
    }

    private NHibernate.Envers.IAuditReader _auditReader;

    protected override void Dispose(bool isDisposing)
    {
      if (isDisposing)
      {
        // Same rollback as in the stateless writer; logging the failure lets ReleaseSession still
        // run.
        if (this._context.Session.Transaction != null && this._context.Session.Transaction.IsActive)
        {
          try
          {
            this._context.Session.Transaction.Rollback();
          }
          catch (Exception ex)
          {
            Log.Error("Error rolling back transaction during dispose.", ex);
          }
        }
        // The session context is disposed only if this writer context was created with
        // disposeOnRelease.
        this._context.ReleaseSession();
      }
    }

    protected override void ThrowIfInvalid()
    {
      this._context.ThrowIfSessionInvalid();
      this._context.ThrowIfTransactionNotActive();
    }
  }
}
