using System.Linq.Expressions;

namespace MelveTec.Search
{
	/// <summary>
	/// Search field that performs a contains string check.
	/// <para>Example: e.Name.Contains( s ) where s is the value to search </para>
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class SearchFieldContainsString<T> : SearchFieldString<T>
	{
		public SearchFieldContainsString( string name, string toolTip, params Expression<System.Func<T, string>>[] parameters )
			: base( name, toolTip, parameters )
		{
			Value = string.Empty;
		}

		protected override string GetHqlStringFragment( string alias, Expression<System.Func<T, string>> parameter )
		{
			// Lowers both sides so the match ignores case; the '?' appears once, so one value is
			// bound per member.
			return string.Format( "lower({0}.{1}) like lower('%'||?||'%')", alias, GetParameterString( parameter.Body ) );
		}
	}
}
