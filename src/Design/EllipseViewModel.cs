using System.Windows.Shapes;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// View model of an ellipse drawn on the panel (<see cref="EllipseModel"/>): its view is a WPF ellipse.
    /// </summary>
    public class EllipseViewModel : PanelControlViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EllipseViewModel"/> class.
        /// </summary>
        /// <param name="model">The model this view model shows.</param>
        public EllipseViewModel(Element model)
            : base(model)
        {
        }

        /// <inheritdoc/>
        public override object CreateView()
        {
            var view = new Ellipse();
            InitializeView(view);
            return view;
        }
    }
}
