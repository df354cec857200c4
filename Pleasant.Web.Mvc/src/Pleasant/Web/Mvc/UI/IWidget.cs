using System.Collections.Generic;

namespace Pleasant.Web.Mvc.UI
{
	/// <summary>
	/// A widget is a scriptable component that names its widget module and serializes its
	/// properties into a dictionary that can be turned into JSON.
	/// </summary>
	internal interface IWidget : IScriptableComponent
	{
		/// <summary>
		/// The underlying Widget's module name
		/// </summary>
		string WidgetModule { get; }


		/// <summary>
		/// Serializes the properties of this Widget into JSON-compatible data (for hydration)
		/// </summary>
		/// <returns>The JSON-compatible data</returns>
		IDictionary<string, object> ToJson();

		/// <summary>
		/// The identifier of this Dijit
		/// </summary>
		string Id { get; }
	}
}
