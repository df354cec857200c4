namespace Pleasant.Wpf.Database.Search
{
	/// <summary>
	/// The box of a search field entered as text; SearchFieldTemplateSelector finds the field's
	/// data template under this type.
	/// </summary>
	public class SearchFieldTextBox : SearchFieldBox
	{
	}
}
