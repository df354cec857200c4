/*
 * Chooses a data template for a search field item and throws for any item that is not an
 * ISearchField. Every valid item gets the template keyed by the SearchFieldTextBox type.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MelveTec.Search;

namespace Pleasant.Wpf.Database.Search
{
	public class SearchFieldTemplateSelector : DataTemplateSelector
	{
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			var searchField = item as ISearchField;
			if (searchField == null)
				throw new ArgumentException("item must be of type ISearchField");

			var element = container as FrameworkElement;

			return TryFindDataTemplate(element, typeof(SearchFieldTextBox));
		}

		private static DataTemplate TryFindDataTemplate(FrameworkElement element, object dataTemplateKey)
		{
			var dataTemplate = element.TryFindResource(dataTemplateKey);

			if (dataTemplate == null)
			{
				// Falls back to a component resource key scoped to SearchBox.
				dataTemplateKey = new ComponentResourceKey(typeof(SearchBox), dataTemplateKey);
				dataTemplate = element.TryFindResource(dataTemplateKey);
			}

			// Returns null if neither key finds a DataTemplate.
			return dataTemplate as DataTemplate;
		}
	}
}
