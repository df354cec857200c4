using System.Linq.Expressions;

namespace MelveTec.Search
{
	/// <summary>
	/// Search field that performs an ends with string check.
	/// <para>Example: e.Name.EndsWith( s ) where s is the value to search </para>
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class SearchFieldEndsWith<T> : SearchFieldString<T>
	{
		public SearchFieldEndsWith( string name, string toolTip, params Expression<System.Func<T, string>>[] parameters )
			: base( name, toolTip, parameters )
		{
			Value = string.Empty;
		}

		protected override string GetHqlStringFragment( string alias, Expression<System.Func<T, string>> parameter )
		{
			// Only the leading '%' is added, so the column must end with Value, ignoring case.
			return string.Format( "lower({0}.{1}) like lower('%'||?)", alias, GetParameterString( parameter.Body ) );
		}
	}
}
