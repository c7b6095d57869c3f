using NationalInstruments.Controls;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// The editor view model for the graph tools (the interaction palette that follows a graph).
    /// </summary>
    public class GraphToolsViewModel : PanelControlViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GraphToolsViewModel"/> class.
        /// </summary>
        /// <param name="model">The graph tools model.</param>
        public GraphToolsViewModel(Element model)
            : base(model)
        {
        }

        /// <inheritdoc />
        public override object CreateView()
        {
            var palette = new LVGraphInteractionPalette();
            InitializeView(palette);
            return palette;
        }
    }
}
