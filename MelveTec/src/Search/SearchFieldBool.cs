/*
 * Boolean search field whose value defaults to true. The value is saved as a "bool" element and
 * read back with Boolean.Parse. Its HQL puts one "alias.prop = ?" test per database property
 * inside one pair of parentheses, joined with "or".
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Linq;

namespace MelveTec.Search
{
	/// <summary>
	/// Search field that performs a bool check.
	/// <para>Example: a search field where e.Deleted = value</para>
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class SearchFieldBool<T> : SearchFieldSingleValue<bool?, bool, T>
	{
		public SearchFieldBool( string name, string toolTip, bool initialValue, params Expression<Func<T, bool?>>[] parameters ) : base( name, toolTip, v => new XElement( "bool", v ), e => Boolean.Parse( e.Value ), parameters )
		{
			Value = initialValue;
		}

		public SearchFieldBool( string name, string toolTip, params Expression<Func<T, bool?>>[] parameters ) : this( name, toolTip, true, parameters ) {}

		public override string GetHqlString( string alias )
		{
			var hql = "(";
			var databaseParameters = DatabaseParameters.ToList();
			for ( var i = 0; i < databaseParameters.Count; i++ )
			{
				// With properties Deleted and Archived and alias x, the result is "(x.Deleted = ?
				// or x.Archived = ?)".
				hql += string.Format( "{0}.{1} = ?", alias, GetParameterString( databaseParameters[i].Body ) );
				if ( i != databaseParameters.Count - 1 )
				{
					hql += " or ";
				}
			}

			hql += ")";
			return hql;
		}
	}
}
