/*
 * Search field built from a fixed HQL template, where "{0}" is replaced by alias.path for each
 * database parameter and the pieces are joined with "or". It supplies no HQL parameters, so the
 * template must not contain "?" placeholders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace MelveTec.Search
{
	public class SearchFieldSimple<TParam, TResult> : SearchField<TParam, TResult>
	{
		protected string _HqlFragment;

		public SearchFieldSimple(string name, string toolTip, string hqlFragment, params Expression<Func<TResult, TParam>>[] parameters) : base(name, toolTip, parameters)
		{
			_HqlFragment = hqlFragment;
		}

		public override string GetHqlString(string alias)
		{
			string fragment = "(";
			IList<Expression<Func<TResult, TParam>>> parameters = this.DatabaseParameters.ToList();
			for (int i = 0; i < parameters.Count; i++)
			{
				// With template "{0} is null", alias x and parameters A and B, the result is "(x.A
				// is null or x.B is null)".
				fragment += String.Format(this._HqlFragment, alias + "." + GetParameterString(parameters[i].Body));
				if (i != parameters.Count - 1)
				{
					fragment += " or ";
				}
			}
			fragment += ")";
			return fragment;
		}

		public override IEnumerable<object> HqlParameters
		{
			get
			{
				return new object[0];
			}
		}
	}
}
