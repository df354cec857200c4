/*
 * Base repository over a DatabaseEngine that turns typed lookups into NHibernate Criteria queries
 * and runs HQL with positional or named parameters. Subclasses supply the session-bound members:
 * Criteria, Hql(string), Linq, the CRUD methods and transactions. The shared members here are
 * built on those, so Single, List, Count, Any and First go through Criteria<T>, and the
 * parameterised Hql overloads go through Hql(string). Before binding, those overloads can rewrite
 * comparisons against null parameters into IS NULL or IS NOT NULL, because an SQL equality with
 * NULL matches no row.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;

namespace MelveTec
{
	public abstract class DataRepositoryBase : IDataRepository
	{
		protected DataRepositoryBase(DatabaseEngine engine)
		{
			if (engine == null)
				throw new ArgumentNullException("engine");
			Engine = engine;
		}

		public DatabaseEngine Engine { get; private set; }

		public abstract void Dispose();


		/// <summary>
		/// Maps the operator found next to a null parameter to its null test. Any operator other
		/// than = or &lt;&gt; throws, and so does an empty capture.
		/// </summary>
		private string ConvertOperatorToNullPhrase(string op)
		{
			switch (op)
			{
				case "=":
					return "IS NULL";
				case "<>":
					return "IS NOT NULL";
			}
			throw new Exception();
		}

		/// <summary>
		/// Rewrites hqlQuery in place and returns the parameters still to bind. With a named
		/// parameter ':name' whose Value is null, 'x.Name = :name' becomes 'x.Name IS NULL' and
		/// that QueryParam is dropped. With positional parameters [1, null], 'a = ? and b &lt;&gt;
		/// ?' becomes 'a = ? and b IS NOT NULL' and the list becomes [1]. The index only advances
		/// past kept parameters, so removing an entry never skips the next one.
		/// </summary>
		internal object[] PreparseHqlQueryForNulls(ref string hqlQuery, object[] parameters)
		{
			var parametersList = parameters.ToList();
			for (int i = 0; i < parametersList.Count; )
			{
				if (parametersList[i] is QueryParam && ((QueryParam)parametersList[i]).Value == null)
				{
					string name = (parametersList[i] as QueryParam).Name;
					// The last group needs the end of the text or a character that is not a letter
					// or digit after the name, so ':id' does not also match inside ':idList'.
					var regex = new Regex(@"(\s*(=|<>)\s*(:" + name + @"))(\Z|[^a-z,A-Z,0-9]+)", RegexOptions.Multiline);
					// Matches are replaced from last to first so that earlier match indexes stay
					// valid after each replacement changes the text length.
					foreach (Match match in regex.Matches(hqlQuery).Cast<Match>().Reverse())
					{
						string replacementString = " " + ConvertOperatorToNullPhrase(match.Groups[2].Value);
						hqlQuery = hqlQuery.Remove(match.Groups[1].Index, match.Groups[1].Length).Insert(match.Groups[1].Index, replacementString);
					}
					parametersList.RemoveAt(i);
				}
				else if (parametersList[i] == null)
				{
					// The operator part is optional, so every '?' is counted and the match index
					// stays in step with the parameter index.
					var regex = new Regex(@"(?:\s*(=|<>)\s*)?[?]", RegexOptions.Multiline);
					// Index i counts all the "?" placeholders still left in the query; it stays aligned
					// because each earlier null placeholder has already been rewritten and removed
					// from the list.
					var match = regex.Matches(hqlQuery)[i]; // Not looping as regex changes string and positions
					string replacementString = " " + ConvertOperatorToNullPhrase(match.Groups[1].Value);
					hqlQuery = hqlQuery.Remove(match.Index, match.Length).Insert(match.Index, replacementString);
					parametersList.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}
			return parametersList.ToArray();
		}

		/// <summary>
		/// Looks up the mapped implementation type for T. Single throws unless the TypeMap holds
		/// exactly one entry keyed by T.
		/// </summary>
		protected Type GetConcreteType<T>()
		{
			if (Engine.EngineConfiguration.ModelInformation == null)
				throw new Exception("Engine does not contain ModelInformation, unable to locate Concrete Type");
			return Engine.EngineConfiguration.ModelInformation.TypeMap.Single(pair => pair.Key == typeof (T)).Value;
		}

		public NHibernate.IQuery Hql(HqlMode mode, string hqlQuery, params object[] parameters)
		{
			// Both null-aware modes take the same preparse path. Any other mode, such as
			// NullParameterSqlEquality used by Exec, binds nulls unchanged.
			if (mode == HqlMode.PreparseNullParameters || mode == HqlMode.NullParameterCSharpEquality)
			{
				parameters = PreparseHqlQueryForNulls(ref hqlQuery, parameters);
			}
			var query = Hql(hqlQuery);
			// Positions are zero-based and refer to the parameters left after null removal.
			for (int i = 0; i < parameters.Length; i++)
			{
				query.SetParameter(i, parameters[i]);
			}
			return query;
		}

		public NHibernate.IQuery Hql(HqlMode mode, string hqlQuery, params QueryParam[] namedParameters)
		{
			if (mode == HqlMode.PreparseNullParameters || mode == HqlMode.NullParameterCSharpEquality)
			{
				object[] namedParams = PreparseHqlQueryForNulls(ref hqlQuery, namedParameters);
				namedParameters = namedParams.Select(p => (QueryParam)p).ToArray();
			}
			var query = Hql(hqlQuery);
			foreach (var param in namedParameters)
			{
				// Sequences other than strings are copied into an ArrayList and bound as a list,
				// as for 'in (:ids)'. Strings are excluded because a string is itself enumerable.
				if (param.Value is System.Collections.IEnumerable && !(param.Value is string))
				{
					var list = new System.Collections.ArrayList();
					foreach (var o in (System.Collections.IEnumerable)param.Value)
					{
						list.Add(o);
					}
					query.SetParameterList(param.Name, (System.Collections.IEnumerable)list);
				}
				else
				{
					query.SetParameter(param.Name, param.Value);
				}
			}
			return query;
		}

		public T Single<T>() where T : class
		{
			var item = SingleOrDefault<T>();
			if (item == null)
				throw new Exception("Expecting one row, found zero when querying type: " + typeof(T));
			return item;
		}

		public T Single<T>(object id) where T : class
		{
			var item = SingleOrDefault<T>(id);
			if (item == null)
				throw new Exception("Can't find object of type " + typeof(T).FullName + " with id: " + id);
			return item;
		}

		public T SingleOrDefault<T>() where T : class
		{
			// UniqueResult returns null when no row matches, and NHibernate throws when more than
			// one row matches.
			return Criteria<T>().UniqueResult<T>();
		}

		public T SingleOrNew<T>() where T : class
		{
			return SingleOrNew<T>(New<T>);
		}

		public T New<T>()
		{
			// Activator.CreateInstance needs a public parameterless constructor on the mapped
			// type.
			return (T)Activator.CreateInstance(GetConcreteType<T>());
		}

		public T SingleOrNew<T>(Func<T> factory) where T : class
		{
			T item = SingleOrDefault<T>();
			if (item == null)
				item = factory();
			return item;
		}

		public IList<T> List<T>() where T : class
		{
			return Criteria<T>().List<T>();
		}

		public bool Any<T>() where T : class
		{
			// Runs a full row count instead of stopping at the first row.
			return Count<T>() > 0;
		}

		public int Count<T>() where T : class
		{
			var criteria = Criteria<T>();
			// The RowCount projection replaces entity selection, so UniqueResult yields the count
			// as a boxed number for Convert.ToInt32.
			criteria.SetProjection(Projections.RowCount());
			return Convert.ToInt32(criteria.UniqueResult());
		}

		public int Exec(string hql, params object[] parameters)
		{
			return Hql(HqlMode.NullParameterSqlEquality, hql, parameters).ExecuteUpdate();
		}

		public T FirstOrDefault<T>() where T : class
		{
			return Criteria<T>().FirstOrDefault<T>();
		}

		public T First<T>() where T : class
		{
			return Criteria<T>().First<T>();
		}

		public abstract IQueryable<T> Linq<T>();

		public abstract IQuery Hql(string hqlQuery);

		public abstract void DeleteUsingHql(string hqlQuery);


		public abstract ICriteria Criteria<T>(params ICriterion[] criteria) where T : class;

		public abstract T SingleOrDefault<T>(object id) where T : class;


		public abstract void Create<T>(T item);

		public abstract void Update<T>(T item);

		public abstract void Delete<T>(T item);



		public ITransaction BeginTransaction()
		{
			// Defaults to ReadCommitted isolation.
			return BeginTransaction(IsolationLevel.ReadCommitted);
		}

		public abstract ITransaction BeginTransaction(IsolationLevel isolationLevel);

		public abstract bool TransactionIsActive { get; }

		public abstract System.Data.IsolationLevel? TransactionIsolationLevel { get; }
	}
}
