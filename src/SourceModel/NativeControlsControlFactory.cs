/*
 * Supplies the panel's concrete control models. Each override of a ControlsControlFactory creation
 * hook builds its model by calling that model type's static Create with ElementCreateInfo.ForNew.
 * The class has no fields and keeps no state; every method only delegates. ExportControlFactory
 * exports it under "Panel" with a value of 1. CreationPolicy.Shared makes MEF hand out a single
 * factory instance per container, which the lack of state allows.
 */
using NationalInstruments.SourceModel;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.PanelCommon.SourceModel.States;
using System.ComponentModel.Composition;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Provides factory methods for constructing the native panel control models.
    /// </summary>
    [ExportControlFactory("Panel", 1d)]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class NativeControlsControlFactory : ControlsControlFactory
    {
        /// <inheritdoc />
        protected override BooleanButtonModel CreateBooleanButton()
        {
            // Every hook passes the same ElementCreateInfo.ForNew. On the XML path, by contrast,
            // the parser supplies its own IElementCreateInfo to a Create factory such as
            // MeterModel.Create.
            return BooleanButtonModel.Create(ElementCreateInfo.ForNew);
        }

        /// <inheritdoc />
        protected override BooleanSwitchModel CreateBooleanSwitch()
        {
            return BooleanSwitchModel.Create(ElementCreateInfo.ForNew);
        }

        /// <inheritdoc />
        protected override BooleanLEDModel CreateBooleanLED()
        {
            return BooleanLEDModel.Create(ElementCreateInfo.ForNew);
        }

        /// <inheritdoc />
        protected override CartesianGraphModel CreateCartesianGraph()
        {
            return CartesianGraphModel.Create(ElementCreateInfo.ForNew);
        }

        /// <inheritdoc />
        protected override ChartModel CreateChart()
        {
            return ChartModel.Create(ElementCreateInfo.ForNew);
        }

        /// <inheritdoc />
        protected override ComboBoxSelectorModel CreateComboBox()
        {
            return ComboBoxSelectorModel.Create(ElementCreateInfo.ForNew);
        }

        /// <inheritdoc />
        protected override DigitalTableModel CreateDigitalTable()
        {
            return DigitalTableModel.Create(ElementCreateInfo.ForNew);
        }

        /// <inheritdoc />
        protected override DigitalWaveformViewerModel CreateDigitalWaveform()
        {
            return DigitalWaveformViewerModel.Create(ElementCreateInfo.ForNew);
        }

        /// <inheritdoc />
        protected override EnumSelectorModel CreateEnum()
        {
            return EnumSelectorModel.Create(ElementCreateInfo.ForNew);
        }

        /// <inheritdoc />
        protected override IONameControlModel CreateGenericNameControl()
        {
            return IONameControlModel.Create(ElementCreateInfo.ForNew);
        }

        /// <inheritdoc />
        protected override CartesianAxisModel CreateGraphAxis()
        {
            return CartesianAxisModel.Create(ElementCreateInfo.ForNew);
        }

        /// <inheritdoc />
        protected override CartesianPlotModel CreateGraphPlot()
        {
            return CartesianPlotModel.Create(ElementCreateInfo.ForNew);
        }

        /// <inheritdoc />
        protected override GraphLegendModel CreateGraphPlotLegend()
        {
            // The plot, cursor and scale legend hooks share the GraphLegendModel return type while
            // building different concrete legend models. A caller needs a cast to reach members
            // specific to one legend kind.
            return PlotLegendModel.Create(ElementCreateInfo.ForNew);
        }

        /// <inheritdoc />
        protected override GraphLegendModel CreateGraphCursorLegend()
        {
            return CursorLegendModel.Create(ElementCreateInfo.ForNew);
        }

        /// <inheritdoc />
        protected override GraphLegendModel CreateGraphScaleLegend()
        {
            return ScaleLegendModel.Create(ElementCreateInfo.ForNew);
        }

        /// <inheritdoc />
        protected override GraphFollowerModel CreateGraphTools()
        {
            // The hook is typed as GraphFollowerModel but builds a GraphToolsModel, so
            // GraphToolsModel must stay assignable to GraphFollowerModel for this override to
            // compile.
            return GraphToolsModel.Create(ElementCreateInfo.ForNew);
        }

        /// <inheritdoc />
        protected override NumericTextBoxModel CreateNumeric()
        {
            return NumericTextBoxModel.Create(ElementCreateInfo.ForNew);
        }

        /// <inheritdoc />
        protected override OpaqueRefnumModel CreateOpaqueRefnum()
        {
            return OpaqueRefnumModel.Create(ElementCreateInfo.ForNew);
        }

        /// <inheritdoc />
        protected override PathSelectorModel CreatePath()
        {
            return PathSelectorModel.Create(ElementCreateInfo.ForNew);
        }

        /// <inheritdoc />
        protected override RingSelectorModel CreateRing()
        {
            return RingSelectorModel.Create(ElementCreateInfo.ForNew);
        }

        /// <inheritdoc />
        protected override StringControlModel CreateStringControl()
        {
            return StringControlModel.Create(ElementCreateInfo.ForNew);
        }

        /// <inheritdoc />
        protected override TimeStampTextBoxModel CreateTimestamp()
        {
            return TimeStampTextBoxModel.Create(ElementCreateInfo.ForNew);
        }

        /// <inheritdoc />
        protected override VariantControlModel CreateVariantControl()
        {
            return VariantControlModel.Create(ElementCreateInfo.ForNew);
        }

        /// <inheritdoc/>
        protected override WaveformViewerModel CreateWaveform()
        {
            return WaveformViewerModel.Create(ElementCreateInfo.ForNew);
        }

        /// <inheritdoc/>
        protected override LVColorBoxModel CreateLVColorBoxControl()
        {
            // Any new override here, written in the same one-line form, needs a matching virtual
            // or abstract hook on ControlsControlFactory with a compatible return type.
            return LVColorBoxModel.Create(ElementCreateInfo.ForNew);
        }
    }
}
