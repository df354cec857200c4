using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Pleasant.Wpf.Components
{
    /// <summary>
    /// Shows an element for true and collapses it for false.
    /// </summary>
    [ValueConversion(typeof(bool), typeof(Visibility))]
    public class BoolToCollapsedVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and any value that is not a bool collapse the element.
            return (value is bool && (bool)value) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Hidden and Collapsed both convert back to false, as does any value that is not a
            // Visibility.
            return value is Visibility && (Visibility)value == Visibility.Visible;
        }
    }
}
