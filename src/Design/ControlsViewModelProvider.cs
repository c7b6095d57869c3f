/*
 * Maps each control model type to a factory that builds its view model, and adds a
 * ControlViewModel service to new view models that implement IUIViewModel. The export attribute
 * ties the provider to PanelDocumentEditControl and to the Controls source model namespace string,
 * so it is found through composition rather than built directly. AddSupportedModels registers one
 * lambda per model type, and each lambda passes the element straight to the matching view model
 * constructor. OnAnyViewModelCreated receives a model together with its new view model, defers to
 * the base class first, and then attaches the service.
 */
using System.ComponentModel.Composition;
using NationalInstruments.Design;
using NationalInstruments.Shell;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;
using NationalInstruments.Controls.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Provides Viewmodels for Controls models as well as deprecated models for bitmap controls.
    /// </summary>
    [PartMetadata("RootContainer", "")]
    [ExportProvideViewModels(typeof(PanelDocumentEditControl), "NationalInstruments.Controls.SourceModel")]
    internal sealed class ControlsViewModelProvider : ViewModelProvider
    {
        /// <summary>
        /// Add supported models to provider
        /// </summary>
        protected override void AddSupportedModels()
        {
            // AttitudeModelOld is the only registration whose view model comes from the
            // Restricted.Controls.Design namespace, so it is written with a qualified name; every
            // other view model resolves through the usings above.
            AddSupportedModel<AttitudeModelOld>(e => new Restricted.Controls.Design.AttitudeViewModelOld(e));
            // AttitudeModel has its own entry separate from AttitudeModelOld, so each of the two
            // model types is mapped to its own view model.
            AddSupportedModel<AttitudeModel>(e => new AttitudeViewModel(e));
            AddSupportedModel<BooleanButtonModel>(e => new BooleanButtonViewModel(e));
            // The axis, graph, plot and renderer of a Cartesian graph are each registered as
            // separate model types, so each of those elements gets its own view model rather than
            // being handled inside CartesianGraphViewModel.
            AddSupportedModel<CartesianAxisModel>(e => new CartesianAxisViewModel(e));
            AddSupportedModel<CartesianGraphModel>(e => new CartesianGraphViewModel(e));
            AddSupportedModel<CartesianPlotModel>(e => new CartesianPlotViewModel(e));
            AddSupportedModel<PlotRendererModel>(e => new PlotRendererViewModel(e));
            AddSupportedModel<ChartModel>(e => new ChartViewModel(e));
            AddSupportedModel<CompassModel>(e => new CompassViewModel(e));
            AddSupportedModel<CursorLegendModel>(e => new CursorLegendViewModel(e));
            AddSupportedModel<CursorModel>(e => new CursorViewModel(e));
            AddSupportedModel<FuelGaugeModel>(e => new FuelGaugeViewModel(e));
            AddSupportedModel<GaugeModel>(e => new GaugeViewModel(e));
            AddSupportedModel<GraphToolsModel>(e => new GraphToolsViewModel(e));
            AddSupportedModel<HyperlinkControlModel>(e => new HyperlinkControlViewModel(e));
            AddSupportedModel<IntensityGraphModel>(e => new IntensityGraphViewModel(e));
            AddSupportedModel<KnobModel>(e => new KnobViewModel(e));
            AddSupportedModel<BooleanLEDModel>(e => new BooleanLEDViewModel(e));
            // LV-prefixed model names are mapped one-to-one to view models with the same prefix;
            // keep the pairing exact when adding entries.
            AddSupportedModel<LVCheckBoxModel>(e => new LVCheckBoxViewModel(e));
            AddSupportedModel<LVColorBoxModel>(e => new LVColorBoxViewModel(e));
            AddSupportedModel<LVLinearProgressBarModel>(e => new LVLinearProgressBarViewModel(e));
            AddSupportedModel<LVRadialProgressBarModel>(e => new LVRadialProgressBarViewModel(e));
            AddSupportedModel<LVRadioButtonModel>(e => new LVRadioButtonViewModel(e));
            AddSupportedModel<LVTabControlModel>(e => new LVTabControlViewModel(e));
            AddSupportedModel<LVTabItemModel>(e => new LVTabItemViewModel(e));
            AddSupportedModel<MeterModel>(e => new MeterViewModel(e));
            // The names do not follow the usual pattern here: NumericTextBoxModel maps to
            // NumericTextViewModel, not a NumericTextBoxViewModel.
            AddSupportedModel<NumericTextBoxModel>(e => new NumericTextViewModel(e));
            AddSupportedModel<OdometerModel>(e => new OdometerViewModel(e));
            AddSupportedModel<MaskedInputControlModel>(e => new MaskedInputControlViewModel(e));
            AddSupportedModel<PlotLegendModel>(e => new PlotLegendViewModel(e));
            AddSupportedModel<ScaleLegendModel>(e => new ScaleLegendViewModel(e));
            AddSupportedModel<PolarGraphModel>(e => new PolarGraphViewModel(e));
            AddSupportedModel<RangeLabeledDivisionsModel>(e => new RangeLabeledDivisionsViewModel(e));
            AddSupportedModel<RangeLimitModel>(e => new RangeLimitViewModel(e));
            AddSupportedModel<GridLinesModel>(e => new GridLinesViewModel(e));
            AddSupportedModel<SliderModel>(e => new SliderViewModel(e));
            AddSupportedModel<SpeedometerModel>(e => new SpeedometerViewModel(e));
            AddSupportedModel<StringControlModel>(e => new StringControlViewModel(e));
            AddSupportedModel<VariantControlModel>(e => new VariantControlViewModel(e));
            AddSupportedModel<BooleanSwitchModel>(e => new BooleanSwitchViewModel(e));
            AddSupportedModel<TachometerModel>(e => new TachometerViewModel(e));
            AddSupportedModel<TankModel>(e => new TankViewModel(e));
            AddSupportedModel<PictureControlModel>(e => new PictureControlViewModel(e));
            AddSupportedModel<ColorScaleModel>(e => new ColorScaleViewModel(e));
            AddSupportedModel<TimeStampTextBoxModel>(e => new TimeStampTextBoxViewModel(e));
            // Each selector kind from here to RingSelector registers two entries, the selector
            // model and its Info model, and each one gets its own view model type.
            AddSupportedModel<ComboBoxSelectorModel>(e => new ComboBoxSelectorViewModel(e));
            AddSupportedModel<ComboBoxSelectorInfoModel>(e => new ComboBoxSelectorInfoViewModel(e));
            AddSupportedModel<EnumSelectorModel>(e => new EnumSelectorViewModel(e));
            AddSupportedModel<EnumSelectorInfoModel>(e => new EnumSelectorInfoViewModel(e));
            AddSupportedModel<ListBoxSelectorModel>(e => new ListBoxSelectorViewModel(e));
            AddSupportedModel<ListBoxSelectorInfoModel>(e => new ListBoxSelectorInfoViewModel(e));
            AddSupportedModel<RadioButtonGroupModel>(e => new RadioButtonGroupViewModel(e));
            AddSupportedModel<RadioButtonGroupInfoModel>(e => new RadioButtonGroupInfoViewModel(e));
            AddSupportedModel<RingSelectorModel>(e => new RingSelectorViewModel(e));
            AddSupportedModel<RingSelectorInfoModel>(e => new RingSelectorInfoViewModel(e));
            AddSupportedModel<IONameControlModel>(e => new IONameControlViewModel(e));
            AddSupportedModel<WaveformViewerModel>(e => new WaveformViewerViewModel(e));
            AddSupportedModel<DigitalTableModel>(e => new DigitalTableViewModel(e));
            AddSupportedModel<DigitalWaveformViewerModel>(e => new DigitalWaveformViewerViewModel(e));
            AddSupportedModel<PathSelectorModel>(e => new PathSelectorViewModel(e));
            // The polar axes and polar plot are registered separately from PolarGraphModel,
            // following the same split used for the Cartesian graph above.
            AddSupportedModel<PolarAngularAxisModel>(e => new PolarAngularAxisViewModel(e));
            AddSupportedModel<PolarRadiusAxisModel>(e => new PolarRadiusAxisViewModel(e));
            AddSupportedModel<PolarPlotModel>(e => new PolarPlotViewModel(e));
            // The digital graph, its axis, both plot kinds and its renderer each have an entry, so
            // every one of these element types gets its own view model.
            AddSupportedModel<DigitalGraphModel>(e => new DigitalGraphViewModel(e));
            AddSupportedModel<DigitalAxisModel>(e => new DigitalAxisViewModel(e));
            AddSupportedModel<DigitalPlotModel>(e => new DigitalPlotViewModel(e));
            AddSupportedModel<DigitalSignalPlotModel>(e => new DigitalSignalPlotViewModel(e));
            AddSupportedModel<DigitalPlotRendererModel>(e => new DigitalPlotRendererViewModel(e));
            AddSupportedModel<OpaqueRefnumModel>(e => new OpaqueRefnumViewModel(e));
            // The data grid and its column model are registered separately, so each column element
            // gets an LVDataGridColumnViewModel of its own.
            AddSupportedModel<LVDataGridModel>(e => new LVDataGridViewModel(e));
            AddSupportedModel<TableModel>(e => new TableViewModel(e));
            AddSupportedModel<LVDataGridColumnModel>(e => new LVDataGridColumnViewModel(e));
            AddSupportedModel<CustomDivisionModel>(e => new CustomDivisionViewModel(e));
            AddSupportedModel<ByteViewerModel>(e => new ByteViewerViewModel(e));
            AddSupportedModel<TwoStateImageButtonModel>(e => new TwoStateImageButtonViewModel(e));
            AddSupportedModel<TreeControlModel>(e => new TreeControlViewModel(e));
            AddSupportedModel<SubPanelModel>(e => new SubPanelViewModel(e));
            // A model type with no entry in this list gets no view model from this provider, so a
            // new control needs a line here.
            AddSupportedModel<PictureDisplayModel>(e => new PictureDisplayViewModel(e));


        }

        /// <summary>
        /// Add UIStateViewModel on creation of all viewmodels.
        /// </summary>
        public override void OnAnyViewModelCreated(Element model, IElementViewModel viewModel)
        {
            // The base handling runs before the attach, so anything the base class does for a new
            // view model has already happened when the service is added.
            base.OnAnyViewModelCreated(model, viewModel);
            // The pattern match both filters and casts; view models that do not implement
            // IUIViewModel get no ControlViewModel.
            if (viewModel is IUIViewModel uiViewModel)
            {
                // A new ControlViewModel is built for each qualifying view model and wraps that
                // same instance through its IUIViewModel interface, so the service and its host
                // are always paired one to one.
                viewModel.AttachService(new ControlViewModel(uiViewModel));
            }
        }
    }
}
