using System.Windows.Shapes;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// View model of a rounded rectangle drawn on the panel (<see cref="RoundedRectModel"/>): its view is a WPF rectangle.
    /// </summary>
    public class RoundedRectViewModel : PanelControlViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RoundedRectViewModel"/> class.
        /// </summary>
        /// <param name="model">The model this view model shows.</param>
        public RoundedRectViewModel(Element model)
            : base(model)
        {
        }

        /// <inheritdoc/>
        public override object CreateView()
        {
            var view = new Rectangle();
            InitializeView(view);
            return view;
        }
    }
}
