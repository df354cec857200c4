/*
 * A read-only TransactionDataScope, so its transaction is never committed; by default its
 * isolation level is the engine database's ReadSnapshotIsolationLevel.
 */
using System.Data;

namespace MelveTec
{
	public class ReadTransactionDataScope : TransactionDataScope
	{
		public ReadTransactionDataScope()
			: this(RepoSource.Inherit())
		{ }

		public ReadTransactionDataScope(RepoSource repoSource)
			: this(repoSource, DetermineSnapshotIsolationLevel(repoSource))
		{ }

		public ReadTransactionDataScope(IsolationLevel isolationLevel)
			: this(RepoSource.Inherit(), isolationLevel)
		{ }

		public ReadTransactionDataScope(RepoSource repoSource, IsolationLevel isolationLevel)
			: base(repoSource, isolationLevel, true)
		{ }

		private static IsolationLevel DetermineSnapshotIsolationLevel(RepoSource repoSource)
		{
			// A repository is acquired from the same source only to read the level, and is
			// released at once, before the scope acquires its own repository.
			DataRepository repo = repoSource.Acquire();
			try
			{
				return repo.Engine.CreateDatabase().ReadSnapshotIsolationLevel;
			}
			finally
			{
				repoSource.Release(repo);
			}
		}
	}
}
