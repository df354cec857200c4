/*
 * Case-insensitive exact match: both the column and the value are lowered before comparing. Value
 * starts as an empty string rather than null.
 */
using System;
using System.Linq.Expressions;

namespace MelveTec.Search
{
	public class SearchFieldStringEquals<T> : SearchFieldString<T>
	{

		public SearchFieldStringEquals(String name, String toolTip, params Expression<Func<T, String>>[] parameters) : base(name, toolTip, parameters)
		{
			this.Value = String.Empty;
		}

		protected override string GetHqlStringFragment(string alias, Expression<Func<T, string>> parameter)
		{
			return String.Format("lower({0}.{1}) = lower(?)", alias, SearchField<String, T>.GetParameterString(parameter.Body));
		}
	}
}
