using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Pleasant.Wpf.Components
{
    /// <summary>
    /// Shows a date and time in the general ("G") format of the current culture; nothing for null.
    /// </summary>
    public class DateTimeOffsetText : TextBlock
    {
        public static readonly DependencyProperty DateTimeOffsetValueProperty =
            DependencyProperty.Register("DateTimeOffsetValue", typeof(DateTimeOffset?), typeof(DateTimeOffsetText),
                new PropertyMetadata(null, (d, e) => ((TextBlock)d).Text = ((DateTimeOffset?)e.NewValue)?.ToString("G", CultureInfo.CurrentCulture)));

        public DateTimeOffset? DateTimeOffsetValue
        {
            get { return (DateTimeOffset?)GetValue(DateTimeOffsetValueProperty); }
            set { SetValue(DateTimeOffsetValueProperty, value); }
        }
    }
}
