using NationalInstruments.Controls.SourceModel;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// View model of the linear progress bar (<see cref="LVLinearProgressBarModel"/>): its view is the runtime linear progress bar, which
    /// shows the model's properties.
    /// </summary>
    public class LVLinearProgressBarViewModel : PanelControlViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LVLinearProgressBarViewModel"/> class.
        /// </summary>
        /// <param name="model">The linear progress bar model.</param>
        public LVLinearProgressBarViewModel(Element model)
            : base(model)
        {
        }

        /// <inheritdoc/>
        public override object CreateView()
        {
            return new LVLinearProgressBar();
        }
    }
}
