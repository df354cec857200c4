using System.Collections.Generic;
using System.Xml.Linq;

namespace MelveTec.Search
{
	/// <summary>
	/// Provides a non-generic base for searchers that build an HQL query from their search fields.
	/// </summary>
	public interface IDataRepoSearcher
	{
		void UpdateResults();

		/// <summary>
		/// Runs the query but keeps at most numResults rows.
		/// </summary>
		void UpdateResults( int numResults );

		string HqlQuery { get; }

		/// <summary>
		/// Values in the order of the '?' placeholders in HqlQuery.
		/// </summary>
		object[] HqlParameters { get; }
	}

	/// <summary>
	/// Provides the generic searcher interface exposing the search fields for <typeparamref name="T"/>.
	/// </summary>
	public interface IDataRepoSearcher<T> : IDataRepoSearcher
	{
		IEnumerable<ISearchField<T>> SearchFields { get; }

		/// <summary>
		/// Persists the searcher's search field settings so Load can restore them later.
		/// </summary>
		XElement Save();

		void Load( XElement element );
	}
}
