/*
 * Turns two bound values into a Visibility. The first value is a nullable registration result and
 * decides the outcome when it is set; the second is a bool that decides only when the first is
 * null. Input of any other shape collapses the element.
 */
using System;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Globalization;

namespace BerryExtract
{
    public class DeluxeEditionToVisibilityMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Length != 2 || !(values[1] is bool))
                return Visibility.Collapsed;

            bool? deluxeRegResult = (bool?)values[0];
            bool isDeluxeing = (bool)values[1];

            // A definite result wins over the flag: (null, true) gives Visible, while (false,
            // true) gives Collapsed.
            if(deluxeRegResult != null)
                return deluxeRegResult.Value ? Visibility.Visible : Visibility.Collapsed;

            return isDeluxeing ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
