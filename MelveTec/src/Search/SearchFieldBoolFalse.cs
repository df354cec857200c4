using System;
using System.Linq.Expressions;

namespace MelveTec.Search
{
	/// <summary>
	/// Search field that performs a bool false check.
	/// <para>Example: a search field where e.Deleted = false</para>
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class SearchFieldBoolFalse<T> : SearchFieldBool<T>
	{
		/// <summary>
		/// Matches records where any of the given members is false.
		/// </summary>
		public SearchFieldBoolFalse( string name, string toolTip, params Expression<Func<T, bool?>>[] parameters ) : base( name, toolTip, false, parameters ) {}
	}
}
