/*
 * Decides where a scope's DataRepository comes from: a fixed existing one, a new one, or one
 * inherited from the active DataScopes, optionally limited to one DatabaseEngine. Acquire hands
 * out a repository and records it. Release must later receive that same repository, and disposes
 * it only if this source created it. WillCreateNew predicts, without acquiring, whether Acquire
 * would create a repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelveTec
{
	public class RepoSource
	{
		private readonly DatabaseEngine _engine;
		private readonly Strategy _strategy;
		/// <summary>
		/// A repository can appear here more than once if it is acquired repeatedly; each Release
		/// removes one entry.
		/// </summary>
		private readonly IList<DataRepository> _repos = new List<DataRepository>();
		private readonly HashSet<DataRepository> _createdRepos = new HashSet<DataRepository>();
		private bool _disposeRepo;

		private RepoSource(Strategy strategy, DatabaseEngine engine = null)
		{
			// The Existing strategy needs a repository, so only the other constructor may select
			// it.
			if (strategy == Strategy.Existing)
			{
				throw new ArgumentException("Existing Repo generation strategy selected, but no existing repo supplied.");
			}
			_strategy = strategy;
			_engine = engine;
		}

		private RepoSource(DataRepository repo)
		{
			if (repo == null)
			{
				throw new ArgumentNullException("repo");
			}
			_repos.Add(repo);
			_strategy = Strategy.Existing;
		}

		internal DataRepository Acquire()
		{
			switch (_strategy)
			{
				case Strategy.Existing:
					// Single throws unless exactly one repository is held, which the Existing
					// constructor ensures, since an Existing release never removes it.
					return _repos.Single();
				case Strategy.New:
					return NewRepo();
				case Strategy.Inherit:
					return InheritRepo();
				default:
					throw new InvalidOperationException("Unknown Repo Strategy:" + _strategy);
			}
		}

		private DataRepository NewRepo()
		{
			_disposeRepo = true;
			DataRepository newRepo = _engine == null ? new DataRepository() : new DataRepository(_engine);
			_repos.Add(newRepo);
			_createdRepos.Add(newRepo);
			return newRepo;
		}

		private DataRepository InheritRepo()
		{
			// With an engine, the innermost scope whose repository uses that exact engine wins;
			// without one, the current repository is taken. Example: with B on engine E2 stacked
			// above A on engine E1, Inherit(E1) returns A's repository even though B is on top.
			// When nothing matches, a new repository is created.
			DataRepository repo = null;
			if (_engine != null)
			{
				repo = DataScope.AvailableScopes.Select(s => s.Repository).FirstOrDefault(r => r.Engine == _engine);
			}
			else if (DataScope.HasCurrentRepository)
			{
				repo = DataScope.CurrentRepository;
			}
			if (repo != null)
			{
				_repos.Add(repo);
				return repo;
			}
			return NewRepo();
		}

		internal bool WillCreateNew
		{
			get
			{
				switch (_strategy)
				{
					case Strategy.Existing:
						return false;
					case Strategy.New:
						return true;
					case Strategy.Inherit:
						return _engine == null
							? !DataScope.HasCurrentRepository
							: DataScope.AvailableScopes.Select(s => s.Repository).All(r => r.Engine != _engine);
					default:
						throw new InvalidOperationException("Unknown Repo Strategy:" + _strategy);
				}
			}
		}

		internal void Release(DataRepository acquiredRepo)
		{
			// Releasing twice, or releasing a repository this source never handed out, throws.
			if (!_repos.Contains(acquiredRepo))
			{
				throw new ArgumentException("Supplied DataRepository was not created by this Source or it was already released.");
			}
			if (_strategy == Strategy.Existing)
			{
				return;
			}
			_repos.Remove(acquiredRepo);
			// Inherited repositories are never in _createdRepos, so they are not disposed here.
			if (_disposeRepo && _createdRepos.Remove(acquiredRepo))
			{
				acquiredRepo.Dispose();
			}
		}

		public static RepoSource Inherit()
		{
			return new RepoSource(Strategy.Inherit);
		}

		public static RepoSource Inherit(Type entityType)
		{
			return Inherit(Pleasant.DependencyInjection.Service.Get<IDatabaseEngineRegistry>().GetEngineFor(entityType));
		}

		public static RepoSource Inherit<T>()
		{
			return Inherit(Pleasant.DependencyInjection.Service.Get<IDatabaseEngineRegistry>().GetEngineFor<T>());
		}

		public static RepoSource Inherit(DatabaseEngine engine)
		{
			return new RepoSource(Strategy.Inherit, engine);
		}

		public static RepoSource New()
		{
			return new RepoSource(Strategy.New);
		}

		public static RepoSource New(Type entityType)
		{
			return New(Pleasant.DependencyInjection.Service.Get<IDatabaseEngineRegistry>().GetEngineFor(entityType));
		}

		public static RepoSource New<T>()
		{
			return New(Pleasant.DependencyInjection.Service.Get<IDatabaseEngineRegistry>().GetEngineFor<T>());
		}

		public static RepoSource New(DatabaseEngine engine)
		{
			return new RepoSource(Strategy.New, engine);
		}

		public static RepoSource Existing(DataRepository existing)
		{
			return new RepoSource(existing);
		}

		enum Strategy
		{
			Inherit,
			New,
			Existing
		}
	}
}
