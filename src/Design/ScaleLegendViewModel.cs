using System.Collections.Generic;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// The view model for the ScaleLegendModel: a legend of its graph's scales (axes and color
    /// scales).
    /// </summary>
    public class ScaleLegendViewModel : GraphLegendViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScaleLegendViewModel"/> class.
        /// </summary>
        /// <param name="model">The scale legend model.</param>
        public ScaleLegendViewModel(Element model)
            : base(model)
        {
        }

        /// <summary>
        /// Gets the scale legend model.
        /// </summary>
        public ScaleLegendModel ScaleLegendModel => (ScaleLegendModel)Model;

        /// <inheritdoc />
        /// <remarks>The items are the view models of the graph's scales; the graph's view model
        /// must have axes.</remarks>
        protected override IEnumerable<UIComponentViewModel> LegendItems => ((IGraphViewModelWithAxes)GraphModel).Axes;

        /// <inheritdoc />
        protected override object CreateLegendView()
        {
            return new ScaleLegend();
        }
    }
}
