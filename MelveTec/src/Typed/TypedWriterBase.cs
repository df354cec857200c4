/*
 * Base for typed writers. It declares the session-level operations that subclasses implement and
 * builds shared helpers on them: parameterised HQL, lookups of single objects, listing and
 * counting. Each helper calls ThrowIfInvalid before it works. In
 * HqlMode.NullParameterCSharpEquality, null parameters are rewritten into IS NULL or IS NOT NULL
 * before binding, so comparing with null behaves as in C#. Dispose runs the virtual Dispose(bool)
 * at most once.
 */
namespace MelveTec.Typed
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Data;
  using System.Linq;
  using System.Text.RegularExpressions;
  using System.Threading;

  using NHibernate.Criterion;
  using NHibernate.Linq;
  using NHibernate.Transform;

  public abstract class TypedWriterBase : IDisposable
  {
    private readonly TypedSessionConfiguration _configuration;
    /// <summary>
    /// Is 0 until the first Dispose call sets it to 1 atomically.
    /// </summary>
    private long _isDisposed;

    protected IDictionary<object, object> Cache { get; private set; }

    internal TypedWriterBase(TypedSessionConfiguration configuration, IDictionary<object, object> cache)
    {
      if (configuration == null)
        throw new ArgumentNullException("configuration");
      if (cache == null)
        throw new ArgumentNullException("cache");
      this._configuration = configuration;
      this.Cache = cache;
    }

    protected abstract IQueryable<T> Linq<T>();
    protected abstract NHibernate.IQuery HqlQuery(string hqlQuery);
    protected abstract NHibernate.ICriteria Criteria<T>(params ICriterion[] criteria) where T : class;
    protected abstract T SingleOrDefault<T>(object id) where T : class;

    protected abstract void Create(object item);
    protected abstract void Update(object item);
    protected abstract void Delete(object item);
    protected abstract void DeleteById<T>(object id) where T : class;
    protected abstract void Commit();

    protected abstract IsolationLevel? TransactionIsolationLevel { get; }
    protected abstract void ThrowIfInvalid();

    private static string ConvertOperatorToNullPhrase(string op)
    {
      switch (op)
      {
        // Only = and <> have null equivalents; any other operator, or none, throws.
        case "=":
          return "IS NULL";
        case "<>":
          return "IS NOT NULL";
      }
      throw new InvalidOperationException("Unknown operator: " + op);
    }

    private static object[] PreparseHqlQueryForNulls(ref string hqlQuery, object[] parameters)
    {
      // Null parameters are removed from the list as their placeholders are rewritten, so i only
      // advances past non-null ones.
      var parameterList = parameters.ToList();
      for (var i = 0; i < parameterList.Count; )
      {
        if (parameterList[i] is QueryParam && ((QueryParam)parameterList[i]).Value == null)
        {
          var name = (parameterList[i] as QueryParam).Name;
          // Matches "= :name" or "<> :name" followed by the end of the text or by a character that
          // cannot continue the name, so :id does not match inside :id2. For example, "where x.A =
          // :a and x.B = :b" with a null gives "where x.A IS NULL and x.B = :b".
          var regex = new Regex(@"(\s*(=|<>)\s*(:" + name + @"))(\Z|[^a-z,A-Z,0-9]+)", RegexOptions.Multiline);

          // Replacing from the last match to the first keeps the indexes of the earlier matches
          // valid.
          foreach (Match m in regex.Matches(hqlQuery).Cast<Match>().Reverse())
          {
            var newStr = " " + ConvertOperatorToNullPhrase(m.Groups[2].Value);
            hqlQuery = hqlQuery.Remove(m.Groups[1].Index, m.Groups[1].Length).Insert(m.Groups[1].Index, newStr);
          }
          parameterList.RemoveAt(i);
        }
        else if (parameterList[i] == null)
        {
          // Positional nulls are located by their index among all "?" placeholders.
          // Placeholders already rewritten for earlier nulls have left the query, which keeps this
          // index in step with the shrinking list.
          var parameters_regex = new Regex(@"(\s*(=|<>)\s*)?[?]", RegexOptions.Multiline);
          // Example: for "a = ? and b <> ?" with [1, null], i is 1 and selects " <> ?". The query
          // becomes "a = ? and b IS NOT NULL" and the list becomes [1]. With fewer placeholders
          // than parameters this indexing throws.
          var parameters_match = parameters_regex.Matches(hqlQuery)[i];

          var newStr2 = " " + ConvertOperatorToNullPhrase(parameters_match.Groups[2].Value);
          hqlQuery = hqlQuery.Remove(parameters_match.Index, parameters_match.Length).Insert(parameters_match.Index, newStr2);

          parameterList.RemoveAt(i);
        }
        else
        {
          i++;
        }
      }
      return parameterList.ToArray();
    }

    protected NHibernate.IQuery HqlQuery(string hqlQuery, HqlMode mode, params object[] parameters)
    {
      ThrowIfInvalid();
      ThrowOnInvalidHqlMode(mode);

      if (mode == HqlMode.NullParameterCSharpEquality)
        parameters = PreparseHqlQueryForNulls(ref hqlQuery, parameters);

      var hqlQueryObject = HqlQuery(hqlQuery);
      // Positions are zero-based and follow the list as it stands after nulls were removed.
      for (var i = 0; i < parameters.Length; i++)
        hqlQueryObject.SetParameter(i, parameters[i]);
      return hqlQueryObject;
    }

    protected NHibernate.IQuery HqlQuery(string hqlQuery, HqlMode mode, params QueryParam[] namedParameters)
    {
      ThrowIfInvalid();
      ThrowOnInvalidHqlMode(mode);

      if (mode == HqlMode.NullParameterCSharpEquality)
        namedParameters = PreparseHqlQueryForNulls(ref hqlQuery, namedParameters).Select(p => (QueryParam)p).ToArray();

      var hqlQueryObject = HqlQuery(hqlQuery);
      ArrayList parameterList;
      foreach (var param in namedParameters)
      {
        // Strings are IEnumerable but are bound as single values. Other sequences are copied into
        // an ArrayList and bound as a list, as needed for "in (:ids)".
        if ((param.Value is IEnumerable) && !(param.Value is string))
        {
          parameterList = new ArrayList();
          foreach (var item in (IEnumerable)param.Value)
            parameterList.Add(item);

          hqlQueryObject.SetParameterList(param.Name, (IEnumerable)parameterList);
        }
        else
        {
          hqlQueryObject.SetParameter(param.Name, param.Value);
        }
      }
      return hqlQueryObject;
    }

    private void ThrowOnInvalidHqlMode(HqlMode mode)
    {
      ThrowIfInvalid();
      // These two older modes are rejected, so callers must pick one of the other HqlMode values.
      if (mode == HqlMode.CSharpEquality || mode == HqlMode.PreparseNullParameters)
        throw new ArgumentException("Use the new HqlMode parameters", "mode");
    }

    protected T Single<T>() where T : class
    {
      ThrowIfInvalid();
      // With no criteria, UniqueResult gives the only row of T or null. When there is no row, a
      // new instance from the configuration is returned, which this method does not save.
      var target = this.Criteria<T>().UniqueResult<T>();
      return target ?? (T)this.New<T>();
    }

    protected T Single<T>(object id) where T : class
    {
      ThrowIfInvalid();
      var target = this.SingleOrDefault<T>(id);
      if (target == null)
        throw new InvalidOperationException(
            string.Concat(
              "Can't find object of type ",
              typeof(T).FullName, " with id: ", id));

      return target;
    }

    protected T New<T>() where T : class
    {
      ThrowIfInvalid();
      return this._configuration.Create<T>();
    }

    protected IReadOnlyList<T> List<T>() where T : class
    {
      ThrowIfInvalid();
      // Returns a read-only wrapper over every row of T that the criteria returns.
      return new ReadOnlyCollection<T>(this.Criteria<T>().List<T>());
    }

    protected bool Any<T>() where T : class
    {
      ThrowIfInvalid();
      return this.Count<T>() > 0;
    }

    protected long Count<T>() where T : class
    {
      ThrowIfInvalid();

      var criteria = this.Criteria<T>();
      // The row-count projection makes the query return one number, and Convert.ToInt64 accepts it
      // whatever integer type it arrives as.
      criteria.SetProjection(Projections.RowCount());

      return Convert.ToInt64(criteria.UniqueResult());
    }

    public void Dispose()
    {
      // The compare-and-swap lets only the first of several, possibly concurrent, Dispose calls
      // run the cleanup.
      if (Interlocked.CompareExchange(ref this._isDisposed, 1, 0) == 0)
      {
        this.Dispose(true);
        GC.SuppressFinalize(this);
      }
    }

    protected virtual void Dispose(bool isDisposing)
    {
    }
  }
}
