/*
 * Combines several NHibernate interceptors into one, so a session can take a single interceptor
 * while each wrapped one still sees every callback. Notification hooks are forwarded to each
 * interceptor in list order. Hooks that return a value merge the answers: booleans are OR-ed,
 * dirty indexes are unioned, and SQL is passed through each interceptor as a chain. Lookups expect
 * at most one interceptor to give an answer and throw when they disagree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.SqlCommand;
using NHibernate.Type;
using Pleasant.Extensions;

namespace MelveTec.Events
{
	internal class InterceptorWrapper : IInterceptor
	{
		private readonly IReadOnlyList<IInterceptor> _interceptors;

		public InterceptorWrapper(IEnumerable<IInterceptor> interceptors)
		{
			// Enumerates the source once and keeps its order, which fixes the call order for every
			// hook and the order of the OnPrepareStatement chain.
			_interceptors = interceptors.ToList();
		}

		public bool OnLoad(object entity, object id, object[] state, string[] propertyNames, IType[] types)
		{
			// The call sits left of || so every interceptor runs even after one has returned true;
			// the result is true if any of them reported changing the state.
			return _interceptors.Aggregate(false, (ret, i) => i.OnLoad(entity, id, state, propertyNames, types) || ret);
		}

		public bool OnFlushDirty(object entity, object id, object[] currentState, object[] previousState, string[] propertyNames, IType[] types)
		{
			return _interceptors.Aggregate(false, (ret, i) => i.OnFlushDirty(entity, id, currentState, previousState, propertyNames, types) || ret);
		}

		public bool OnSave(object entity, object id, object[] state, string[] propertyNames, IType[] types)
		{
			return _interceptors.Aggregate(false, (ret, i) => i.OnSave(entity, id, state, propertyNames, types) || ret);
		}

		public void OnDelete(object entity, object id, object[] state, string[] propertyNames, IType[] types)
		{
			_interceptors.ForEach(i => i.OnDelete(entity, id, state, propertyNames, types));
		}

		public void OnCollectionRecreate(object collection, object key)
		{
			_interceptors.ForEach(i => i.OnCollectionRecreate(collection, key));
		}

		public void OnCollectionRemove(object collection, object key)
		{
			_interceptors.ForEach(i => i.OnCollectionRemove(collection, key));
		}

		public void OnCollectionUpdate(object collection, object key)
		{
			_interceptors.ForEach(i => i.OnCollectionUpdate(collection, key));
		}

		public void PreFlush(System.Collections.ICollection entities)
		{
			_interceptors.ForEach(i => i.PreFlush(entities));
		}

		public void PostFlush(System.Collections.ICollection entities)
		{
			_interceptors.ForEach(i => i.PostFlush(entities));
		}

		public bool? IsTransient(object entity)
		{
			// With no interceptors the answer is null, leaving the decision to NHibernate.
			if (!_interceptors.Any())
				return null;

			bool? val = null;
			// Interceptors that return null abstain, and only the non-null votes have to agree;
			// for example null, true, true gives true, while true then false throws.
			foreach (bool? vote in _interceptors.Select(x => x.IsTransient(entity)).Where(vote => vote.HasValue))
			{
				if (!val.HasValue)
					val = vote;
				else if (val != vote)
					throw new InvalidOperationException($"Unable to form consensus on {nameof(IsTransient)}. Initial vote was {val}");
			}
			return val;
		}

		public int[] FindDirty(object entity, object id, object[] currentState, object[] previousState, string[] propertyNames, IType[] types)
		{
			// A null from an interceptor means it has no opinion and is skipped. Other results are
			// merged as a set of property indexes, so {1,3} and {3,4} become {1,3,4}. The result
			// stays null when every interceptor returns null.
			return _interceptors.Aggregate((int[])null, (prev, i) =>
			{
				var curr = i.FindDirty(entity, id, currentState, previousState, propertyNames, types);
				if (curr == null)
					return prev;
				if (prev == null)
					return curr;

				return prev.Union(curr).ToArray();
			});
		}

		public object Instantiate(string entityName, object id)
		{
			// Any two non-null instances throw, even if they are equal, because the list is not
			// deduplicated here.
			var instances = _interceptors.Select(i => i.Instantiate(entityName, id)).Where(x => x != null).ToList();
			if (!instances.Any())
				return null;
			else if (instances.Count == 1)
				return instances.Single();

			throw new InvalidOperationException("More than one instance created by interceptors.");

		}

		public string GetEntityName(object entity)
		{
			// Distinct lets several interceptors report the same name without conflict; only two
			// different names cause the throw.
			var names = _interceptors.Select(i => i.GetEntityName(entity)).Where(x => x != null).Distinct().ToList();
			if (!names.Any())
				return null;
			else if (names.Count == 1)
				return names.Single();

			throw new InvalidOperationException("More than one entity name created by interceptors: " + names.StringJoin(", "));
		}

		public object GetEntity(string entityName, object id)
		{
			// As in Instantiate, two non-null results throw even when they are the same object.
			var entities = _interceptors.Select(i => i.GetEntity(entityName, id)).Where(x => x != null).ToList();
			if (!entities.Any())
				return null;
			else if (entities.Count == 1)
				return entities.Single();

			throw new InvalidOperationException("More than one instance found by interceptors.");
		}

		public void AfterTransactionBegin(ITransaction tx)
		{
			_interceptors.ForEach(i => i.AfterTransactionBegin(tx));
		}

		public void BeforeTransactionCompletion(ITransaction tx)
		{
			_interceptors.ForEach(i => i.BeforeTransactionCompletion(tx));
		}

		public void AfterTransactionCompletion(ITransaction tx)
		{
			_interceptors.ForEach(i => i.AfterTransactionCompletion(tx));
		}

		public SqlString OnPrepareStatement(SqlString sql)
		{
			// Each interceptor receives the SQL returned by the one before it, so later
			// interceptors see earlier rewrites; with no interceptors the input comes back
			// unchanged.
			return _interceptors.Aggregate(sql, (old, i) => i.OnPrepareStatement(old));
		}

		public void SetSession(ISession session)
		{
			_interceptors.ForEach(i => i.SetSession(session));
		}
	}
}
