using System.Windows.Shapes;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// View model of a line drawn on the panel (<see cref="LineModel"/>): its view is a WPF line.
    /// </summary>
    public class LineViewModel : PanelControlViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LineViewModel"/> class.
        /// </summary>
        /// <param name="model">The model this view model shows.</param>
        public LineViewModel(Element model)
            : base(model)
        {
        }

        /// <inheritdoc/>
        public override object CreateView()
        {
            var view = new Line();
            InitializeView(view);
            return view;
        }
    }
}
