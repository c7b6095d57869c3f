using NationalInstruments.Controls.Shell;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Shell;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Edits the current target URL of the selected hyperlinks.
    /// </summary>
    internal sealed class HyperlinkTargetUrlPropertySymbolCommand : PropertySymbolCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HyperlinkTargetUrlPropertySymbolCommand"/> class.
        /// </summary>
        public HyperlinkTargetUrlPropertySymbolCommand()
            : base(HyperlinkControlModel.TargetUrlSymbol, UIModelPropertySymbolDataModel.GetCreator())
        {
        }
    }
}
