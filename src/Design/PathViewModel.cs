using System.Windows.Shapes;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// View model of a path drawn on the panel (<see cref="PathModel"/>): its view is a WPF path.
    /// </summary>
    public class PathViewModel : PanelControlViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PathViewModel"/> class.
        /// </summary>
        /// <param name="model">The model this view model shows.</param>
        public PathViewModel(Element model)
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
