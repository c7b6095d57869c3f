using System.Windows.Shapes;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// View model of an arc drawn on the panel (<see cref="LVArcModel"/>): its view is a WPF path.
    /// </summary>
    public class LVArcViewModel : PanelControlViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LVArcViewModel"/> class.
        /// </summary>
        /// <param name="model">The model this view model shows.</param>
        public LVArcViewModel(Element model)
            : base(model)
        {
        }

        /// <inheritdoc/>
        public override object CreateView()
        {
            var view = new Path();
            InitializeView(view);
            return view;
        }
    }
}
