using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.Rendering;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// ViewModel for the Fuel Gauge control.
    /// </summary>
    public class FuelGaugeViewModel : VehicleNumericControlViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FuelGaugeViewModel"/> class.
        /// </summary>
        /// <param name="model">The model for this view model.</param>
        public FuelGaugeViewModel(Element model) : base(model)
        {
        }

        /// <summary>
        /// Gets a URI to a dictionary containing the foreground element(s).
        /// </summary>
        protected override ResourceUri ForegroundUri
        {
            get 
            { 
                return new ResourceUri(typeof(FuelGaugeViewModel), "Resources/FrontPanel/NeutralFuelGauge"); 
            }
        }

        /// <summary>
        /// Sets a dynamic property based on the identifier of the dynamic property and its value.
        /// </summary>
        /// <param name="identifier">The ID of the dynamic property to set.</param>
        /// <param name="value">The new value of the dynamic property.</param>
        protected override void SetProperty(DynamicProperties.PropertySymbol identifier, object value)
        {
            // The property cases below rely on ProxiedElement being a FuelGauge. Any other element
            // makes the cast return null.
            var gauge = ProxiedElement as FuelGauge;
            switch (identifier.Name)
            {
                case "WarningArcPercentage":
                    // Unboxing needs a boxed double exactly. A boxed int or float throws
                    // InvalidCastException here.
                    gauge.WarningArcPercentage = (double)value;
                    break;
                case "LowFuelBrush":
                    // A null value, or one that is not an SMBrush, sets LowFuelBrush to null.
                    gauge.LowFuelBrush = (value as SMBrush)?.ToBrush();
                    break;
                default:
                    // Properties not listed here, including those shared with other vehicle
                    // numerics, are handled by the base class.
                    base.SetProperty(identifier, value);
                    break;
            }
        }

        /// <summary>
        /// Creates a FuelGauge.
        /// </summary>
        /// <param name="numericType">The generic type of the gauge.</param>
        /// <returns>The created Fuel Gauge.</returns>
        protected override FrameworkElement CreateViewForType(Type numericType)
        {
            // numericType is not used, so a single non-generic FuelGauge serves every numeric
            // type.
            return new FuelGauge();
        }
    }

    /// <summary>
    /// Converts a <see cref="FillBaseline"/> enumeration value to the appropriate URI to an image resource that
    /// represents the fill baseline.
    /// </summary>
    public class FillBehaviorToImageConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Converts from a value to a uri.
        /// </summary>
        /// <param name="value">The value being converted</param>
        /// <param name="targetType">The target type of the conversion.</param>
        /// <param name="parameter">Optional data content</param>
        /// <param name="culture">The culture information being used.</param>
        /// <returns>The uri to the image to use.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value, or any object that is not a FillBaseline, falls into the first branch
            // and gets the "none" image.
            var behavior = value as FillBaseline;
            if (behavior == null)
            {
                // The converter returns relative path strings rather than Uri objects, so the
                // binding target has to accept a string source.
                return "../Resources/FillBaseLineNone_16x16.png";
            }
            else if (behavior == FillBaseline.Zero)
            {
                return "../Resources/FillToZeroStyle.png";
            }
            else if (behavior == FillBaseline.PositiveInfinity)
            {
                 return "../Resources/FillBaseLinePositiveInfinity_16x16.png";
            }
            else
            {
                // Any non-null baseline other than Zero and PositiveInfinity gets the
                // negative-infinity image.
                return "../Resources/FillBaseLineNegativeInfinity_16x16.png";
            }
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <param name="value">The value being converted</param>
        /// <param name="targetType">The target type of the conversion.</param>
        /// <param name="parameter">Optional data content</param>
        /// <param name="culture">The culture information being used.</param>
        /// <returns>The converted value</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The converter is one-way, so bindings that use it must not write back to the source.
            throw new NotSupportedException();
        }
    }
}
