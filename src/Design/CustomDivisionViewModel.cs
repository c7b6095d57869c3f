using System.Windows;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Editors.Metadata;
using NationalInstruments.SourceModel;
using ScaleDivision = NationalInstruments.Core.ScaleDivision;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// A view-model for a non-graphical instance of a custom division for a cartesian scale.
    /// Forwards changes onto an instance of a custom division and updates the model upon forwarded changes.
    /// </summary>
    public class CustomDivisionViewModel : NonVisualUIViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomDivisionViewModel" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public CustomDivisionViewModel(Element model)
            : base(model)
        {
        }

        /// <summary>
        /// Creates view instance.
        /// </summary>
        /// <returns>View instance.</returns>
        public override object CreateView()
        {
            var customDivision = new CustomDivision();
            // InitializeView runs before returning, so callers never receive a division that has
            // not been through it.
            InitializeView(customDivision);
            return customDivision;
        }

        /// <summary>
        /// Sets the property of the ProxiedElement.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <param name="value">The value.</param>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            // The cast throws if the proxied element is not a CustomDivision. CreateView
            // guarantees that for views it created.
            var customDivision = (CustomDivision)ProxiedElement;

            switch (identifier.Name)
            {
                case "LabelVisibility":
                    // The model holds SMVisibility and is converted to a WPF Visibility for the
                    // view. The cast throws for any other value type.
                    customDivision.LabelVisibility = SMVisibilityConverter.ToVisibility((SMVisibility)value);
                    break;
                case "Label":
                    var label = (string)value;
                    // don't recreate the presenter unnecessarily
                    var customPresenter = customDivision.LabelPresenter as CustomDivisionLabelPresenter;
                    // The presenter is replaced when there is none, when it is another presenter
                    // type, or when the label differs. Equals also treats two null labels as
                    // equal.
                    if (customPresenter is null || !Equals(label, customPresenter.Label))
                        customDivision.LabelPresenter = new CustomDivisionLabelPresenter(label);
                    break;
                case "TickVisibility":
                    customDivision.TickVisibility = SMVisibilityConverter.ToVisibility((SMVisibility)value);
                    break;
                case "Value":
                    // The value is passed through as an object, with no conversion.
                    customDivision.Value = value;
                    break;
                default:
                    // Property names not listed above fall back to the base handling.
                    base.SetProperty(identifier, value);
                    break;
            }
        }

        /// <summary>
        /// updates view when model property changes
        /// </summary>
        /// <param name="modelElement">the model that fired the change</param>
        /// <param name="propertyName">name of the property that changed</param>
        /// <param name="transactionItem">the transaction</param>
        public override void ModelPropertyChanged(Element modelElement, string propertyName, TransactionItem transactionItem)
        {
            base.ModelPropertyChanged(modelElement, propertyName, transactionItem);

            // After the base handling, a Value change from a CustomDivisionModel is copied
            // straight onto the view. Other elements and properties are left to the base class.
            if (modelElement is CustomDivisionModel model && propertyName == "Value")
                ((CustomDivision)ProxiedElement).Value = model.Value;
        }
    }
}
