using NationalInstruments.PanelCommon.SourceModel;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// The control factory of the panel controls: one method per kind of control the editor makes
    /// for a data type, which a factory for one kind of panel overrides to make its own models.
    /// I/O name controls for refnum types are set up by <see cref="RefnumControlFactory"/>.
    /// </summary>
    public abstract class ControlsControlFactory : RefnumControlFactory
    {
        protected abstract BooleanButtonModel CreateBooleanButton();

        protected abstract BooleanSwitchModel CreateBooleanSwitch();

        protected abstract BooleanLEDModel CreateBooleanLED();

        protected abstract CartesianGraphModel CreateCartesianGraph();

        protected abstract ChartModel CreateChart();

        protected abstract ComboBoxSelectorModel CreateComboBox();

        protected abstract DigitalTableModel CreateDigitalTable();

        protected abstract DigitalWaveformViewerModel CreateDigitalWaveform();

        protected abstract EnumSelectorModel CreateEnum();

        protected abstract IONameControlModel CreateGenericNameControl();

        protected abstract CartesianAxisModel CreateGraphAxis();

        protected abstract CartesianPlotModel CreateGraphPlot();

        protected abstract GraphLegendModel CreateGraphPlotLegend();

        protected abstract GraphLegendModel CreateGraphCursorLegend();

        protected abstract GraphLegendModel CreateGraphScaleLegend();

        protected abstract GraphFollowerModel CreateGraphTools();

        protected abstract NumericTextBoxModel CreateNumeric();

        protected abstract OpaqueRefnumModel CreateOpaqueRefnum();

        protected abstract PathSelectorModel CreatePath();

        protected abstract RingSelectorModel CreateRing();

        protected abstract StringControlModel CreateStringControl();

        protected abstract TimeStampTextBoxModel CreateTimestamp();

        protected abstract VariantControlModel CreateVariantControl();

        protected abstract WaveformViewerModel CreateWaveform();

        protected abstract LVColorBoxModel CreateLVColorBoxControl();
    }
}
