using NationalInstruments.Controls.Shell;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Shell;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Edits the content (the text shown) of the selected hyperlinks.
    /// </summary>
    internal sealed class HyperlinkContentPropertySymbolCommand : PropertySymbolCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HyperlinkContentPropertySymbolCommand"/> class.
        /// </summary>
        public HyperlinkContentPropertySymbolCommand()
            : base(HyperlinkControlModel.ContentSymbol, UIModelPropertySymbolDataModel.GetCreator())
        {
        }
    }
}
