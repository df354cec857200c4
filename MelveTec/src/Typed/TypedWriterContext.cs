/*
 * Gives a TypedWriter the configuration, cache, session, isolation level and validity checks of
 * one TypedSessionContext by forwarding each call to it. Whether releasing the writer also
 * disposes that session context is fixed when this object is constructed.
 */
namespace MelveTec.Typed
{
  using System.Collections.Generic;
  using System.Data;

  using NHibernate;

  public sealed class TypedWriterContext
  {
    private readonly TypedSessionContext _sessionContext;
    private readonly bool _disposeOnRelease;

    internal TypedWriterContext(TypedSessionContext sessionContext, bool disposeOnRelease)
    {
      this._sessionContext = sessionContext;
      this._disposeOnRelease = disposeOnRelease;
    }

    internal TypedSessionConfiguration Configuration
    {
      get { return this._sessionContext.Configuration; }
    }

    internal IDictionary<object, object> Cache
    {
      get { return this._sessionContext.Cache; }
    }

    internal ISession Session
    {
      get { return this._sessionContext.Session; }
    }

    internal void InvalidateSession()
    {
      this._sessionContext.InvalidateSession();
    }

    internal IsolationLevel? TransactionIsolationLevel
    {
      get { return this._sessionContext.TransactionIsolationLevel; }
    }

    internal void ThrowIfSessionInvalid()
    {
      this._sessionContext.ThrowIfSessionInvalid();
    }

    internal void ThrowIfTransactionNotActive()
    {
      this._sessionContext.ThrowIfTransactionNotActive();
    }

    internal void ReleaseSession()
    {
      // With disposeOnRelease false, releasing leaves the session context open.
      if (this._disposeOnRelease)
        this._sessionContext.Dispose();
    }
  }
}
