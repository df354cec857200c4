/*
 * A DataScope that also wraps a database transaction. The outermost scope on a repository begins
 * the transaction and becomes the root, and scopes nested on the same repository register with
 * that root. On Dispose the root commits only if it and every nested scope called Complete and it
 * is not read-only; otherwise it rolls back. Nested scopes must keep the same isolation level and
 * the same read or write mode.
 */
using System;
using System.Data;
using System.Linq;
using NHibernate;
using Pleasant.Logging;

namespace MelveTec
{
	public class TransactionDataScope : DataScope
	{
		private static readonly ILog Log = LogManager.GetCurrentClassLogger();

		private bool _disposed;
		private bool _startedTransaction;
		private ITransaction _transaction;
		private bool _complete;
		private uint _nestedScopes;
		private uint _completedScopes;
		private readonly bool _readOnly;
		private readonly IsolationLevel _isolationLevel;

		public TransactionDataScope()
			: this(IsolationLevel.ReadCommitted)
		{ }

		public TransactionDataScope(RepoSource repoSource)
			: this(repoSource, IsolationLevel.ReadCommitted)
		{ }

		public TransactionDataScope(IsolationLevel isolationLevel)
			: this(RepoSource.Inherit(), isolationLevel)
		{ }

		public TransactionDataScope(RepoSource repoSource, IsolationLevel isolationLevel)
			: this(repoSource, isolationLevel, false)
		{ }

		protected TransactionDataScope(RepoSource repoSource, IsolationLevel isolationLevel, bool readOnly)
			: base(repoSource, StateValidatorFactory(repoSource, isolationLevel, readOnly))
		{
			_isolationLevel = isolationLevel;
			_readOnly = readOnly;
			InitTransaction(isolationLevel);
		}

		private static Action StateValidatorFactory(RepoSource repoSrc, IsolationLevel isolationLevel, bool readOnly)
		{
			return () => EnsureTransactionTypeHasNotChanged(repoSrc, readOnly, isolationLevel);
		}

		/// <summary>
		/// This runs before the scope is pushed. When the source would create a new repository
		/// there is nothing to compare; otherwise the innermost TransactionDataScope on the
		/// repository it would use must match. Example: a ReadCommitted write scope nested in a
		/// Serializable one throws.
		/// </summary>
		private static void EnsureTransactionTypeHasNotChanged(RepoSource repoSrc, bool readOnly, IsolationLevel isolationLevel)
		{
			if (repoSrc.WillCreateNew)
			{
				return;
			}
			DataRepository repo = repoSrc.Acquire();
			TransactionDataScope topInScope = AvailableScopes.OfType<TransactionDataScope>().FirstOrDefault(ds => ds.Repository == repo);
			repoSrc.Release(repo);
			if (topInScope == null)
			{
				return;
			}

			if (topInScope._isolationLevel != isolationLevel)
			{
				throw new InvalidOperationException("Cannot change the isolation level in a nested TransactionDataScope.");
			}
			if (topInScope._readOnly != readOnly)
			{
				throw new InvalidOperationException("Cannot nest a write transaction in a read transaction or the other way around.");
			}
		}

		/// <summary>
		/// True only for the scope that began the transaction because none was active on its
		/// repository.
		/// </summary>
		public bool IsRoot
		{
			get { return _startedTransaction; }
		}

		private void RegisterNestedScope(TransactionDataScope scope)
		{
			if (!IsRoot)
			{
				throw new Exception("RegisterNestedScope should only be called on the Root TransactionDataScope");
			}
			_nestedScopes++;
		}

		private void MarkNestedScopeComplete(TransactionDataScope scope)
		{
			_completedScopes++;
		}

		private TransactionDataScope RootDataScope
		{
			// Skips the first available scope, which right after Initialize is this one, then
			// expects at most one root on the same repository.
			get { return AvailableScopes.Skip(1).OfType<TransactionDataScope>().Where(ds => ds.Repository == Repository).SingleOrDefault(ds => ds.IsRoot); }
		}

		private void InitTransaction(IsolationLevel isolationLevel)
		{
			if (!Repository.TransactionIsActive)
			{
				_startedTransaction = true;
				_transaction = Repository.BeginTransaction(isolationLevel);
			}
			if (!IsRoot)
			{
				RootDataScope.RegisterNestedScope(this);
			}
		}

		public void FlushAndComplete()
		{
			Repository.Flush();
			Complete();
		}

		public void Complete()
		{
			// Repeated calls are ignored, so a nested scope is counted only once toward its root.
			if (_complete)
			{
				return;
			}
			_complete = true;
			if (!IsRoot)
			{
				var rootDs = RootDataScope;
				if (rootDs != null)
				{
					rootDs.MarkNestedScopeComplete(this);
				}
			}
		}

		public override void Dispose()
		{
			if (_disposed)
			{
				throw new Exception("Trying to dispose of an already disposed TransactionDataScope.");
			}
			_disposed = true;
			if (!_complete && Log.IsDebugEnabled)
			{
				Log.Debug(string.Format("Disposal of an incomplete TransactionDataScope. If this was not intentional, a call to Complete() was omitted. \nStack Trace:\n{0}", Environment.StackTrace));
			}
			try
			{
				if (_startedTransaction)
				{
					// Nested scopes that never completed force a rollback. With two nested scopes
					// and one completed, 2 != 1, so the root rolls back even if it completed
					// itself. Read-only scopes always roll back.
					if (_complete && _nestedScopes == _completedScopes && !_readOnly)
					{
						_transaction.Commit();
					}
					else
					{
						_transaction.Rollback();
					}
				}
			}
			finally
			{
				// This runs even if commit or rollback throws, so the scope is still popped and
				// its repository released.
				base.Dispose();
			}
		}
	}
}
