/*
 * Implements DataRepositoryBase on an NHibernate stateless session, which repositories built from
 * one another share through a reference-counted StatelessSessionHolder. Each constructor acquires
 * the session once and Dispose releases it once, so the session closes when the last repository
 * sharing it is disposed. Reads and writes go straight to the session without change tracking, so
 * changes need an explicit Update call.
 */
using LinqKit.Core;
using System;
using System.Linq;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;
using Pleasant.DependencyInjection;
using Pleasant.Extensions;

namespace MelveTec
{
	public class StatelessDataRepository : DataRepositoryBase
	{
		private readonly StatelessSessionHolder _sessionHolder;

		public StatelessDataRepository()
			: this(Service.Get<IDatabaseEngineRegistry>().DefaultEngine)
		{ }

		public StatelessDataRepository(StatelessDataRepository repository)
			: base(repository.Engine)
		{
			_sessionHolder = repository._sessionHolder;
			_sessionHolder.AcquireSession();
		}

		public StatelessDataRepository(DatabaseEngine engine)
			: base(engine)
		{
			_sessionHolder = new StatelessSessionHolder(engine.SessionFactory);
			_sessionHolder.AcquireSession();
		}

		public StatelessDataRepository(Type entityType)
			: this(Service.Get<IDatabaseEngineRegistry>().GetEngineFor(entityType))
		{ }

		protected IStatelessSession Session
		{
			get
			{
				return _sessionHolder.Session;
			}
		}

		public override IQueryable<T> Linq<T>()
		{
			// The NHibernate query is wrapped with every registered IPleasantQueryVisitor, then
			// made expandable so that LinqKit expressions can be used inside it.
			return new PleasantVisitingQuery<T>(Session.Query<T>(), Service.GetAll<IPleasantQueryVisitor>(), Session.GetSessionImplementation()).AsExpandable();
		}

		public override IQuery Hql(string hqlQuery)
		{
			return Session.CreateQuery(hqlQuery);
		}

		public override void DeleteUsingHql(string hqlQuery)
		{
			// Matching entities are loaded first and then deleted one by one, so this issues one
			// delete per row instead of a single bulk statement.
			foreach (object entity in Session.CreateQuery(hqlQuery).List())
			{
				Session.Delete(entity);
			}
		}

		public override ICriteria Criteria<T>(params ICriterion[] criteria)
		{
			ICriteria criteria1 = Session.CreateCriteria<T>();
			foreach (ICriterion criterion in criteria)
			{
				criteria1.Add(criterion);
			}
			return criteria1;
		}

		public override T SingleOrDefault<T>(object id)
		{
			// The lookup uses, as the entity name, the full name of the type that GetConcreteType
			// returns for T.
			return (T)Session.Get(GetConcreteType<T>().FullName, id);
		}

		public override void Create<T>(T item)
		{
			Session.Insert(item);
		}

		public override void Update<T>(T item)
		{
			Session.Update(item);
		}

		public override void Delete<T>(T item)
		{
			Session.Delete(item);
		}

		public override ITransaction BeginTransaction(System.Data.IsolationLevel isolationLevel)
		{
			return Session.BeginTransaction(isolationLevel);
		}

		public override bool TransactionIsActive
		{
			get
			{
				return
					Session.Transaction != null &&
					Session.Transaction.IsActive;
			}
		}

		public override System.Data.IsolationLevel? TransactionIsolationLevel
		{
			get
			{
				// Only an active AdoTransaction exposes its level; any other case yields null.
				return Session.Transaction != null && Session.Transaction.IsActive && Session.Transaction is NHibernate.Transaction.AdoTransaction
					? (System.Data.IsolationLevel?)((NHibernate.Transaction.AdoTransaction)Session.Transaction).IsolationLevel
					: null;
			}
		}

		public override void Dispose()
		{
			_sessionHolder.ReleaseSession();
		}
	}
}
