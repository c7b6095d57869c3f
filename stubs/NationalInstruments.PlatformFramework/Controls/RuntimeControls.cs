// Stand-in for the host: the runtime controls and helpers that the plug-in's models name when
// they generate XAML (by type, for the element name and XML namespace). Plain classes, no WPF
// behaviour; only the members the models use.
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace NationalInstruments.Controls
{
    // Numeric text boxes, one per data type; the Radix ones show a radix selector.
    public class NumericTextBoxInt8 { }
    public class NumericTextBoxInt16 { }
    public class NumericTextBoxInt32 { }
    public class NumericTextBoxInt64 { }
    public class NumericTextBoxUInt8 { }
    public class NumericTextBoxUInt16 { }
    public class NumericTextBoxUInt32 { }
    public class NumericTextBoxUInt64 { }
    public class NumericTextBoxSingle { }
    public class NumericTextBoxDouble { }
    public class NumericTextBoxNumber { }
    public class NumericTextBoxComplexSingle { }
    public class NumericTextBoxComplexDouble { }
    public class NumericTextBoxComplexNumber { }
    public class RadixNumericTextBoxInt8 { }
    public class RadixNumericTextBoxInt16 { }
    public class RadixNumericTextBoxInt32 { }
    public class RadixNumericTextBoxInt64 { }
    public class RadixNumericTextBoxUInt8 { }
    public class RadixNumericTextBoxUInt16 { }
    public class RadixNumericTextBoxUInt32 { }
    public class RadixNumericTextBoxUInt64 { }
    public class RadixNumericTextBoxNumber { }

    // Numeric pointer controls, one per data type.
    public class KnobInt8 { }
    public class KnobInt16 { }
    public class KnobInt32 { }
    public class KnobInt64 { }
    public class KnobUInt8 { }
    public class KnobUInt16 { }
    public class KnobUInt32 { }
    public class KnobUInt64 { }
    public class KnobSingle { }
    public class KnobDouble { }
    public class MeterInt8 { }
    public class MeterInt16 { }
    public class MeterInt32 { }
    public class MeterInt64 { }
    public class MeterUInt8 { }
    public class MeterUInt16 { }
    public class MeterUInt32 { }
    public class MeterUInt64 { }
    public class MeterSingle { }
    public class MeterDouble { }
    public class SliderInt8 { }
    public class SliderInt16 { }
    public class SliderInt32 { }
    public class SliderInt64 { }
    public class SliderUInt8 { }
    public class SliderUInt16 { }
    public class SliderUInt32 { }
    public class SliderUInt64 { }
    public class SliderSingle { }
    public class SliderDouble { }
    public class TankInt8 { }
    public class TankInt16 { }
    public class TankInt32 { }
    public class TankInt64 { }
    public class TankUInt8 { }
    public class TankUInt16 { }
    public class TankUInt32 { }
    public class TankUInt64 { }
    public class TankSingle { }
    public class TankDouble { }

    // Vehicle gauges and other single-type controls.
    // Tachometer, Speedometer and Compass are WPF controls: VehicleControls.cs.
    public class Odometer { }
    public class AttitudeIndicator
    {
        public NumericPointerInteractionModes InteractionMode { get; set; }
    }

    public class TimeStampTextBoxPrecisionDateTime { }

    // Scales, divisions and annotations.
    public class NumericScale { }
    public class RangeDivisions { }
    public class RangeLabeledDivisions { }
    public class AngularRangeLabeledDivisions { }
    public class RangeAnnotation { }

    /// <summary>How a pointer's value snaps to the scale.</summary>
    public enum NumericCoercionMode
    {
        None
    }

    /// <summary>Holds the formatter a numeric control was given.</summary>
    public class LVAssignedValueFormatterWrapper
    {
        public ValueFormatter ValueFormatter { get; set; }
    }

    /// <summary>Holds the time formatter a time stamp control was given.</summary>
    public class LVAssignedTimeValueFormatterWrapper
    {
        public Primitives.TimeValueFormatter ValueFormatter { get; set; }
    }

    /// <summary>Attached-property owner named in XAML as TimeStampContextMenuManager.AttachContextMenu.</summary>
    public static class TimeStampContextMenuManager
    {
        public const string AttachContextMenuPropertyName = "TimeStampContextMenuManager.AttachContextMenu";
    }

    /// <summary>Attached-property owner named in XAML as ValueControlsAttachedProperties.UpdateValueOnValueChanging.</summary>
    public static class ValueControlsAttachedProperties
    {
    }

    /// <summary>Attached-property owner named in XAML as NumericUnitDescription.Annotation.</summary>
    public static class NumericUnitDescription
    {
    }

    /// <summary>Keeps an element's right edge fixed when it resizes.</summary>
    public static class RightFixedBehavior
    {
        public static readonly DependencyProperty EnableRightFixedBehaviorProperty =
            DependencyProperty.RegisterAttached("EnableRightFixedBehavior", typeof(bool), typeof(RightFixedBehavior), new PropertyMetadata(false));
    }

    /// <summary>The dash pattern of each line style (in line widths; empty for solid).</summary>
    public static class LineStyleValueTranslator
    {
        public static DoubleCollection GetDoubleCollection(LineStyle lineStyle) => lineStyle switch
        {
            LineStyle.Dot => new DoubleCollection { 1, 2 },
            LineStyle.DashDot => new DoubleCollection { 4, 2, 1, 2 },
            LineStyle.MediumDash => new DoubleCollection { 4, 2 },
            LineStyle.LargeDash => new DoubleCollection { 8, 2 },
            _ => new DoubleCollection()
        };

        /// <summary>The line style whose dash pattern is <paramref name="dashArray"/>; Solid for none or an unknown one.</summary>
        public static LineStyle GetLineStyleFromStrokeDashArray(DoubleCollection dashArray)
        {
            if (dashArray == null || dashArray.Count == 0)
            {
                return default(LineStyle);
            }
            foreach (LineStyle style in Enum.GetValues(typeof(LineStyle)))
            {
                var pattern = GetDoubleCollection(style);
                if (pattern.Count == dashArray.Count && pattern.Zip(dashArray, (a, b) => a == b).All(same => same))
                {
                    return style;
                }
            }
            return default(LineStyle);
        }

        /// <summary>The dash pattern as XAML text ("4 2 1 2").</summary>
        public static string GetXamlStringValue(LineStyle lineStyle) =>
            string.Join(" ", GetDoubleCollection(lineStyle).Select(d => d.ToString(CultureInfo.InvariantCulture)));
    }

    /// <summary>True gives Visible, anything else Collapsed; back again.</summary>
    public sealed class BooleanToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is true ? Visibility.Visible : Visibility.Collapsed;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is Visibility visibility && visibility == Visibility.Visible;
    }
}

namespace NationalInstruments.Controls
{
    public class GaugeInt8 { }
    public class GaugeInt16 { }
    public class GaugeInt32 { }
    public class GaugeInt64 { }
    public class GaugeUInt8 { }
    public class GaugeUInt16 { }
    public class GaugeUInt32 { }
    public class GaugeUInt64 { }
    public class GaugeSingle { }
    public class GaugeDouble { }
    public class FuelGauge { }
    public class CustomDivision : NationalInstruments.Core.ScaleDivision
    {
        public CustomDivision()
        {
        }

        public CustomDivision(object value)
        {
            Value = value;
        }
    }
}
