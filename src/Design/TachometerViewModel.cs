/*
 * Design-time view model for the tachometer: it always creates a Tachometer view, handles the
 * warning arc threshold and label itself, and leaves every other property to the vehicle numeric
 * base class.
 */
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;
using System;
using System.Windows;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// ViewModel for Tachometer.
    /// </summary>
    public class TachometerViewModel : VehicleNumericControlViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TachometerViewModel"/> class.
        /// </summary>
        /// <param name="model">Model element.</param>
        public TachometerViewModel(Element model) : base(model)
        {
        }

        /// <inheritdoc/>
        protected override FrameworkElement CreateViewForType(Type numericType)
        {
            // The numeric type is ignored; one view class serves every value type.
            return new Tachometer();
        }
        
        /// <inheritdoc/>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            // Only the two tachometer-specific cases use this reference; other properties go to
            // the base class.
            var tachometer = (ProxiedElement as Tachometer);
            switch (identifier.Name)
            {
                case "WarningArcThreshold":
                    tachometer.WarningArcThreshold = (double)value;
                    break;
                case "TachometerLabel":
                    // The label is passed through as an object, without conversion.
                    tachometer.Label = value;
                    break;
                default:
                    base.SetProperty(identifier, value);
                    break;
            }
        }

        /// <inheritdoc/>
        protected override ResourceUri ForegroundUri
        {
            get
            {
                // Path to the neutral tachometer foreground resource, resolved relative to this
                // class's type.
                return new ResourceUri(typeof(TachometerViewModel), "Resources/FrontPanel/NeutralTachometer");
            }
        }
    }
}
