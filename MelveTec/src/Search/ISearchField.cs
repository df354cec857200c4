using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Linq;

namespace MelveTec.Search
{
	/// <summary>
	/// Provides a non-generic base that descendants inherit from.
	/// This interface is called by the non-generic <see cref="IDataRepoSearcher"/> to loop over all search fields.
	/// </summary>
	public interface ISearchField
	{
		string Name { get; }

		string ToolTip { get; }

		/// <summary>
		/// Returns this field's HQL condition, with property paths written against the given query
		/// alias.
		/// </summary>
		string GetHqlString( string alias );

		/// <summary>
		/// Returns the values used by the query engine to substitute '?' and named parameters into the query string.
		/// </summary>
		IEnumerable<object> HqlParameters { get; }

		/// <summary>
		/// Disabled fields are left out of the query a searcher builds.
		/// </summary>
		bool IsEnabled { get; set; }

		/// <summary>
		/// When false, GetHqlString adds no condition, and Filter may still apply.
		/// </summary>
		bool ApplyHqlWhere { get; }

		/// <summary>
		/// Save and Load round-trip the field's settings as XML, so Load must accept what Save
		/// produces.
		/// </summary>
		XElement Save();

		void Load( XElement element );
	}

	/// <summary>
	/// Provides a specific interface that the generic based <see cref="IDataRepoSearcher{T}"/> delegates and instantiates objects with.
	/// </summary>
	public interface ISearchField<TResult> : ISearchField
	{
		/// <summary>
		/// In-memory predicate run after the database query, used only when ApplyFilter is true.
		/// </summary>
		Func<TResult, bool> Filter { get; }
		bool ApplyFilter { get; }
	}

	/// <summary>
	/// Provides the specific interface that the generic based <see cref="IDataRepoSearcher{T}"/> delegates and instantiates objects with.
	/// </summary>
	/// <typeparam name="TParam">the input (parameter) type of the expression</typeparam>
	/// <typeparam name="TResult">the output (result) type of the expression</typeparam>
	public interface ISearchField<TParam, TResult> : ISearchField<TResult>
	{
		IEnumerable<Expression<Func<TResult, TParam>>> Parameters { get; }
		/// <summary>
		/// DatabaseParameters and InMemoryParameters split Parameters between the HQL query and the
		/// in-memory filter.
		/// </summary>
		IEnumerable<Expression<Func<TResult, TParam>>> DatabaseParameters { get; }
		IEnumerable<Expression<Func<TResult, TParam>>> InMemoryParameters { get; }
	}
}
