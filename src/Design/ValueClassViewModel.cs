using System.Windows.Controls;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// View model of a value of a class type (<see cref="MocCommon.SourceModel.ValueClassModel"/>): its view is a WPF content control.
    /// </summary>
    public class ValueClassViewModel : PanelControlViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ValueClassViewModel"/> class.
        /// </summary>
        /// <param name="model">The model this view model shows.</param>
        public ValueClassViewModel(Element model)
            : base(model)
        {
        }

        /// <inheritdoc/>
        public override object CreateView()
        {
            var view = new ContentControl();
            InitializeView(view);
            return view;
        }
    }
}
