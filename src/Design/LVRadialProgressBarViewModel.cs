using NationalInstruments.Controls.SourceModel;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// View model of the radial progress bar (<see cref="LVRadialProgressBarModel"/>): its view is the runtime radial progress bar, which
    /// shows the model's properties.
    /// </summary>
    public class LVRadialProgressBarViewModel : PanelControlViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LVRadialProgressBarViewModel"/> class.
        /// </summary>
        /// <param name="model">The radial progress bar model.</param>
        public LVRadialProgressBarViewModel(Element model)
            : base(model)
        {
        }

        /// <inheritdoc/>
        public override object CreateView()
        {
            return new LVRadialProgressBar();
        }
    }
}
