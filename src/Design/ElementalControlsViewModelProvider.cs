/*
 * Maps each SourceModel shape, text, image, arc and canvas type to a factory that builds its view
 * model, for documents edited in the panel document editor; the export attributes register the
 * provider under the "NationalInstruments.SourceModel" namespace, and the overridden
 * AddSupportedModels is where the mappings are added.
 */
using System.ComponentModel.Composition;
using NationalInstruments.Design;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Export <see cref="ViewModelProvider"/> that provides <see cref="IElementViewModel"/>(s) for SourceModel element types.
    /// </summary>
    [PartMetadata("RootContainer", typeof(PanelDocumentEditControl))]
    [ExportProvideViewModels(typeof(PanelDocumentEditControl), "NationalInstruments.SourceModel")]
    sealed class ElementalControlsViewModelProvider : ViewModelProvider
    {
        /// <inheritdoc />
        protected override void AddSupportedModels()
        {
            // Add Supported Model 
            AddSupportedModel<EllipseModel>(e => new EllipseViewModel(e));
            // Each lambda receives the model instance of the registered type and wraps it in a new
            // view model.
            AddSupportedModel<PathModel>(e => new PathViewModel(e));
            AddSupportedModel<LineModel>(e => new LineViewModel(e));
            AddSupportedModel<RoundedRectModel>(e => new RoundedRectViewModel(e));
            AddSupportedModel<TextModel>(e => new TextViewModel(e));
            AddSupportedModel<ImageModel>(e => new ImageViewModel(e));
            AddSupportedModel<LVArcModel>(e => new LVArcViewModel(e));
            AddSupportedModel<CanvasModel>(e => new CanvasViewModel(e));
        }
    }
}
