/*
 * Base for fields that take one string value. Each database property contributes a subclass
 * fragment, and GetHqlString joins them with "or". HqlParameters adds Value once for each "?" in
 * each fragment, in the same property order. An empty value switches the clause off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Linq;
using Pleasant.Extensions;

namespace MelveTec.Search
{
	/// <summary>
	/// Abstract class for any search field which allows a single string value as input.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public abstract class SearchFieldString<T> : SearchFieldSingleValue<string, string, T>
	{
		protected abstract string GetHqlStringFragment( string alias, Expression<Func<T, string>> parameter );
		protected SearchFieldString( string name, string toolTip, params Expression<Func<T, string>>[] parameters ) : base( name, toolTip, v => new XElement( "string", v ), e => e.Value, parameters )
		{
			IsEnabled = true;
		}

		public override IEnumerable<object> HqlParameters
		{
			get
			{
				var parameters = new List<object>();
				foreach ( var parameter in DatabaseParameters.ToList() )
				{
					// Alias "x" is used only to count placeholders, and that count does not depend
					// on the alias.
					var hql = GetHqlStringFragment( "x", parameter );
					for ( var i = 0; i < hql.Count( c => c == '?' ); i++ )
					{ parameters.Add( Value ); }
				}

				return parameters;
			}
		}

		/// <summary>
		/// A null or empty Value turns this false, so DataRepoSearcher drops the field from both
		/// the where clause and the parameter list.
		/// </summary>
		public override bool ApplyHqlWhere => IsAnyReleventOutput && base.ApplyHqlWhere;

		private bool IsAnyReleventOutput => !String.IsNullOrEmpty( Value );

		public override string GetHqlString( string alias )
		{
			// Fallback clause that matches every row when there is no value to search for.
			if ( !IsAnyReleventOutput ) return "(1 = 1)";
			return $"({DatabaseParameters.Select( p => GetHqlStringFragment( alias, p ) ).StringJoin( " or " )})";
		}
	}
}
