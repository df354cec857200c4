using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;
using MelveTec;

namespace Pleasant.Wpf.Database
{
    /// <summary>
    /// Converts a <see cref="RecordState" /> with its lowest flag set to <see cref="Visibility.Collapsed" />.
    /// </summary>
    [ValueConversion(typeof(bool), typeof(Visibility))]
    public class RecordStateToCollapsedVisibleConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Converts a record state with its lowest flag set to Visibility.Collapsed, any other to Visibility.Visible.
        /// </summary>
        /// <param name="value">A <see cref="RecordState" /> value.</param>
        /// <param name="targetType">The <see cref="T:System.Windows.Visibility"/> type.</param>
        /// <param name="parameter">Ignored.</param>
        /// <param name="culture">Ignored.</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture ) {
            // Only bit 0 of the underlying integer is tested, so any state whose value is odd
            // collapses, whatever its other flags. A null or non-RecordState value throws on the
            // unboxing cast.
            return ( ((int)( (RecordState)value ) & 1) == 1 ) ? (object)Visibility.Collapsed : (object)Visibility.Visible;
        }

        /// <summary>
        /// Always throws System.NotImplementedException.
        /// </summary>
        /// <param name="value">Ignored.</param>
        /// <param name="targetType">Ignored.</param>
        /// <param name="parameter">Ignored.</param>
        /// <param name="culture">Ignored.</param>
        /// <returns>Never.</returns>
        public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
        {
            // The binding is one-way only, so a two-way binding that tries to write back fails
            // here.
            throw new NotImplementedException( "BoolToCollapsedVisibleConverter.ConvertBack" );
        }

        #endregion
    }
}
