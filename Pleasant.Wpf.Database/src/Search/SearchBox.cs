using System.Windows.Controls;

namespace Pleasant.Wpf.Database.Search
{
	/// <summary>
	/// A list of search field boxes; the component resource keys of the field templates are made
	/// under this type.
	/// </summary>
	public class SearchBox : ItemsControl
	{
	}
}
