/*
 * Splits Value into space-separated keywords. In the query, each database property matches only
 * when it matches every keyword, and a row matches when any property does. HqlParameters follows
 * the same nesting: for each property, then each keyword, it adds the keyword once for each "?" in
 * the fragment. For Value "abc def" on Name and Code, the parameters are abc, def, abc, def.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Linq;
using Pleasant.Extensions;

namespace MelveTec.Search
{
	/// <summary>
	/// A search field that supports searching on keywords.
	/// <para>(Keywords are seperated with space: 'abc def' will look for 'abc' and 'def')</para>
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public abstract class SearchFieldKeywords<T> : SearchFieldSingleValue<string, string, T>
	{
		protected abstract string GetHqlStringFragment( string alias, Expression<System.Func<T, string>> parameter );

		protected SearchFieldKeywords( string name, string toolTip, params Expression<System.Func<T, string>>[] parameters ) : base( name, toolTip, v => new XElement( "string", v ), e => e.Value, parameters )
		{
			IsEnabled = true;
		}

		public override IEnumerable<object> HqlParameters
		{
			get
			{
				// Loop order must stay property first, then keyword, to match the clause order
				// built in GetHqlString.
				var parameters = new List<object>();
				foreach ( var parameter in DatabaseParameters.ToList() )
				{
					for ( var j = 0; j < Values.Length; j++ )
					{
						var hql = GetHqlStringFragment( "x", parameter );

						// The placeholder count is taken from the fragment, so a fragment with two
						// "?" marks gets each keyword twice.
						for ( var i = 0; i < hql.Count( c => c == '?' ); i++ )
						{ parameters.Add( Values[j] ); }
					}
				}

				return parameters;
			}
		}

		public string[] Values
		{ get { return Value == null ? new string[0] : Value.Split( new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries ); } }

		public override string GetHqlString( string alias )
		{
			// An empty or whitespace-only Value gives an always-true clause, and HqlParameters
			// then adds nothing.
			if ( !Values.Any() ) return "(1 = 1)";
			return string.Format( "({0})", DatabaseParameters.Select( p => string.Format( "({0})", Values.Select( v => GetHqlStringFragment( alias, p ) ).StringJoin( " and " ) ) ).StringJoin( " or " ) );
		}
	}
}
