// Stands in for the host: the converter the property commands use between a model colour and
// the brush a colour picker shows.
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using NationalInstruments.Core;

namespace NationalInstruments.Controls.Shell
{
    /// <summary>SMColor to a SolidColorBrush of that colour; a SolidColorBrush back to its SMColor.</summary>
    public sealed class SMColorToSolidColorBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is SMColor color ? new SolidColorBrush(color.ToPlatformColor()) : null;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is SolidColorBrush brush ? SMColor.FromPlatformColor(brush.Color) : (object)null;
    }
}
