using System;
using System.Windows;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// A view model for <see cref="SpeedometerModel"/>: the view is a <see cref="Speedometer"/>.
    /// </summary>
    public class SpeedometerViewModel : VehicleNumericControlViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SpeedometerViewModel"/> class.
        /// </summary>
        /// <param name="model">The speedometer model.</param>
        public SpeedometerViewModel(Element model) : base(model)
        {
        }

        /// <inheritdoc />
        protected override ResourceUri ForegroundUri => new ResourceUri(typeof(SpeedometerViewModel), "Resources/FrontPanel/NeutralSpeedometer");

        /// <inheritdoc />
        protected override FrameworkElement CreateViewForType(Type numericType)
        {
            // One Speedometer serves every value type.
            return new Speedometer();
        }

        /// <inheritdoc />
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            var speedometer = (Speedometer)ProxiedElement;
            switch (identifier.Name)
            {
                case SpeedometerModel.WarningArcThresholdName:
                    speedometer.WarningArcThreshold = (double)value;
                    break;
                case SpeedometerModel.DependentScaleVisibilityName:
                    speedometer.DependentScaleVisibility = (Visibility)value;
                    break;
                case SpeedometerModel.ScaleTypeName:
                    speedometer.ScaleType = (SpeedometerScaleType)value;
                    break;
                default:
                    base.SetProperty(identifier, value);
                    break;
            }
        }
    }
}
