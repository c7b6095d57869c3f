using System.ComponentModel.Composition;
using NationalInstruments.Design;
using NationalInstruments.MocCommon.Design;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.Shell;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Export <see cref="ViewModelProvider"/> that provides <see cref="ValueClassViewModel"/>(s) for SourceModel element types.
    /// </summary>
    [PartMetadata("RootContainer", typeof(PanelDocumentEditControl))]
    [ExportProvideViewModels(typeof(PanelDocumentEditControl), "NationalInstruments.MocCommon.SourceModel")]
    sealed class MocCommonControlsViewModelProvider : ViewModelProvider
    {
        /// <inheritdoc />
        protected override void AddSupportedModels()
        {
            // Add Supported Model 
            AddSupportedModel<MocCommon.SourceModel.ValueClassModel>(e => new ValueClassViewModel(e));
        }
    }
}
