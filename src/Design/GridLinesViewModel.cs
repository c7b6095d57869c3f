using NationalInstruments.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// The editor view model for the grid lines of a graph axis. The axis view models attach its
    /// view (<see cref="GridLinesElement"/>) to their runtime axis as its major grid lines.
    /// </summary>
    public class GridLinesViewModel : NonVisualUIViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridLinesViewModel"/> class.
        /// </summary>
        /// <param name="model">The grid lines model.</param>
        public GridLinesViewModel(Element model)
            : base(model)
        {
        }

        /// <summary>Gets the runtime grid lines this view model made; null before its view is made.</summary>
        public GridLines GridLinesElement => (GridLines)ProxiedElement;

        /// <inheritdoc />
        public override object CreateView()
        {
            var gridLines = new GridLines();
            InitializeView(gridLines);
            return gridLines;
        }
    }
}
