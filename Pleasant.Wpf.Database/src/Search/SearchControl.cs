/*
 * Hosts a selector as its content and passes the selected item to a caller-supplied Action when
 * the template's PART_ActionButton is clicked. The searcher and the button caption are dependency
 * properties so the template can bind to them. The click handler is attached only in
 * OnApplyTemplate, so clicks do nothing before the template is applied.
 */
using System;
using System.Windows;
using System.Windows.Controls; using MelveTec.Search;
using System.Windows.Controls.Primitives;

namespace Pleasant.Wpf.Database.Search
{
	public class SearchControl : ContentControl
	{
		public static readonly DependencyProperty DataRepoSearcherProperty =
			DependencyProperty.Register("DataRepoSearcher", typeof(IDataRepoSearcher), typeof(SearchControl));

		public static readonly DependencyProperty ActionButtonContentProperty =
			DependencyProperty.Register("ActionButtonContent", typeof(object), typeof(SearchControl),
				new PropertyMetadata("OK"));
		public static readonly DependencyProperty ActionProperty =
			DependencyProperty.Register("Action", typeof(Action<object>), typeof(SearchControl));

		static SearchControl()
		{
			// Points the default style key at this type, so the theme's style for SearchControl
			// supplies the template.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(SearchControl), new FrameworkPropertyMetadata(typeof(SearchControl)));
		}

		public IDataRepoSearcher DataRepoSearcher
		{
			get { return (IDataRepoSearcher)GetValue(DataRepoSearcherProperty); }
			set { SetValue(DataRepoSearcherProperty, value); }
		}

		public object ActionButtonContent
		{
			get { return GetValue(ActionButtonContentProperty); }
			set { SetValue(ActionButtonContentProperty, value); }
		}

		public Action<object> Action
		{
			get { return (Action<object>)GetValue(ActionProperty); }
			set { SetValue(ActionProperty, value); }
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			var actionButton = GetTemplateChild("PART_ActionButton") as Button;
			// A template without PART_ActionButton is tolerated; the control then never invokes
			// Action.
			if (actionButton != null)
				actionButton.Click += ActionButton_Click;
		}

		private void ActionButton_Click(object sender, RoutedEventArgs e)
		{
			// An unset Action makes the click a no-op; Content is expected to be a Selector, whose
			// SelectedItem is passed on.
			if (Action != null)
				Action(((Selector)Content).SelectedItem);
		}
	}
}
