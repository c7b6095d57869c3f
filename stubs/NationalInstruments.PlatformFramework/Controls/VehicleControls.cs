// Stands in for the host's runtime vehicle controls. They are WPF controls (the editor's view
// models create them as views), with the properties the view models set; no drawing.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NationalInstruments.Controls
{
    /// <summary>Who changed a control's value.</summary>
    public enum PropertyChangeSource
    {
        Programmatic,
        Interactive,
    }

    /// <summary>A value change of a runtime control.</summary>
    public class ValueChangedEventArgs<T> : EventArgs
    {
        public ValueChangedEventArgs(T oldValue, T newValue, PropertyChangeSource source)
        {
            OldValue = oldValue;
            NewValue = newValue;
            Source = source;
        }

        public T OldValue { get; }

        public T NewValue { get; }

        public PropertyChangeSource Source { get; }
    }

    /// <summary>The base of the dial gauges of a vehicle.</summary>
    public abstract class VehicleNumericControl : Control
    {
        public Visibility WarningArcVisibility { get; set; }

        public double MaximumValue { get; set; }

        public Brush PointerBrush { get; set; }

        public Brush WarningArcBrush { get; set; }
    }

    public class Tachometer : VehicleNumericControl
    {
        public ArcSweep ScaleArc { get; set; }

        public double WarningArcThreshold { get; set; }

        public object Label { get; set; }
    }

    public class Speedometer : VehicleNumericControl
    {
        public ArcSweep ScaleArc { get; set; }

        public double WarningArcThreshold { get; set; }

        public Visibility DependentScaleVisibility { get; set; }

        public SpeedometerScaleType ScaleType { get; set; }
    }

    public class Odometer : Control
    {
        public int IntegerDigitCount { get; set; }

        public int FractionDigitCount { get; set; }

        public OdometerInteractionModes InteractionMode { get; set; }

        public bool UseAnimation { get; set; }

        public Brush FractionBackground { get; set; }

        public Brush FractionForeground { get; set; }
    }

    public class Compass : Control
    {
        public CompassInteractionModes InteractionMode { get; set; }

        public Visibility NumericHeadingVisibility { get; set; }

        public Visibility ReverseNeedleVisibility { get; set; }

        public bool UseAnimation { get; set; }
    }

    public class AttitudeIndicator : Control
    {
        private double _roll;
        private double _pitch;

        public event EventHandler<ValueChangedEventArgs<double>> RollChanged;

        public event EventHandler<ValueChangedEventArgs<double>> PitchChanged;

        public NumericPointerInteractionModes InteractionMode { get; set; }

        /// <summary>The roll angle; a change is reported as programmatic.</summary>
        public double Roll
        {
            get => _roll;
            set => SetRoll(value, PropertyChangeSource.Programmatic);
        }

        /// <summary>The pitch angle; a change is reported as programmatic.</summary>
        public double Pitch
        {
            get => _pitch;
            set => SetPitch(value, PropertyChangeSource.Programmatic);
        }

        public Brush LowerBackground { get; set; }

        public Brush LowerForeground { get; set; }

        public Brush UpperBackground { get; set; }

        public Brush UpperForeground { get; set; }

        /// <summary>Sets the roll as the given source (the user's drag is Interactive).</summary>
        public void SetRoll(double roll, PropertyChangeSource source)
        {
            var old = _roll;
            _roll = roll;
            if (!old.Equals(roll))
            {
                RollChanged?.Invoke(this, new ValueChangedEventArgs<double>(old, roll, source));
            }
        }

        /// <summary>Sets the pitch as the given source (the user's drag is Interactive).</summary>
        public void SetPitch(double pitch, PropertyChangeSource source)
        {
            var old = _pitch;
            _pitch = pitch;
            if (!old.Equals(pitch))
            {
                PitchChanged?.Invoke(this, new ValueChangedEventArgs<double>(old, pitch, source));
            }
        }
    }
}
