// Stands in for the host's runtime fuel gauge. Its model (a vehicle numeric) needs WPF to load
// anyway, so it is a WPF control like the other vehicle gauges (VehicleControls.cs), with the
// properties its view model sets; no drawing.
using System.Windows.Media;

namespace NationalInstruments.Controls
{
    public class FuelGauge : VehicleNumericControl
    {
        public double WarningArcPercentage { get; set; }

        public Brush LowFuelBrush { get; set; }
    }
}
