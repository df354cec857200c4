/*
 * Case-insensitive prefix search: both sides are lowered and "%" is appended to the value. Value
 * starts as an empty string rather than null.
 */
using System;
using System.Linq.Expressions;

namespace MelveTec.Search
{
	public class SearchFieldStartsWith<T> : SearchFieldString<T>
	{
		public SearchFieldStartsWith(String name, String toolTip, params Expression<Func<T, String>>[] parameters) : base(name, toolTip, parameters)
		{
			this.Value = String.Empty;
		}

		protected override string GetHqlStringFragment(string alias, Expression<Func<T, string>> parameter)
		{
			return String.Format("lower({0}.{1}) like lower(?||'%')", alias, SearchField<String, T>.GetParameterString(parameter.Body));
		}
	}
}
