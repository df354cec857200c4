/*
 * Implements the typed writer operations on a stateless NHibernate session held by a
 * TypedStatelessWriterContext. Inserts, updates, deletes and queries go straight to that session,
 * and Commit commits its transaction. Each operation first checks that the context is not disposed
 * and that its transaction is active. Disposing rolls back a transaction that is still active and
 * then disposes the context.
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

  public abstract class TypedStatelessWriter : TypedWriterBase
  {
    private readonly TypedStatelessWriterContext _context;
    private static readonly ILog Log = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// The writer gets a fresh empty dictionary as its Cache, so cached values are not shared with
    /// other writers.
    /// </summary>
    protected TypedStatelessWriter(TypedStatelessWriterContext context) : base(context.Configuration, new Dictionary<object, object>())
    {
      if (context == null)
        throw new ArgumentNullException("context");

      this._context = context;
    }

    protected sealed override IQueryable<T> Linq<T>()
    {
      ThrowIfInvalid();
      // Queries pass through the configured query visitors and are made expandable with LinqKit,
      // so expressions invoked inside predicates are inlined before NHibernate translates them.
      return new PleasantVisitingQuery<T>(this._context.Session.Query<T>(), this._context.Configuration.Services.QueryVisitors, this._context.Session.GetSessionImplementation()).AsExpandable<T>();
    }

    protected sealed override NHibernate.IQuery HqlQuery(string hqlQuery)
    {
      ThrowIfInvalid();
      return this._context.Session.CreateQuery(hqlQuery);
    }

    protected sealed override NHibernate.ICriteria Criteria<T>(params ICriterion[] criteria)
    {
      ThrowIfInvalid();
      var nhCriteria = this._context.Session.CreateCriteria<T>();
      foreach (var crit in criteria)
        nhCriteria.Add(crit);
      return nhCriteria;
    }

    protected sealed override T SingleOrDefault<T>(object id)
    {
      ThrowIfInvalid();
      // The stateless Get takes an entity name, so the concrete mapped type for T is resolved and
      // its full name passed.
      return (T)this._context.Session.Get(this._context.Configuration.GetConcreteType(typeof(T)).FullName, id);
    }

    protected sealed override void Create(object item)
    {
      ThrowIfInvalid();
      this._context.Session.Insert(item);
    }

    protected sealed override void Update(object item)
    {
      ThrowIfInvalid();
      this._context.Session.Update(item);
    }

    protected sealed override void Delete(object item)
    {
      ThrowIfInvalid();
      this._context.Session.Delete(item);
    }

    protected sealed override void DeleteById<T>(object id)
    {
      ThrowIfInvalid();
      // Single throws InvalidOperationException when no row has this id, and then nothing is
      // deleted.
      Delete(this.Single<T>(id));
    }

    protected sealed override void Commit()
    {
      ThrowIfInvalid();
      this._context.Session.Transaction.Commit();
    }

    protected sealed override IsolationLevel? TransactionIsolationLevel
    {
      get { return this._context.TransactionIsolationLevel; }
    }

    protected override void Dispose(bool isDisposing)
    {
      if (isDisposing)
      {
        // A transaction still active at disposal was never committed, and rolling it back discards
        // its changes. Rollback errors are logged rather than thrown, so the context is still
        // disposed.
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
        this._context.Dispose();
      }
    }

    protected override void ThrowIfInvalid()
    {
      // Disposal is checked before the transaction state.
      this._context.ThrowIfDisposed();
      this._context.ThrowIfTransactionNotActive();
    }
  }
}
