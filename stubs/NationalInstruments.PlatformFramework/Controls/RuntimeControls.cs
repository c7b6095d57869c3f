// Stand-in for the host: the runtime controls and helpers that the plug-in's models name when
// they generate XAML (by type, for the element name and XML namespace). No WPF behaviour; only the
// members the models and view models use. The numeric text boxes and the time stamp text box are
// WPF controls, as the editor's view models make them as views; their models' XAML needs WPF here.
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace NationalInstruments.Controls.Primitives
{
    /// <summary>
    /// A text box showing a value of type <typeparamref name="TValue"/> between its minimum and
    /// maximum, with buttons that step it by <typeparamref name="TOffset"/>.
    /// </summary>
    public abstract class NumericTextBase<TValue, TOffset> : System.Windows.Controls.Control, INumericControl<TValue, TOffset>
    {
        private bool _isReadOnly;

        public TValue Value { get; set; }

        public TValue Minimum { get; set; }

        public TValue Maximum { get; set; }

        public TOffset Interval { get; set; }

        public HorizontalLocation ButtonsLocation { get; set; }

        public TextAlignment TextAlignment { get; set; }

        /// <summary>Whether the value can't be typed; a change calls <see cref="OnIsReadOnlyChanged"/>.</summary>
        public bool IsReadOnly
        {
            get => _isReadOnly;
            set
            {
                if (_isReadOnly != value)
                {
                    _isReadOnly = value;
                    OnIsReadOnlyChanged(!value, value);
                }
            }
        }

        /// <summary>The text box the value is typed in, a part of the control's template (none here: the stand-in has no template).</summary>
        protected System.Windows.Controls.TextBox ValueInput { get; }

        protected virtual void OnIsReadOnlyChanged(bool oldValue, bool newValue)
        {
        }
    }
}

namespace NationalInstruments.Controls
{
    /// <summary>A text box showing a number of type <typeparamref name="T"/>, formatted by its formatter.</summary>
    public abstract class NumericTextBox<T> : Primitives.NumericTextBase<T, T>
    {
        public NumericTextBoxInteractionModes InteractionMode { get; set; }

        public ValueFormatter ValueFormatter { get; set; }
    }

    /// <summary>A text box showing an integer of type <typeparamref name="T"/> in a radix, with a radix selector.</summary>
    public abstract class RadixNumericTextBox<T> : Primitives.NumericTextBase<T, T>
    {
        public static readonly DependencyProperty RadixBaseProperty =
            DependencyProperty.Register("RadixBase", typeof(RadixBase), typeof(RadixNumericTextBox<T>), new PropertyMetadata(default(RadixBase)));

        public RadixBase RadixBase
        {
            get => (RadixBase)GetValue(RadixBaseProperty);
            set => SetValue(RadixBaseProperty, value);
        }

        public NumericTextBoxInteractionModes InteractionMode { get; set; }

        /// <summary>Whether the radix selector is shown.</summary>
        public Visibility RadixVisibility { get; set; }

        public int MinimumFieldWidth { get; set; }
    }

    // Numeric text boxes, one per data type; the Radix ones show a radix selector.
    public class NumericTextBoxInt8 : NumericTextBox<sbyte> { }
    public class NumericTextBoxInt16 : NumericTextBox<short> { }
    public class NumericTextBoxInt32 : NumericTextBox<int> { }
    public class NumericTextBoxInt64 : NumericTextBox<long> { }
    public class NumericTextBoxUInt8 : NumericTextBox<byte> { }
    public class NumericTextBoxUInt16 : NumericTextBox<ushort> { }
    public class NumericTextBoxUInt32 : NumericTextBox<uint> { }
    public class NumericTextBoxUInt64 : NumericTextBox<ulong> { }
    public class NumericTextBoxSingle : NumericTextBox<float> { }
    public class NumericTextBoxDouble : NumericTextBox<double> { }
    public class NumericTextBoxNumber : NumericTextBox<DataValues.Number> { }
    public class NumericTextBoxComplexSingle : NumericTextBox<ComplexSingle> { }
    public class NumericTextBoxComplexDouble : NumericTextBox<ComplexDouble> { }
    public class NumericTextBoxComplexNumber : NumericTextBox<DataValues.ComplexNumber> { }
    public class RadixNumericTextBoxInt8 : RadixNumericTextBox<sbyte> { }
    public class RadixNumericTextBoxInt16 : RadixNumericTextBox<short> { }
    public class RadixNumericTextBoxInt32 : RadixNumericTextBox<int> { }
    public class RadixNumericTextBoxInt64 : RadixNumericTextBox<long> { }
    public class RadixNumericTextBoxUInt8 : RadixNumericTextBox<byte> { }
    public class RadixNumericTextBoxUInt16 : RadixNumericTextBox<ushort> { }
    public class RadixNumericTextBoxUInt32 : RadixNumericTextBox<uint> { }
    public class RadixNumericTextBoxUInt64 : RadixNumericTextBox<ulong> { }

    /// <summary>The radix text box of numbers of any representation, formatted as fixed-point values.</summary>
    public class RadixNumericTextBoxNumber : RadixNumericTextBox<DataValues.Number>
    {
        public LVFixedPointFormatter FixedPointFormatter { get; set; }
    }

    // Numeric pointer controls, one per data type: WPF controls (their models need WPF to load
    // anyway; the editor makes them as views), see NumericPointers.Num.cs.
    public class KnobInt8 : Knob<sbyte> { }
    public class KnobInt16 : Knob<short> { }
    public class KnobInt32 : Knob<int> { }
    public class KnobInt64 : Knob<long> { }
    public class KnobUInt8 : Knob<byte> { }
    public class KnobUInt16 : Knob<ushort> { }
    public class KnobUInt32 : Knob<uint> { }
    public class KnobUInt64 : Knob<ulong> { }
    public class KnobSingle : Knob<float> { }
    public class KnobDouble : Knob<double> { }
    public class MeterInt8 : Meter<sbyte> { }
    public class MeterInt16 : Meter<short> { }
    public class MeterInt32 : Meter<int> { }
    public class MeterInt64 : Meter<long> { }
    public class MeterUInt8 : Meter<byte> { }
    public class MeterUInt16 : Meter<ushort> { }
    public class MeterUInt32 : Meter<uint> { }
    public class MeterUInt64 : Meter<ulong> { }
    public class MeterSingle : Meter<float> { }
    public class MeterDouble : Meter<double> { }
    public class SliderInt8 : Slider<sbyte> { }
    public class SliderInt16 : Slider<short> { }
    public class SliderInt32 : Slider<int> { }
    public class SliderInt64 : Slider<long> { }
    public class SliderUInt8 : Slider<byte> { }
    public class SliderUInt16 : Slider<ushort> { }
    public class SliderUInt32 : Slider<uint> { }
    public class SliderUInt64 : Slider<ulong> { }
    public class SliderSingle : Slider<float> { }
    public class SliderDouble : Slider<double> { }
    public class TankInt8 : Tank<sbyte> { }
    public class TankInt16 : Tank<short> { }
    public class TankInt32 : Tank<int> { }
    public class TankInt64 : Tank<long> { }
    public class TankUInt8 : Tank<byte> { }
    public class TankUInt16 : Tank<ushort> { }
    public class TankUInt32 : Tank<uint> { }
    public class TankUInt64 : Tank<ulong> { }
    public class TankSingle : Tank<float> { }
    public class TankDouble : Tank<double> { }

    // Vehicle gauges and other single-type controls.
    // Tachometer, Speedometer and Compass are WPF controls: VehicleControls.cs; FuelGauge and Odometer: VehicleControls.Num.cs.
    public partial class AttitudeIndicator
    {
        public NumericPointerInteractionModes InteractionMode { get; set; }
    }

    /// <summary>A text box showing a time stamp of type <typeparamref name="TValue"/>, stepped by <typeparamref name="TOffset"/>.</summary>
    public abstract class TimeStampTextBox<TValue, TOffset> : Primitives.NumericTextBase<TValue, TOffset>
    {
        public TimeStampTextBoxInteractionModes InteractionMode { get; set; }

        public ValueFormatter ValueFormatter { get; set; }

        /// <summary>Whether the time is shown as local or universal time.</summary>
        public DateTimeKind DisplayKind { get; set; }
    }

    public class TimeStampTextBoxPrecisionDateTime : TimeStampTextBox<PrecisionDateTime, PrecisionTimeSpan> { }
    public class TimeStampTextBoxDateTime : TimeStampTextBox<DateTime, TimeSpan> { }

    // Scales, divisions and annotations.
    public partial class NumericScale { }
    public partial class RangeDivisions { }
    public partial class RangeLabeledDivisions { }
    public class AngularRangeLabeledDivisions : RangeLabeledDivisions { }
    public partial class RangeAnnotation { }

    /// <summary>How a numeric control coerces a value it is given; <see cref="None"/> takes it as it is.</summary>
    public abstract class NumericCoercionMode
    {
        /// <summary>The mode that takes every value as it is.</summary>
        public static readonly NumericCoercionMode None = new NoCoercion();

        /// <summary>The value the control takes for <paramref name="value"/>.</summary>
        protected abstract TValue CoerceValueCore<TValue, TOffset>(Primitives.INumericControl<TValue, TOffset> context, TValue value);

        private sealed class NoCoercion : NumericCoercionMode
        {
            protected override TValue CoerceValueCore<TValue, TOffset>(Primitives.INumericControl<TValue, TOffset> context, TValue value) => value;
        }
    }

    /// <summary>Holds the formatter a numeric control was given.</summary>
    public class LVAssignedValueFormatterWrapper : ValueFormatter
    {
        public ValueFormatter ValueFormatter { get; set; }
    }

    /// <summary>Holds the time formatter a time stamp control was given.</summary>
    public class LVAssignedTimeValueFormatterWrapper : ValueFormatter
    {
        public Primitives.TimeValueFormatter ValueFormatter { get; set; }
    }

    /// <summary>Attached-property owner named in XAML as TimeStampContextMenuManager.AttachContextMenu.</summary>
    public static class TimeStampContextMenuManager
    {
        public const string AttachContextMenuPropertyName = "TimeStampContextMenuManager.AttachContextMenu";

        public static readonly DependencyProperty AttachContextMenuProperty =
            DependencyProperty.RegisterAttached("AttachContextMenu", typeof(bool), typeof(TimeStampContextMenuManager), new PropertyMetadata(false));

        /// <summary>Asked each time the menu would open: whether it may.</summary>
        public static readonly DependencyProperty CanShowContextMenuProperty =
            DependencyProperty.RegisterAttached("CanShowContextMenu", typeof(Func<bool>), typeof(TimeStampContextMenuManager), new PropertyMetadata(null));

        public static void SetAttachContextMenu(DependencyObject element, bool value) => element.SetValue(AttachContextMenuProperty, value);

        public static void SetCanShowContextMenu(DependencyObject element, Func<bool> value) => element.SetValue(CanShowContextMenuProperty, value);
    }

    /// <summary>Attached-property owner named in XAML as ValueControlsAttachedProperties.UpdateValueOnValueChanging.</summary>
    public static class ValueControlsAttachedProperties
    {
    }

    /// <summary>Attached-property owner named in XAML as NumericUnitDescription.Annotation.</summary>
    public static class NumericUnitDescription
    {
        public static readonly DependencyProperty AnnotationProperty =
            DependencyProperty.RegisterAttached("Annotation", typeof(string), typeof(NumericUnitDescription), new PropertyMetadata(string.Empty));

        public static void SetAnnotation(DependencyObject element, string value) => element.SetValue(AnnotationProperty, value);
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
    public class GaugeInt8 : Gauge<sbyte> { }
    public class GaugeInt16 : Gauge<short> { }
    public class GaugeInt32 : Gauge<int> { }
    public class GaugeInt64 : Gauge<long> { }
    public class GaugeUInt8 : Gauge<byte> { }
    public class GaugeUInt16 : Gauge<ushort> { }
    public class GaugeUInt32 : Gauge<uint> { }
    public class GaugeUInt64 : Gauge<ulong> { }
    public class GaugeSingle : Gauge<float> { }
    public class GaugeDouble : Gauge<double> { }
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
