// Stands in for the host's runtime pointer controls (knobs, meters, gauges, sliders, tanks) and
// the parts of the attitude indicator and of the scales that the editor's view models set. The
// pointers are WPF controls (their models need WPF to load
// anyway, and the editor makes them as views); they store what they are given and draw nothing.
// The attitude indicator and the scale parts stay plain classes: models that load without WPF name
// them when they generate XAML.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using NationalInstruments.Controls.Primitives;

namespace NationalInstruments.Controls.Primitives
{
    /// <summary>
    /// A control that shows a value of type <typeparamref name="TValue"/> with a pointer on a scale;
    /// its steps are of type <typeparamref name="TOffset"/>.
    /// </summary>
    public abstract class NumericPointer<TValue, TOffset> : Control, INumericControl<TValue, TOffset>
    {
        public TValue Value { get; set; }

        public TValue Minimum { get; set; }

        public TValue Maximum { get; set; }

        /// <summary>The step the value snaps to (see <see cref="CoercionMode"/>).</summary>
        public TOffset Interval { get; set; }

        public NumericPointerCoercionMode CoercionMode { get; set; }

        public NumericPointerInteractionModes InteractionMode { get; set; }

        /// <summary>The scale the pointer moves along.</summary>
        public NumericScale Scale { get; set; } = new NumericScale();
    }

    /// <summary>A pointer control whose scale is a straight line (sliders, tanks).</summary>
    public abstract class LinearNumericPointer<TValue, TOffset> : NumericPointer<TValue, TOffset>
    {
        public Orientation Orientation { get; set; }

        /// <summary>The side of the pointer the scale is drawn on.</summary>
        public RelativeLocation ScaleLocation { get; set; }

        /// <summary>The brush of the part between the scale's start and the value.</summary>
        public Brush Fill { get; set; }

        /// <summary>Whether the scale runs from its maximum to its minimum.</summary>
        public bool IsInverted { get; set; }
    }

    /// <summary>A pointer control whose scale is an arc (knobs, meters, gauges).</summary>
    public abstract class RadialNumericPointer<TValue, TOffset> : NumericPointer<TValue, TOffset>
    {
        /// <summary>Whether turning past the maximum goes on from the minimum.</summary>
        public bool AllowValueWraparound { get; set; }

        /// <summary>The arc of the scale.</summary>
        public ArcSweep ScaleArc { get; set; }
    }
}

namespace NationalInstruments.Controls
{
    public abstract class Knob<T> : RadialNumericPointer<T, T>
    {
    }

    public abstract class Meter<T> : RadialNumericPointer<T, T>
    {
    }

    public abstract class Gauge<T> : RadialNumericPointer<T, T>
    {
    }

    public abstract class Slider<T> : LinearNumericPointer<T, T>
    {
    }

    public abstract class Tank<T> : LinearNumericPointer<T, T>
    {
    }

    /// <summary>
    /// Where a change of a runtime control's value came from. (The graph stand-ins declare the
    /// first three as well: one of the two declarations goes when both are merged.)
    /// </summary>
    public enum PropertyChangeSource
    {
        Unknown,

        /// <summary>Made on the view.</summary>
        View,

        /// <summary>Set from the model (for instance by the editor showing the model's value).</summary>
        Model,

        /// <summary>Made by the user interacting with the control.</summary>
        Interactive
    }

    public partial class AttitudeIndicator
    {
        private double _roll;
        private double _pitch;

        /// <summary>Raised when <see cref="Roll"/> changes.</summary>
        public event EventHandler<ValueChangedEventArgs<double>> RollChanged;

        /// <summary>Raised when <see cref="Pitch"/> changes.</summary>
        public event EventHandler<ValueChangedEventArgs<double>> PitchChanged;

        /// <summary>The roll angle; setting a new one raises <see cref="RollChanged"/> as a change from the model.</summary>
        public double Roll
        {
            get => _roll;
            set => SetAngle(ref _roll, value, RollChanged);
        }

        /// <summary>The pitch angle; setting a new one raises <see cref="PitchChanged"/> as a change from the model.</summary>
        public double Pitch
        {
            get => _pitch;
            set => SetAngle(ref _pitch, value, PitchChanged);
        }

        public Brush LowerBackground { get; set; }

        public Brush LowerForeground { get; set; }

        public Brush UpperBackground { get; set; }

        public Brush UpperForeground { get; set; }

        private void SetAngle(ref double field, double value, EventHandler<ValueChangedEventArgs<double>> changed)
        {
            var oldValue = field;
            if (oldValue.Equals(value))
            {
                return;
            }

            field = value;
            changed?.Invoke(this, new ValueChangedEventArgs<double>(oldValue, value) { Source = PropertyChangeSource.Model });
        }
    }

    public partial class NumericScale
    {
        /// <summary>The labeled (major) divisions of the scale.</summary>
        public RangeLabeledDivisions MajorDivisions { get; set; } = new RangeLabeledDivisions();
    }

    public partial class RangeLabeledDivisions : ScaleLabeledDivisions
    {
    }
}
