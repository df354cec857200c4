using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Pleasant.Core;

namespace Pleasant.Wpf.Components
{
    /// <summary>
    /// Shows an enum value under its EnumName, or its own name.
    /// </summary>
    public class EnumTextBlock : TextBlock
    {
        /// <summary>
        /// Looks the value up among the items of its own runtime type. If no item matches, its
        /// ToString is shown; null shows nothing.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(object), typeof(EnumTextBlock),
                new PropertyMetadata(null, (d, e) => ((TextBlock)d).Text = e.NewValue == null ? null
                    : EnumNameAttribute.GetItems(e.NewValue.GetType()).Where(i => i.Object.Equals(e.NewValue)).Select(i => i.Name).DefaultIfEmpty(e.NewValue.ToString()).First()));

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
    }
}
