using System;
using System.Globalization;
using System.Windows.Data;
using NationalInstruments.Controls.Primitives;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// An IValueConverter to convert from RangeDivisionsMode.Auto to boolean.
    /// </summary>
    public class RangeDivisionsAutoModeToBoolean : IValueConverter
    {
        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// True/False based on if value is RangeDivisionMode.Auto
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The "as" cast gives null for anything that is not a RangeDivisionsMode, so null and
            // other types convert to false.
            return value as RangeDivisionsMode == RangeDivisionsMode.Auto;
        }

        /// <summary>
        /// Converting back is not supported.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>Never returns.</returns>
        /// <exception cref="System.NotSupportedException">Always thrown.</exception>
        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            // This converter supports one-way binding only; a two-way binding fails on write-back.
            throw new NotSupportedException();
        }
    }
}
