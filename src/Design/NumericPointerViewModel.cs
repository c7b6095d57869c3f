using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// The base of the view models of the pointer controls (<see cref="NationalInstruments.Controls.SourceModel.NumericPointerModel"/>):
    /// knobs, meters, gauges, sliders and tanks.
    /// </summary>
    public abstract class NumericPointerViewModel : NumericControlViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NumericPointerViewModel"/> class.
        /// </summary>
        /// <param name="model">The pointer model this view model shows.</param>
        protected NumericPointerViewModel(Element model)
            : base(model)
        {
        }
    }
}
