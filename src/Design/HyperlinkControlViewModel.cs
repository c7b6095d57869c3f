using NationalInstruments.Controls.SourceModel;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// View model of the hyperlink control (<see cref="HyperlinkControlModel"/>): its view is the
    /// runtime hyperlink control, which shows the model's properties.
    /// </summary>
    public class HyperlinkControlViewModel : PanelControlViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HyperlinkControlViewModel"/> class.
        /// </summary>
        /// <param name="model">The hyperlink control model.</param>
        public HyperlinkControlViewModel(Element model)
            : base(model)
        {
        }

        /// <inheritdoc/>
        public override object CreateView()
        {
            return new LVHyperlinkControl();
        }
    }
}
