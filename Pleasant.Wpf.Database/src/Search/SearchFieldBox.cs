/*
 * A user control that only exposes one bindable SearchField property, holding the search field it
 * displays, and adds no behavior of its own.
 */
using System.Windows;
using System.Windows.Controls;
using MelveTec.Search;

namespace Pleasant.Wpf.Database.Search
{
	public class SearchFieldBox : UserControl
	{
		public static readonly DependencyProperty SearchFieldProperty =
			DependencyProperty.Register("SearchField", typeof(ISearchField), typeof(SearchFieldBox));

		public ISearchField SearchField
		{
			get { return (ISearchField)GetValue(SearchFieldProperty); }
			set { SetValue(SearchFieldProperty, value); }
		}
	}
}
