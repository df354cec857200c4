/*
 * Shared state for one NHibernate session: the configuration, the session itself and a per-context
 * object cache. A context can be invalidated after an error and is disposed once. The
 * session-validity check tests disposal first, so a disposed context raises
 * ObjectDisposedException and an invalidated one raises InvalidOperationException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using NHibernate;
using NHibernate.Transaction;

namespace MelveTec.Typed
{
	public sealed class TypedSessionContext
	{
		/// <summary>
		/// Set by InvalidateSession and never cleared, so the context stays unusable from then on.
		/// </summary>
		bool _invalidated;
		long _isDisposed;

		internal TypedSessionConfiguration Configuration { get; private set; }
		internal IDictionary<object, object> Cache { get; private set; }
		internal ISession Session { get; private set; }

		internal TypedSessionContext(TypedSessionConfiguration configuration, ISession session)
		{
			Configuration = configuration;
			Session = session;
			// Each context starts with its own empty cache.
			Cache = new Dictionary<object, object>();
		}

		internal void InvalidateSession()
		{
			_invalidated = true;
		}

		bool TransactionIsActive
		{
			get
			{
				ThrowIfSessionInvalid();
				return Session.Transaction != null && Session.Transaction.IsActive;
			}
		}

		internal IsolationLevel? TransactionIsolationLevel
		{
			get
			{
				ThrowIfSessionInvalid();
				// Without an active transaction the result is null rather than an error.
				if (Session.Transaction == null || !Session.Transaction.IsActive)
				{
					return null;
				}
				var t = Session.Transaction as AdoTransaction;
				if (t == null)
				{
					// The isolation level can only be read from an AdoTransaction.
					throw new InvalidOperationException("Transaction is not an AdoTransaction");
				}
				return t.IsolationLevel;
			}
		}

		internal void ThrowIfSessionInvalid()
		{
			ThrowIfDisposed();
			if (_invalidated)
			{
				throw new InvalidOperationException("The database session has been invalidated by a previous error and can no longer be used.");
			}
		}

		internal void ThrowIfTransactionNotActive()
		{
			// Also thrown when no transaction was ever begun, because TransactionIsActive is false
			// in that case too.
			if (!TransactionIsActive)
			{
				throw new InvalidOperationException("The transaction has already been committed. No further action is possible.");
			}
		}

		internal void Dispose()
		{
			// Atomically sets _isDisposed to 1 (true) if it is 0 (false) otherwise does nothing
			if (Interlocked.CompareExchange(ref _isDisposed, 1, 0) == 0)
			{
				// Closes the NHibernate session; later checks raise ObjectDisposedException.
				Session.Dispose();
			}
		}

		internal void ThrowIfDisposed()
		{
			if (Interlocked.Read(ref _isDisposed) == 1)
			{
				throw new ObjectDisposedException(GetType().FullName);
			}
		}
	}
}
