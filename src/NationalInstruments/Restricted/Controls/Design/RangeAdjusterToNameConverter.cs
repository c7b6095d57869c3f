/*
 * Binding converter that shows a RangeAdjuster by its Name and cannot convert back.
 */
using System;
using System.Windows.Data;
using NationalInstruments.Controls;
using System.Windows;
using System.Globalization;

namespace NationalInstruments.Restricted.Controls.Design
{
    public class RangeAdjusterToNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var obj = value as RangeAdjuster;
            if (obj != null)
            {
                return obj.Name;
            }

            // For any other value, including null, UnsetValue makes the binding fall back to its
            // FallbackValue.
            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: converting back always throws.
            throw new NotSupportedException();
        }
    }
}
