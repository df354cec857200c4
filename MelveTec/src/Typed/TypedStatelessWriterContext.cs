/*
 * Context for one NHibernate stateless session and its configuration, used by stateless readers
 * and writers. It has no cache or invalidation flag, so the transaction checks only reject a
 * disposed context. Dispose closes the session on the first call only.
 */
using System;
using System.Data;
using System.Threading;
using NHibernate;
using NHibernate.Transaction;

namespace MelveTec.Typed
{
	public sealed class TypedStatelessWriterContext
	{
		long _isDisposed;

		internal TypedSessionConfiguration Configuration { get; private set; }
		internal IStatelessSession Session { get; private set; }

		internal TypedStatelessWriterContext(TypedSessionConfiguration configuration, IStatelessSession session)
		{
			Configuration = configuration;
			Session = session;
		}

		bool TransactionIsActive
		{
			get
			{
				ThrowIfDisposed();
				return Session.Transaction != null && Session.Transaction.IsActive;
			}
		}

		internal IsolationLevel? TransactionIsolationLevel
		{
			get
			{
				ThrowIfDisposed();
				if (Session.Transaction == null || !Session.Transaction.IsActive)
				{
					// Without an active transaction the result is null.
					return null;
				}
				var t = Session.Transaction as AdoTransaction;
				if (t == null)
				{
					throw new InvalidOperationException("Transaction is not an AdoTransaction");
				}
				return t.IsolationLevel;
			}
		}

		internal void ThrowIfTransactionNotActive()
		{
			// Also thrown when no transaction was ever begun.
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
