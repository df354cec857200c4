/*
 * Builds one labelled field row as a three-column grid: label, a 10-pixel gap, then the field
 * element. The label column uses a SharedSizeGroup, so within a shared-size scope every field
 * row's label column takes the width of the widest label and the fields line up. The label is
 * placed as-is if it is a UIElement, or otherwise shown as its text followed by a colon.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Pleasant.Wpf.Components.QuickPanel
{
    /// <summary>
    /// Child content written in XAML sets Element.
    /// </summary>
    [ContentProperty("Element")]
    public class QuickPanelFieldRow : QuickPanelRow
    {
        /// <summary>
        /// Either a UIElement placed directly, or any object whose ToString text becomes the
        /// caption.
        /// </summary>
        public object Label { get; set; }
        public FrameworkElement Element { get; set; }

        public override FrameworkElement GenerateElement()
        {
            var grid = new Grid { Margin = new Thickness(10, 2, 10, 2) };
            grid.ColumnDefinitions.Add(new ColumnDefinition {Width = GridLength.Auto, SharedSizeGroup = "QuickPanelFieldRowFieldNameWidth"});
            grid.ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(10)});
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.RowDefinitions.Add(new RowDefinition {Height = GridLength.Auto});

            // No column is set on a UIElement label, so it lands in column 0.
            if (Label is UIElement)
            {
                grid.Children.Add((UIElement)Label);
            }
            else if (Label != null && !string.IsNullOrEmpty(Label.ToString()))
            {
                // A Label of "Name" shows as "Name:"; a null label, or one whose text is empty,
                // adds nothing.
                grid.Children.Add(new TextBlock
                                      {
                                          Text = Label + ":",
                                          VerticalAlignment = VerticalAlignment.Center,
                                      });
            }

            if (Element != null)
            {
                // Column 2 skips the 10-pixel spacer in column 1.
                Grid.SetColumn(Element, 2);
                grid.Children.Add(Element);
            }
            return grid;
        }
    }
}
