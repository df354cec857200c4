namespace Pleasant.Web.Mvc.Dojo
{
	/// <summary>
	/// Indicates the Type of the source field
	/// </summary>
	public enum LabelType
	{
		/// <summary>
		/// The LabelField is displayed as character data
		/// </summary>
		Text,

		/// <summary>
		/// The LabelField is displayed without encoding (it can contain valid HTML, possibly escaped)
		/// </summary>
		Html
	}


	/// <summary>
	/// This interface defines a general view model used to pair
	/// a ViewComponent with a DataStore
	/// </summary>
	public interface IDojoDataList
    {
		/// <summary>
		/// The Primary Key for the Data Store
		/// </summary>
		string IdentifierFieldName { get; }

		/// <summary>
		/// The main label used to identify each item
		/// </summary>
		/// 
		/// <remarks>
		/// This could be used to display on the screen, or
		/// identify the item being edited
		/// </remarks>
		string LabelFieldName { get; }

		/// <summary>
		/// Serializes this data store into a JSON string
		/// </summary>
		/// <returns>The new JSON string</returns>
		string ToJson();
    }


	/// <summary>
	/// The IDojoDataSelectList interface provides additional
	/// properties for handling search and selection
	/// </summary>
	public interface IDojoDataSelectList : IDojoDataList
	{
		/// <summary>
		/// The source of the Filter string
		/// </summary>
		/// <remarks>
		/// This name tells the dijit.form.Select client which property
		/// to use as the search string for items in the data store when
		/// the client calls fetch with a FilterQuery.
		/// </remarks>
		string SearchFieldName { get; }

		/// <summary>
		/// The Type of the LabelField
		/// </summary>
		LabelType LabelFieldType { get; }

		/// <summary>
		/// The additional help message for the field
		/// </summary>
		string HelpFieldName { get; }

		/// <summary>
		/// An overriden help anchor for the field
		/// </summary>
		string HelpAnchorFieldName { get; }
	}
}
