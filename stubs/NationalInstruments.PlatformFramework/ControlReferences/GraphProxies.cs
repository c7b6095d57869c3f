// Stand-in for the host's runtime: the proxies through which a diagram reaches a graph and its parts
// (axes, plots, cursors, color scales) by reference. Their public properties are what property nodes offer.
using NationalInstruments.PanelRuntime;

namespace NationalInstruments.Controls.Runtime
{
    public class CartesianGraphBaseProxy : ControlReferenceProxy
    {
        public AxisProxy[] Axes { get; set; }

        public PlotProxy[] Plots { get; set; }

        public CursorProxy[] Cursors { get; set; }
    }

    public class IntensityGraphBaseProxy : ControlReferenceProxy
    {
        public AxisProxy[] Axes { get; set; }

        public ColorScaleProxy ColorScale { get; set; }
    }

    public class AxisProxy : ControlReferenceProxy
    {
        public string Label { get; set; }

        public object Range { get; set; }
    }

    public class PlotProxy : ControlReferenceProxy
    {
        public string Label { get; set; }
    }

    public class CursorProxy : ControlReferenceProxy
    {
        public string Label { get; set; }

        public object Value { get; set; }
    }

    public class ColorScaleProxy : ControlReferenceProxy
    {
        public object Range { get; set; }
    }

    public class PolarPlotProxy : PlotProxy
    {
    }

    public class PolarAngularAxisProxy : ControlReferenceProxy
    {
    }

    public class PolarRadiusAxisProxy : ControlReferenceProxy
    {
    }

    public class DigitalPlotProxy : ControlReferenceProxy
    {
    }

    public class DigitalAxisProxy : ControlReferenceProxy
    {
    }

    public class DigitalSignalPlotProxy : ControlReferenceProxy
    {
    }
}
