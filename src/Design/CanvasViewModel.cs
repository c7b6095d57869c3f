using System.Windows.Controls;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// View model of a canvas holding elements placed freely (<see cref="CanvasModel"/>): its view is a WPF canvas.
    /// </summary>
    public class CanvasViewModel : PanelControlViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CanvasViewModel"/> class.
        /// </summary>
        /// <param name="model">The model this view model shows.</param>
        public CanvasViewModel(Element model)
            : base(model)
        {
        }

        /// <inheritdoc/>
        public override object CreateView()
        {
            var view = new Canvas();
            InitializeView(view);
            return view;
        }
    }
}
