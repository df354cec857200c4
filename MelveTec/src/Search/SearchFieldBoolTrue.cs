using System;
using System.Linq.Expressions;

namespace MelveTec.Search
{
	/// <summary>
	/// Search field that performs a bool true check.
	/// <para>Example: a search field where e.Deleted = true</para>
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class SearchFieldBoolTrue<T> : SearchFieldBool<T>
	{
		/// <summary>
		/// Matches records where any of the given members is true.
		/// </summary>
		public SearchFieldBoolTrue( string name, string toolTip, params Expression<Func<T, bool?>>[] parameters ) : base( name, toolTip, true, parameters ) {}
	}
}
