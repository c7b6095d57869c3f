namespace NationalInstruments.Restricted.Controls.Design
{
    using System;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Media;
    using NationalInstruments.Core;

    /// <summary>
    /// This converter converts a <see cref="SolidColorBrush"/> to an <see cref="SMColor"/> and vice versa
    /// </summary>
    public class SolidColorBrushToColorConverter : IValueConverter
    {
        /// <inheritdoc cref="IValueConverter.Convert"/>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be an SMColor; a new brush is created on every call.
            return new SolidColorBrush((Color)(SMColor)value);
        }

        /// <inheritdoc cref="IValueConverter.ConvertBack"/>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null or any brush other than a SolidColorBrush converts back to the transparent
            // color instead of failing.
            return (SMColor)((value as SolidColorBrush)?.Color ?? Brushes.Transparent.Color);
        }
    }
}
