using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Linq;

namespace MelveTec.Search
{
	/// <summary>
	/// Search field that performs an equals check.
	/// <para>Example: a search field where e.Value = value</para>
	/// </summary>
	public class SearchFieldEquals<TParam, T> : SearchFieldSingleValue<TParam, TParam, T>
	{
		public SearchFieldEquals( string name, string toolTip, params Expression<Func<T, TParam>>[] parameters ) : this( name, toolTip, null, null, parameters ) { }

		public SearchFieldEquals( string name, string toolTip, Func<TParam, XElement> serializeValue, Func<XElement, TParam> deserializeValue, params Expression<Func<T, TParam>>[] parameters ) : base( name, toolTip, serializeValue, deserializeValue, parameters )
		{
			IsEnabled = true;
			Filter = i =>
			{
				// Only a reference type can fail this, since its null Value equals default; a
				// value type Value always passes here.
				if ( InMemoryParameters.Any() && ( Value is ValueType || !Equals( Value, default(TParam) ) ) )
				{
					// Means: The input is a value type, or the Value (input) is not null.
					return InMemoryParameters.Any( p => Equals( p.Compile().Invoke( i ), Value ) );
				}

				return true;
			};
		}

		public override string GetHqlString( string alias )
		{
			// With no members or a null reference Value no SQL condition is added, so matching
			// falls to the in-memory Filter.
			if ( !DatabaseParameters.Any() || !( Value is ValueType ) && Equals( Value, default(TParam) ) )
			{
				return "(1 = 1)";
			}

			var dbParameters = new List<string>();
			foreach ( var parameter in DatabaseParameters )
			{
				// One "= ?" per member, joined with " or ", so a match on any member is enough.
				dbParameters.Add( string.Format( "{0}.{1} = ?", alias, GetParameterString( parameter.Body ) ) );
			}

			return "(" + String.Join( " or ", dbParameters.ToArray() ) + ")";
		}
	}
}
