/*
 * Runs a search over entities of type T by building an HQL query, executing it through
 * DataRepository and then filtering the returned rows in memory. Search fields come from two
 * places: named fields created once and cached by the factory methods, and unnamed fields added
 * with AddSearchField. HqlQuery joins the where clauses of the enabled fields that apply HQL with
 * "and". UpdateResults gathers those fields' parameters by walking SearchFields in the same order,
 * so each "?" lines up with its value. Save and Load persist only fields exposed as public
 * ISearchField properties, matched by property name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Xml.Linq;
using Pleasant.Extensions;
using SelviTia.Support;
using SelviTia.Support.Wpf;

namespace MelveTec.Search
{
	/// <summary>
	/// Supports search. Handles: 
	/// <para>SearchFields: Contains various search fields</para>
	/// <para>HqlQuery: A string containing a HQL query</para>
	/// <para>HqlParameters: An array of each parameter for the HQL query</para>
	/// <para>UpdateResults: Uses the DataRepository to execute the search query, and applies the results to Results</para>
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class DataRepoSearcher<T> : IDataRepoSearcher<T>, IDataRepoSearcher
	{
		/// <summary>
		/// Keyed by the member name read from the factory's property expression, so each name holds
		/// one field, created on first request.
		/// </summary>
		private readonly Dictionary<string, ISearchField<T>> _SearchFieldProperties = new Dictionary<string, ISearchField<T>>();
		/// <summary>
		/// Fields added here take part in queries and filtering, but Save and Load reach them only
		/// if they are also exposed as a property.
		/// </summary>
		private readonly IList<ISearchField<T>> _SearchFields;
		/// <summary>
		/// When true, each UpdateResults call refreshes the repository before querying; only the
		/// parameterless constructor sets it.
		/// </summary>
		private readonly bool _ShouldRefresh;

		public DataRepoSearcher()
			: this( new DataRepository() )
		{
			// Runs after the chained constructor has set this to false, so the repository created
			// here is always refreshed.
			_ShouldRefresh = true;
		}

		public DataRepoSearcher( DataRepository dataRepository )
		{
			DataRepository = dataRepository;
			_SearchFields = new List<ISearchField<T>>();
			Results = new ObservableList<T>();
			_ShouldRefresh = false;
		}

		public DataRepository DataRepository { get; protected set; }

		/// <summary>
		/// Gets a collection of search fields.
		/// </summary>
		public IEnumerable<ISearchField<T>> SearchFields => _SearchFieldProperties.Values.Concat( _SearchFields );

		/// <summary>
		/// Reflects over the runtime type, so properties declared on a subclass are included.
		/// </summary>
		public IEnumerable<PropertyInfo> SearchFieldPropertyInfos => GetType().GetProperties().Where( pi => typeof( ISearchField ).IsAssignableFrom( pi.PropertyType ) );

		public XElement Save()
		{
			// Each property becomes a SearchFieldProperty element named after it and wrapping the
			// field's own Save output, so every such property must return a non-null field.
			var element = new XElement( "DataRepoSearcher",
				new XElement( "SearchFields",
					SearchFieldPropertyInfos.Select( pi => new XElement( "SearchFieldProperty", new XAttribute( "Name", pi.Name ), ( (ISearchField) pi.GetValue( this, null ) ).Save() ) )
				) );
			return element;
		}

		public void Load( XElement element )
		{
			// Each child's Name must match exactly one property, or Single throws; the existing
			// field is loaded in place, not replaced.
			foreach ( var propertyElement in element.Element( "SearchFields" ).Elements() )
			{
				var propertyInfo = SearchFieldPropertyInfos.Single( pi => pi.Name == propertyElement.Attribute( "Name" ).Value );

				// Type.GetType returns null for a name it cannot resolve, which also fails this
				// comparison and throws.
				if ( Type.GetType( propertyElement.Element( "SearchField" ).Attribute( "Type" ).Value ) != propertyInfo.PropertyType )
				{
					throw new Exception( "Mismatch between property type and XML SearchField type." );
				}

				( (ISearchField) propertyInfo.GetValue( this, null ) ).Load( propertyElement.Element( "SearchField" ) );
			}
		}

		public void AddSearchField( ISearchField<T> searchField )
		{
			_SearchFields.Add( searchField );
		}

		public string HqlQuery
		{
			get
			{
				// For an interface, the registered type's Name goes into the from clause instead
				// of the interface's.
				var type = typeof( T );
				if ( type.IsInterface )
				{
					type = EntityFactory.GetRegisteredType<T>();
				}

				var query = "from " + type.Name;

				// The sequence is lazy and is enumerated again by Any, Count, Take and Last. With
				// type Customer and two fields: "from Customer as x where (a) and (b)".
				var searchFields = SearchFields.Where( sf => sf.IsEnabled && sf.ApplyHqlWhere );
				if ( searchFields.Any() )
				{
					query += " as x where ";

					// Taking all but the last and appending the last on its own avoids a trailing
					// "and".
					foreach ( var sf in searchFields.Take( searchFields.Count() - 1 ) )
					{
						query += sf.GetHqlString( "x" ) + " and ";
					}

					query += searchFields.Last().GetHqlString( "x" );
				}

				return query;
			}
		}

		/// <summary>
		/// Uses the same filters and order as HqlQuery, so this array matches its placeholders.
		/// </summary>
		public object[] HqlParameters => SearchFields.Where( sf => sf.IsEnabled ).Where( sf => sf.ApplyHqlWhere ).SelectMany( sf => sf.HqlParameters ).ToArray();

		public virtual void UpdateResults()
		{
			if ( _ShouldRefresh )
			{
				DataRepository.Refresh();
			}

			var enabledSearchFields = SearchFields.Where( sf => sf.IsEnabled );
			// The parameter array is built the same way as HqlParameters, in SearchFields order.
			var results = DataRepository.Hql( HqlMode.NullParameterSqlEquality, HqlQuery, enabledSearchFields.Where( sf => sf.ApplyHqlWhere ).SelectMany( sf => sf.HqlParameters ).ToArray() ).List<T>();

			Results.Clear();
			// A row is kept only if every enabled field either has ApplyFilter off or its Filter
			// accepts the row.
			Results.AddRange( results.Where( i => enabledSearchFields.All( sf => !sf.ApplyFilter || sf.Filter.Invoke( i ) ) ) );
		}

		/// <summary>
		/// Same as UpdateResults, but SetMaxResults caps the rows fetched before in-memory
		/// filtering: with a cap of 50 and 10 rows rejected by a Filter, Results holds 40.
		/// </summary>
		public virtual void UpdateResults( int numSearchResults )
		{
			if ( _ShouldRefresh )
			{
				DataRepository.Refresh();
			}

			var enabledSearchFields = SearchFields.Where( sf => sf.IsEnabled );
			var results = DataRepository.Hql( HqlMode.NullParameterSqlEquality, HqlQuery, enabledSearchFields.Where( sf => sf.ApplyHqlWhere ).SelectMany( sf => sf.HqlParameters ).ToArray() ).SetMaxResults( numSearchResults ).List<T>();

			Results.Clear();
			Results.AddRange( results.Where( i => enabledSearchFields.All( sf => !sf.ApplyFilter || sf.Filter.Invoke( i ) ) ) );
		}

		public void ClearResults()
		{
			Results.Clear();
		}

		public IObservableList<T> Results { get; protected set; }

		#region Search field factory methods

		/// <summary>
		/// Each factory returns the field cached under the given property's name and uses its
		/// arguments only on the first call; later calls return the existing field unchanged.
		/// </summary>
		public SearchFieldContainsKeywords<T> SearchFieldContainsKeywords( Expression<Func<SearchFieldContainsKeywords<T>>> property, string fieldName, string toolTip, params Expression<Func<T, string>>[] parameters )
		{
			return CacheSearchField( property, () => new SearchFieldContainsKeywords<T>( fieldName, toolTip, parameters ) );
		}

		public SearchFieldContainsString<T> SearchFieldContainsString( Expression<Func<SearchFieldContainsString<T>>> property, string fieldName, string toolTip, params Expression<Func<T, string>>[] parameters )
		{
			return CacheSearchField( property, () => new SearchFieldContainsString<T>( fieldName, toolTip, parameters ) );
		}

		public SearchFieldStartsWith<T> SearchFieldStartsWith( Expression<Func<SearchFieldStartsWith<T>>> property, string fieldName, string toolTip, params Expression<Func<T, string>>[] parameters )
		{
			return CacheSearchField( property, () => new SearchFieldStartsWith<T>( fieldName, toolTip, parameters ) );
		}

		public SearchFieldEndsWith<T> SearchFieldEndsWith( Expression<Func<SearchFieldEndsWith<T>>> property, string fieldName, string toolTip, params Expression<Func<T, string>>[] parameters )
		{
			return CacheSearchField( property, () => new SearchFieldEndsWith<T>( fieldName, toolTip, parameters ) );
		}

		public SearchFieldStringEquals<T> SearchFieldStringEquals( Expression<Func<SearchFieldStringEquals<T>>> property, string fieldName, string toolTip, params Expression<Func<T, string>>[] parameters )
		{
			return CacheSearchField( property, () => new SearchFieldStringEquals<T>( fieldName, toolTip, parameters ) );
		}

		public SearchFieldSimple<TParam, T> SearchFieldSimple<TParam>( Expression<Func<SearchFieldSimple<TParam, T>>> property, string fieldName, string toolTip, string hqlFragment, params Expression<Func<T, TParam>>[] parameters )
		{
			return CacheSearchField( property, () => new SearchFieldSimple<TParam, T>( fieldName, toolTip, hqlFragment, parameters ) );
		}

		public SearchFieldRangeDateTimeOffset<T> SearchFieldRangeDateTimeOffset( Expression<Func<SearchFieldRangeDateTimeOffset<T>>> property, string fieldName, string toolTip, DateTimeOffset initialStart, DateTimeOffset initialEnd, params Expression<Func<T, DateTimeOffset?>>[] parameters )
		{
			return CacheSearchField( property, () => new SearchFieldRangeDateTimeOffset<T>( fieldName, toolTip, initialStart, initialEnd, parameters ) );
		}

		public SearchFieldBoolTrue<T> SearchFieldBoolTrue( Expression<Func<SearchFieldBoolTrue<T>>> property, string fieldName, string toolTip, params Expression<Func<T, bool?>>[] parameters )
		{
			return CacheSearchField( property, () => new SearchFieldBoolTrue<T>( fieldName, toolTip, parameters ) );
		}

		public SearchFieldBoolFalse<T> SearchFieldBoolFalse( Expression<Func<SearchFieldBoolFalse<T>>> property, string fieldName, string toolTip, params Expression<Func<T, bool?>>[] parameters )
		{
			return CacheSearchField( property, () => new SearchFieldBoolFalse<T>( fieldName, toolTip, parameters ) );
		}

		public SearchFieldEquals<TParam, T> SearchFieldEquals<TParam>( Expression<Func<SearchFieldEquals<TParam, T>>> property, string fieldName, string toolTip, params Expression<Func<T, TParam>>[] parameters )
		{
			return CacheSearchField( property, () => new SearchFieldEquals<TParam, T>( fieldName, toolTip, parameters ) );
		}

		public SearchFieldRange<TParam, TValue, T> SearchFieldRange<TParam, TValue>( Expression<Func<SearchFieldRange<TParam, TValue, T>>> property, string fieldName, string toolTip, TValue initialStart, TValue initialEnd, params Expression<Func<T, TParam>>[] parameters )
		{
			return CacheSearchField( property, () => new SearchFieldRange<TParam, TValue, T>( fieldName, toolTip, initialStart, initialEnd, parameters ) );
		}

		/// <summary>
		/// Lets a caller cache any ISearchField type through a custom creation function.
		/// </summary>
		public TSearchField SearchField<TSearchField>( Expression<Func<TSearchField>> property, Func<TSearchField> searchField ) where TSearchField : ISearchField<T>
		{
			return CacheSearchField( property, searchField );
		}

		private TSearchField CacheSearchField<TSearchField>( Expression<Func<TSearchField>> property, Func<TSearchField> searchField ) where TSearchField : ISearchField<T>
		{
			// The expression body must be a member access such as () => NameSearch, giving the key
			// "NameSearch"; any other shape fails this cast.
			var name = ( (MemberExpression) property.Body ).Member.Name;
			if ( _SearchFieldProperties.ContainsKey( name ) == false )
			{
				_SearchFieldProperties[name] = searchField();
			}

			// This cast throws if the same name was cached earlier with a different field type.
			return (TSearchField) _SearchFieldProperties[name];
		}

		#endregion
	}
}
