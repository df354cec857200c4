/*
 * Search field that keeps items where any parameter's value is one of the selected Values. It
 * offers an in-memory Filter and an HQL "in" clause. A null or empty Values list means no
 * restriction: the filter passes everything, ApplyHqlWhere turns false and GetHqlString returns "1
 * = 1". The HQL repeats the whole value list for each database parameter, which matches how the
 * multi-value base class orders HqlParameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Linq;

namespace MelveTec.Search
{
	public class SearchFieldIn<TParam, TResult> : SearchFieldMultiValue<TParam, TParam, TResult>
	{
		public SearchFieldIn(string name, string toolTip, Func<TParam, XElement> serializeValue, Func<XElement, TParam> deserializeValue, params Expression<Func<TResult, TParam>>[] parameters) : base(name, toolTip, serializeValue, deserializeValue, parameters)
		{
			// Contains compares each item's value with the selected Values, testing the in-memory
			// parameters one by one.
			this.Filter = (i) => this.Values == null || this.Values.Any() == false || InMemoryParameters.Any((p) => this.Values.Contains(p.Compile().Invoke(i)));
			this.IsEnabled = true;
		}

		public SearchFieldIn(string name, string toolTip, params Expression<Func<TResult, TParam>>[] parameters) : this(name, toolTip, null, null, parameters)
		{

		}

		public override bool ApplyHqlWhere
		{
			get
			{
				// The where clause is skipped unless at least one value is selected, even if the
				// base class would apply it.
				return this.IsAnyReleventOutput && base.ApplyHqlWhere;
			}
		}

		private bool IsAnyReleventOutput
		{
			get
			{
				return this.Values != null && this.Values.Any();
			}
		}

		public override string GetHqlString(string alias)
		{
			IList<Expression<Func<TResult, TParam>>> parameters = DatabaseParameters.ToList();
			if (this.IsAnyReleventOutput == false)
				return "1 = 1";

			var fragment = "(";
			for (int i = 0; i < parameters.Count; i++)
			{
				fragment += String.Format("{0}.{1} in (", alias, GetParameterString(parameters[i].Body));
				// This writes Count - 1 "?," placeholders and then "?)", giving one placeholder
				// per value. With Values {1,2,3} and parameters A and B the result is "(x.A in
				// (?,?,?) or x.B in (?,?,?))", six placeholders in all.
				foreach (var p in this.Values.Take((int)(this.Values.Count() - 1)))
				{
					fragment += String.Format("?,");
				}
				fragment += "?)";

				if (i != parameters.Count - 1)
				{
					fragment += " or ";
				}
			}
			fragment += ")";
			return fragment;
		}
	}
}
