namespace NationalInstruments.Controls.Design
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// Converts float into double and back.
    /// </summary>
    public class DoubleToFloatConverter : IValueConverter
    {
        /// <summary>
        /// The singleton instance.
        /// </summary>
        public static readonly DoubleToFloatConverter Instance = new();

        /// <summary>
        /// Takes the double and converts it into a float.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="targetType">The target type.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The converted value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed double, or unboxing throws. Precision is lost: 0.1 becomes
            // about 0.100000001490116. Doubles beyond float range become infinity.
            return (float)((double)value);
        }

        /// <summary>
        /// Takes the float and converts it into a double.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="targetType">The target type.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The converted value.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed float. Widening is exact, but a double that went through
            // Convert does not regain its lost digits.
            return (double)((float)value);
        }
    }
}
