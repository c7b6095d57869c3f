using System;
using System.Windows;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.DataTypes;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// The base of the view models of the numeric controls (<see cref="NumericControlModel"/>).
    /// The view is the runtime control for the model's value type.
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

        /// <summary>
        /// Makes the runtime control for the model's value type (see <see cref="CreateViewForType"/>)
        /// and shows the model's properties on it.
        /// </summary>
        public override object CreateView()
        {
            var valueType = Model is NumericControlModel numericModel ? numericModel.ValueType.NITypeToRuntimeType() : typeof(double);
            var view = CreateViewForType(valueType);
            InitializeView(view);
            return view;
        }

        /// <summary>
        /// Makes the runtime control that shows values of the given runtime type.
        /// </summary>
        /// <param name="numericType">The runtime type of the model's value (double, int, ...).</param>
        protected abstract FrameworkElement CreateViewForType(Type numericType);
    }
}
