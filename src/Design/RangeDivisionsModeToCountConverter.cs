using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;
using NationalInstruments.Controls.Primitives;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// IValueConverter for converting from <see cref="RangeDivisionsMode"/> to a count.
    /// </summary>
    public class RangeDivisionsModeToCountConverter : IValueConverter
    {
        ///<summary>
        /// Converts from <see cref="RangeDivisionsMode"/> to a count.
        ///</summary>
        ///<param name="value">Value to convert - expected Divisions.Mode</param>
        ///<param name="targetType">target type expected to be int or derived</param>
        ///<param name="parameter">Conversion parameter for this operation</param>
        ///<param name="culture">Culture info for current thread</param>
        ///<returns>An int value which matches the number 'x' in CountMode:x</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var rangeDivisionMode = (value as RangeDivisionsMode).ToString();
            int count;

            // The text after the first colon has its first character dropped before parsing. For
            // example, "Count: 7" gives 7.
            if (rangeDivisionMode.Contains("Count") && int.TryParse(rangeDivisionMode.Split(':')[1].Remove(0, 1), out count))
            {
                return count;
            }
            // Any mode that is not a count mode, or whose count does not parse, shows as 5.
            return 5;
        }

        ///<summary>
        /// Converts a count back to a count-based <see cref="RangeDivisionsMode"/>.
        ///</summary>
        ///<param name="value">value to be converted back</param>
        ///<param name="targetType">type expected back</param>
        ///<param name="parameter">parameter for conversion</param>
        ///<param name="culture">culture info for thread</param>
        ///<returns>a new start division count number</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed int, or the cast throws.
            return RangeDivisionsMode.CreateCountMode((int)value);
        }
    }
}
