using System.Collections.ObjectModel;
using System.Linq;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// The base of the view models of the pointer controls (<see cref="NationalInstruments.Controls.SourceModel.NumericPointerModel"/>):
    /// knobs, meters, gauges, sliders and tanks.
    /// </summary>
    public abstract class NumericPointerViewModel : NumericControlViewModel
    {
        private ObservableCollection<CustomDivision> _backingCustomDivisions;

        /// <summary>
        /// Initializes a new instance of the <see cref="NumericPointerViewModel"/> class.
        /// </summary>
        /// <param name="model">The pointer model this view model shows.</param>
        protected NumericPointerViewModel(Element model)
            : base(model)
        {
        }

        /// <summary>
        /// Gets the custom divisions the view shows: one runtime division for each custom division
        /// of the model, in the model's order, each made by its own view model. The collection is
        /// made from the model when first read.
        /// </summary>
        public ObservableCollection<CustomDivision> BackingCustomDivisions =>
            _backingCustomDivisions ??= new ObservableCollection<CustomDivision>(
                ((NumericPointerModel)Model).CustomDivisions.Select(division => (CustomDivision)new CustomDivisionViewModel(division).CreateView()));
    }
}
