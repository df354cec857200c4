using System.Linq.Expressions;

namespace MelveTec.Search
{
	/// <summary>
	/// Search field that performs a contains keywords check.
	/// <para>Example: e.Name.ToLower().ContainsAll( s.ToLower().Split().All( item => !String.IsNullOrEmpty( item ) ) )</para>
	/// <para>where s is the value to search</para>
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class SearchFieldContainsKeywords<T> : SearchFieldKeywords<T>
	{
		public SearchFieldContainsKeywords( string name, string toolTip, params Expression<System.Func<T, string>>[] parameters )
			: base( name, toolTip, parameters )
		{
			Value = string.Empty;
		}

		protected override string GetHqlStringFragment( string alias, Expression<System.Func<T, string>> parameter )
		{
			// Case is ignored by lowering both the column and the keyword.
			return string.Format( "lower({0}.{1}) like lower('%'||?||'%')", alias, GetParameterString( parameter.Body ) );
		}
	}
}
