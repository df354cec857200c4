/*
 * Search field that keeps items whose value, on any of its parameter expressions, is greater than
 * or equal to Value. The same test is built as an in-memory Filter and as an HQL fragment. A null
 * Value disables the restriction in both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Linq;

namespace MelveTec.Search
{
	public class SearchFieldGreaterOrEqual<TParam, T> : SearchFieldSingleValue<TParam, TParam?, T> where TParam : struct, IComparable
	{
		public SearchFieldGreaterOrEqual(string name, string toolTip, params Expression<Func<T, TParam>>[] parameters) : this(name, toolTip, null, null, parameters)
		{

		}

		public SearchFieldGreaterOrEqual(string name, string toolTip, Func<TParam?, XElement> serializeValue, Func<XElement, TParam?> deserializeValue, params Expression<Func<T, TParam>>[] parameters) : base(name, toolTip, serializeValue, deserializeValue, parameters)
		{
			this.IsEnabled = true;
			// With no Value every item passes. Otherwise at least one in-memory parameter must
			// compare at or above Value. Each expression is compiled again on every call.
			this.Filter = (i) => !this.Value.HasValue || InMemoryParameters.Any((p) => p.Compile().Invoke(i).CompareTo(this.Value) >= 0);
		}

		public override string GetHqlString(string alias)
		{
			if (!DatabaseParameters.Any() || !this.Value.HasValue)
				return "1 = 1";

			IList<string> components = new List<string>();
			foreach (Expression<Func<T, TParam>> parameter in this.DatabaseParameters)
			{
				// With alias x and two parameters A and B this gives "(x.A >= ? or x.B >= ?)". The
				// base class then supplies Value twice, once per placeholder.
				components.Add(String.Format("{0}.{1} >= ?", alias, GetParameterString(parameter.Body)));
			}
			return "(" + String.Join(" or ", components.ToArray()) + ")";
		}
	}
}
