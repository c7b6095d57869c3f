// Stands in for the host's runtime fuel gauge and odometer. They are WPF controls like the other
// vehicle gauges (VehicleControls.cs), with the properties their view models set; no drawing.
// The fuel gauge's model needs WPF to load anyway; the odometer's model loads here, but its
// generated XAML names Odometer and so cannot be printed here (neither the start nor a test
// generates it).
using System.Windows.Controls;
using System.Windows.Media;

namespace NationalInstruments.Controls
{
    public class FuelGauge : VehicleNumericControl
    {
        public double WarningArcPercentage { get; set; }

        public Brush LowFuelBrush { get; set; }
    }

    public class Odometer : Control
    {
        public int IntegerDigitCount { get; set; }

        public OdometerInteractionModes InteractionMode { get; set; }

        public int FractionDigitCount { get; set; }

        public bool UseAnimation { get; set; }

        public Brush FractionBackground { get; set; }

        public Brush FractionForeground { get; set; }
    }
}
