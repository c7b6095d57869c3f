// Stands in for the host's runtime vehicle controls whose models need WPF to load anyway. They are
// WPF controls (the editor's view models create them as views), with the properties the view
// models set; no drawing.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NationalInstruments.Controls
{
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

    public class Compass : Control
    {
        public CompassInteractionModes InteractionMode { get; set; }

        public Visibility NumericHeadingVisibility { get; set; }

        public Visibility ReverseNeedleVisibility { get; set; }

        public bool UseAnimation { get; set; }
    }
}
