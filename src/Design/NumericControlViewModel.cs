using NationalInstruments.PanelCommon.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// The base of the view models of the numeric controls (<see cref="NationalInstruments.Controls.SourceModel.NumericControlModel"/>).
    /// </summary>
    public abstract class NumericControlViewModel : PanelControlViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NumericControlViewModel"/> class.
        /// </summary>
        /// <param name="model">The numeric control model this view model shows.</param>
        protected NumericControlViewModel(Element model)
            : base(model)
        {
        }
    }
}
